/*
 * Runs a timed daily challenge. A DailyChallengeState (start time plus configured duration) is
 * saved as JSON, restored at Start, and checked about once per real second by a coroutine attached
 * to the scene. That coroutine raises update events and, on expiry, deletes the stored state and
 * rolls a new challenge. Each new challenge clears the previous generated set and its star
 * progress, generates three random challenges through Init, and reschedules the daily
 * notification. Progress is kept per challenge under the key "challenge" plus the id and holds the
 * best star count reached.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BrataRen.Framework;
using BrataRen.Framework.Services;
using BrataRen.Framework.SceneAttach;
using BrataRen.Six.Util;

public class DailyChallengeManager : IProvider
{
    #region Events
    public delegate void DailyChallengeHandler(DailyChallengeManager manager);

    public event DailyChallengeHandler OnDailyChallengeActive;
    public event DailyChallengeHandler OnDailyChallengeExpire;
    public event DailyChallengeHandler OnDailyChallengeUpdate;
    #endregion

    #region Private fields
    private Coroutine _timeCoroutine;
    private Action _showCallback;
    /// <summary>
    /// Storage key for the JSON of the DailyChallengeState. It is separate from the keys that hold
    /// the generated challenges and their star progress.
    /// </summary>
    private const string DAILY_STATE_KEY = "dailystate";
    #endregion

    #region Properties
    public DailyChallengeState? activeDailyChallenge { get; private set; }

    public bool hasActiveDailyChallenge { get { return activeDailyChallenge.HasValue; } }
    #endregion

    #region Activation
    /// <summary>
    /// Stores and saves the state before raising OnDailyChallengeActive, so handlers already see it
    /// as active. Polling starts only when no coroutine is running, so repeated activations never
    /// stack loops.
    /// </summary>
    private void ActivateDailyChallenge(DailyChallengeState dailyChallengeState)
    {
        activeDailyChallenge = dailyChallengeState;
        PersistDailyChallengeState(dailyChallengeState);

        if (OnDailyChallengeActive != null)
            OnDailyChallengeActive(this);

        if (_timeCoroutine == null)
            StartTimeTracking();
    }

    private void StartTimeTracking()
    {
        // When expiry rolls a new challenge, activeDailyChallenge stays set and the same loop
        // keeps polling. The loop stops itself only when no challenge is active, and it clears the
        // handle so the next activation starts a fresh one.
        _timeCoroutine = SceneAttachment.AttachCoroutine(UnscaledUpdateLoop(() =>
        {
            if (hasActiveDailyChallenge)
            {
                if (activeDailyChallenge.Value.isExpired)
                {
                    DeletePersistantDailyChallengeState();
                    ExpireActiveDailyChallenge();
                }
                else if (OnDailyChallengeUpdate != null)
                {
                    OnDailyChallengeUpdate(this);
                }
            }
            else
            {
                SceneAttachment.KillCoroutine(_timeCoroutine);
                _timeCoroutine = null;
            }
        }));
    }

    private void ExpireActiveDailyChallenge()
    {
        if (OnDailyChallengeExpire != null)
            OnDailyChallengeExpire(this);

        SetNewDailyChallenge();
    }

    /// <summary>
    /// Counts Time.unscaledDeltaTime, so it keeps ticking while Time.timeScale is zero. It
    /// subtracts the interval instead of resetting to keep the leftover: with 0.4 s frames the
    /// total goes 0.4, 0.8, 1.2, fires, then continues from 0.2. It never ends on its own.
    /// </summary>
    IEnumerator UnscaledUpdateLoop(Action update, int everySecond = 1)
    {
        var timeElapsed = 0f;

        while (true)
        {
            if (timeElapsed > everySecond)
            {
                update();
                timeElapsed -= everySecond;
            }

            timeElapsed += Time.unscaledDeltaTime;
            yield return null;
        }
    }
    #endregion


    #region IProvider implementation
    public void Awake()
    {
    }

    public void Start()
    {
        // A saved challenge that has already expired is replaced at once. A live one resumes
        // tracking without regenerating challenges. If none is stored, a new challenge starts.
        activeDailyChallenge = LoadDailyChallengeState();

        if (hasActiveDailyChallenge)
        {
            if (activeDailyChallenge.Value.isExpired)
            {
                DeletePersistantDailyChallengeState();
                ExpireActiveDailyChallenge();
            }
            else
            {
                StartTimeTracking();
            }
        }
        else
        {
            SetNewDailyChallenge();
        }
    }

    public void SetNewDailyChallenge()
    {
        // Removing both keys makes Init find no generated set, so it creates fresh challenges and
        // rebuilds star progress from zero.
        GameServices.GetDB().Remove(GameConfig.DAILY_CHALLENGE_KEY);
        GameServices.GetDB().Remove(GameConfig.DAILY_CHALLENGE_DATA_KEY);

        // daily_duration is read as seconds, so 86400 gives a 24-hour challenge.
        var duration = new TimeSpan(0, 0, Configuration.DefaultConfiguration.daily_duration);
        var reward = new DailyChallengeState(DateTime.UtcNow, duration);

        Init();
        ActivateDailyChallenge(reward);
        GameServices.GetDB().SetBool(GameConfig.NEW_DAILY_CHALLENGE_KEY, true, true);
    }

    public void Destroy()
    {
    }
    #endregion

    #region Persistency
    private void PersistDailyChallengeState(DailyChallengeState reward)
    {
        var str = Json.Serialize(reward);
        GameServices.GetDB().SetString(DAILY_STATE_KEY, str, true);
    }

    private DailyChallengeState? LoadDailyChallengeState()
    {
        if (!GameServices.GetDB().HasKey(DAILY_STATE_KEY))
            return null;

        var str = GameServices.GetDB().GetString(DAILY_STATE_KEY, null);
        return Json.Deserialize<DailyChallengeState>(str);
    }

    private void DeletePersistantDailyChallengeState()
    {
        GameServices.GetDB().Remove(DAILY_STATE_KEY);
    }
    #endregion

    #region Daily challenge
    private ChallengeGenerator dailyChallenges = null;

    public void Init()
    {
        string challengeData = GameServices.GetDB().GetString(GameConfig.DAILY_CHALLENGE_KEY, string.Empty);
        dailyChallenges = Json.Deserialize<ChallengeGenerator>(challengeData);
        if (dailyChallenges == null)
        {
            CreateDailyChallenges();
        }
        else
        {
            // Reschedules the notification in minutes, built from the hours and minutes parts of
            // the remaining time. For example, 5 h 30 min gives 330.
            GameServices.GetNotifications().SetDailyLevelNotifications(activeDailyChallenge.Value.remainingTime.Hours * 60 + activeDailyChallenge.Value.remainingTime.Minutes);
        }


        if (GameServices.GetDB().HasKey(GameConfig.DAILY_CHALLENGE_KEY))
        {
            string savedChallengeData = GameServices.GetDB().GetString(GameConfig.DAILY_CHALLENGE_DATA_KEY, string.Empty);
            savedDailyChallengeData = Json.Deserialize<ChallengeSaveData>(savedChallengeData);
        }

        if (savedDailyChallengeData == null)
        {
            savedDailyChallengeData = new ChallengeSaveData();
        }

        // Adds a zero entry for each generated challenge id that has none, then saves; existing
        // star counts are kept. With ids 1 to 3 and empty data, this yields challenge1, challenge2
        // and challenge3 at 0.
        if(savedDailyChallengeData.data.Count <= dailyChallenges.challengeData.Count)
        {
            for(int i = 0; i < dailyChallenges.challengeData.Count; i++)
            {
                if(!savedDailyChallengeData.data.ContainsKey("challenge" + dailyChallenges.challengeData[i].id))
                {
                    savedDailyChallengeData.data.Add("challenge" + dailyChallenges.challengeData[i].id, 0);
                }
            }
            SaveDailyChallengeData();
        }
    }

    public void RevokeDailyNotification()
    {
        GameServices.GetNotifications().SetDailyLevelNotifications(activeDailyChallenge.Value.remainingTime.Hours * 60 + activeDailyChallenge.Value.remainingTime.Minutes);

    }

    public void CreateDailyChallenges()
    {
        // A newly generated set schedules the notification a full day ahead, 1440 minutes.
        GameServices.GetNotifications().SetDailyLevelNotifications(24 * 60);

        dailyChallenges = new ChallengeGenerator();
        // Builds three challenges with ids 1 to 3 and 10, 15 and 20 patterns. The int overload of
        // Random.Range excludes its maximum, so each level runs from 1 to MAX_LEVEL minus 1 and
        // each pattern is 0 or 1.
        for (int i = 0; i < 3; i++)
        {
            ChallengeData challengeData = new ChallengeData();
            challengeData.id = i + 1;
            challengeData.star = 0;
            challengeData.challengePatternData = new List<ChallengePatternData>();

            for (int j = 0; j < 10 + i * 5; j++)
            {
                ChallengePatternData challengePattern = new ChallengePatternData();
                challengePattern.challenge = UnityEngine.Random.Range(1, GameConfig.MAX_LEVEL);
                challengePattern.challengePattern = UnityEngine.Random.Range(0, 2);
                challengeData.challengePatternData.Add(challengePattern);
            }

            dailyChallenges.challengeData.Add(challengeData);
        }


        string data = Json.Serialize(dailyChallenges);
        GameServices.GetDB().SetString(GameConfig.DAILY_CHALLENGE_KEY, data, false);
    }

    public ChallengeGenerator GetDailyChallenge()
    {
        return dailyChallenges;
    }


    private ChallengeSaveData savedDailyChallengeData = null;

    public void SaveDailyChallengeData()
    {
        string data = Json.Serialize(savedDailyChallengeData);
        GameServices.GetDB().SetString(GameConfig.DAILY_CHALLENGE_DATA_KEY, data, true);
    }

    public ChallengeSaveData GetDailySavedChallengeData()
    {
        return savedDailyChallengeData;
    }

    /// <summary>
    /// challengeLevel is the challenge id, and its entry must already exist; Init adds entries for
    /// generated ids. Only a higher star count replaces the stored one, so progress never drops.
    /// The data is saved either way.
    /// </summary>
    public void SetDailyChallengeData(int challengeLevel, int starCounter)
    {
        if (savedDailyChallengeData.data["challenge" + challengeLevel] < starCounter)
        {
            savedDailyChallengeData.data["challenge" + challengeLevel] = starCounter;
        }
        SaveDailyChallengeData();
    }
    #endregion Daily challenge
}

/// <summary>
/// Stores a daily challenge as its UTC activation time and its length. Remaining time and
/// expiration time are derived from these and left out of the JSON. For example, a challenge
/// activated at 10:00 UTC for 24 h expires at 10:00 UTC the next day, and remainingTime turns
/// negative after that.
/// </summary>
public struct DailyChallengeState
{
    public DateTime activationTime;
    public TimeSpan duration;

    [Newtonsoft.Json.JsonConstructor]
    public DailyChallengeState(DateTime activationTime, TimeSpan duration)
    {
        this.activationTime = activationTime;
        this.duration = duration;
    }

    [Newtonsoft.Json.JsonIgnore]
    public TimeSpan remainingTime
    {
        get
        {
            var now = DateTime.UtcNow;
            return (expirationTime - now);
        }
    }

    [Newtonsoft.Json.JsonIgnore]
    public DateTime expirationTime
    {
        get { return activationTime.Add(duration); }
    }

    public bool isExpired
    {
        get { return remainingTime.TotalSeconds <= 0; }
    }
}
