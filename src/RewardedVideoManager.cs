/*
 * Grants a timed reward for watching a rewarded video and keeps that reward across sessions.
 * ShowVideo starts the ad, and the dismissed and reward-received events are paired so the reward
 * starts and the caller's callback runs once both have arrived. The reward is stored as JSON under
 * one key and reloaded in Start. A coroutine checks it about once a minute, raising update events
 * and clearing the reward once it expires. Start must run before ad events can reach this object.
 */
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Advertising;
using BrataRen.Framework.SceneAttach;
using BrataRen.Six.Util;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RewardedVideoManager : IProvider {
    public delegate void RewardedVideoHandler(RewardedVideoManager manager);

    /// <summary>
    /// The multiplier is copied into every reward this manager creates.
    /// </summary>
    public RewardedVideoManager(int multiplier) {
        this.multiplier = multiplier;
    }

    public bool isVideoAvailable {
        get { return GameServices.GetAdvertising().CanShowRewardedVideo("REWARDED_VID"); }
    }

    /// <summary>
    /// An expired reward still counts here until UpdateFunction or Start clears it.
    /// </summary>
    public bool hasActiveRerward {
        get { return activeReward != null; }
    }
    private bool _isRewardReceived = false;

    const string REWARD_KEY = "reward_key";

    public event RewardedVideoHandler OnRewardActive;
    public event RewardedVideoHandler OnRewardExpire;
    public event RewardedVideoHandler OnRewardUpdate;

    public RewardedVideoState? activeReward { get; private set; }
    public readonly int multiplier;

    Coroutine _timeCoroutine;

    /// <summary>
    /// Resets the pairing flag so that events from an earlier video can't complete this one.
    /// </summary>
    public void ShowVideo(Action callback) {
        _isRewardReceived = false;
        _showCallback = callback;
        GameServices.GetAdvertising().ShowRewardedVideo("REWARDED_VID", true);
    }

    /// <summary>
    /// A new reward replaces any active one. The null check keeps a single tracking loop running.
    /// </summary>
    void ActivateReward(RewardedVideoState reward) {
        activeReward = reward;
        PersistReward(reward);

        if(OnRewardActive != null) {
            OnRewardActive(this);
        }

        if(_timeCoroutine == null) {
            StartTimeTracking();
        }
    }

    const int updateCheckSecond = 60; // 1 min
    void StartTimeTracking() {
        _timeCoroutine = SceneAttachment.AttachCoroutine(UnscaledUpdateLoop(UpdateFunction, updateCheckSecond));
    }
    /// <summary>
    /// Ticks every 60 s. An expired reward is cleared and deleted, and the next tick finds no
    /// reward and stops the loop, so the loop ends about a minute after expiry.
    /// </summary>
    void UpdateFunction() {
        if(hasActiveRerward) {
            if(activeReward.Value.isExpired) {
                ExpireActiveReward();
                DeletePersistantReward();
            }
            else {
                if(OnRewardUpdate != null) {
                    OnRewardUpdate(this);
                }
            }
        }
        else {
            SceneAttachment.KillCoroutine(_timeCoroutine);
            _timeCoroutine = null;
        }
    }
    void ExpireActiveReward() {
        activeReward = null;
        if(OnRewardExpire != null) {
            OnRewardExpire(this);
        }
    }

    /// <summary>
    /// Uses unscaled time so the count keeps going while the time scale is zero. Subtracting keeps
    /// the overshoot: at 60.02 s the update runs and 0.02 s carries over. There is at most one
    /// update per frame, and exactly 60 s does not fire.
    /// </summary>
    IEnumerator UnscaledUpdateLoop(Action update, int everySecond) {
        float timeElapsed = 0;
        while(true) {
            if(timeElapsed > everySecond) {
                update();
                timeElapsed -= everySecond;
            }
            timeElapsed += Time.unscaledDeltaTime;
            yield return null;
        }
    }

    void HandleOnVideoEnd(object sender, EventArgs e) {
        // rewarded_duration is in seconds, so 1800 gives a 30-minute reward that starts now, in
        // UTC.
        var TIME =  new System.TimeSpan(0, 0, Configuration.DefaultConfiguration.rewarded_duration);
        var rewardState = new RewardedVideoState(DateTime.UtcNow, TIME, multiplier);
        ActivateReward(rewardState);
    }
    /// <summary>
    /// The callback is cleared after use so that a repeated close can't run it twice.
    /// </summary>
    void HandleOnVideoClose(object sender, EventArgs e) {
        if(_showCallback != null) {
            _showCallback();
            _showCallback = null;
        }
    }

    /// <summary>
    /// The flag pairs this event with dismissal. Whichever of the two arrives second starts the
    /// reward and runs the show callback, so both happen once in either order, and a video closed
    /// before its reward gives neither.
    /// </summary>
    void HandleOnVideoRewardReceived(AdEvent adEvent, AdEventData eventData) {
        if(_isRewardReceived) {
            HandleOnVideoEnd(null, null);
            HandleOnVideoClose(null, null);
        }
        _isRewardReceived = true;
    }

    void HandleOnVideoDismissed(AdEvent adEvent, AdEventData eventData) {
        if(_isRewardReceived) {
            HandleOnVideoEnd(null, null);
            HandleOnVideoClose(null, null);
        }
        _isRewardReceived = true;
    }

    void OnApplicationPause(bool isPaused) {
        if(hasActiveRerward == false) return;
        if(activeReward.Value.remainingTime.TotalMinutes < 30) return;
    }

    #region IProvider
    public void Awake() {

    }
    private Action _showCallback;
    public void Start() {
        // A null result means no reward was saved.
        activeReward = LoadReward();

        GameServices.GetAdvertising().AddListener(AdEvent.REWARDED_DISMISSED, HandleOnVideoDismissed);
        GameServices.GetAdvertising().AddListener(AdEvent.REWARDED_REWARD_RECEIVED, HandleOnVideoRewardReceived);

        SceneAttachment.AddPauseListener(OnApplicationPause);

        // A reward that ran out while the app was closed is dropped here without starting the
        // loop.
        if(hasActiveRerward) {
            if(activeReward.Value.isExpired) {
                ExpireActiveReward();
                DeletePersistantReward();
            }
            else {
                StartTimeTracking();
            }
        }
    }
    public void Destroy() {
        GameServices.GetAdvertising().RemoveListener(AdEvent.REWARDED_DISMISSED, HandleOnVideoDismissed);
        GameServices.GetAdvertising().RemoveListener(AdEvent.REWARDED_REWARD_RECEIVED, HandleOnVideoRewardReceived);

        SceneAttachment.RemovePauseListener(OnApplicationPause);
    }
    #endregion

    #region Serialization
    /// <summary>
    /// The JsonIgnore properties are not written; they are derived again from the stored fields
    /// after loading.
    /// </summary>
    void PersistReward(RewardedVideoState reward) {
        string rewardData = Json.Serialize(reward);
        GameServices.GetDB().SetString(REWARD_KEY, rewardData, true);
    }
    RewardedVideoState? LoadReward() {
        if(GameServices.GetDB().HasKey(REWARD_KEY) == false) {
            return null;
        }
        string rewardData = GameServices.GetDB().GetString(REWARD_KEY, null);
        return Json.Deserialize<RewardedVideoState>(rewardData);
    }

    void DeletePersistantReward() {
        GameServices.GetDB().Remove(REWARD_KEY);
    }
    #endregion

}

/// <summary>
/// The derived properties read the clock on each access, so two reads can differ.
/// </summary>
public struct RewardedVideoState {
    /// <summary>
    /// Lets deserialization rebuild the state through this constructor, matching parameter names to
    /// the stored fields.
    /// </summary>
    [JsonConstructor]
    public RewardedVideoState(DateTime activationTime, TimeSpan duration, int multiplier) {
        this.activationTime = activationTime;
        this.multiplier = multiplier;
        this.duration = duration;
    }
    public DateTime activationTime;
    public TimeSpan duration;
    public int multiplier;

    [JsonIgnore]
    public TimeSpan remainingTime {
        get {
            var now = DateTime.UtcNow;
            return expirationTime - now;
        }
    }
    [JsonIgnore]
    public DateTime expirationTime { get { return activationTime.Add(duration); } }

    public bool isExpired {
        get { return remainingTime.TotalSeconds <= 0; }
    }
}
