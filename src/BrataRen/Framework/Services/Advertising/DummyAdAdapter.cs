using System;
using System.Collections.Generic;
using BrataRen.Framework.Services.Analytics;
using UnityEngine;

namespace BrataRen.Framework.Services.Advertising
{
    /// <summary>
    /// A dummy advertising provider that we can call when we're just testing in the Unity Editor, so it won't complain
    /// about Unity Ads not being Initialized before we try to use it.  Unfortunately, Unity Ads is so far the only network
    /// we have confirmed that there is a problem with, so if we ever change that, this becomes wildly useless.
    /// </summary>
    /// <typeparam name="T">The type of the unit ID.  Should be an enum.</typeparam>
    public class DummyAdAdapter<T> : IProvider, IHasOPDependency<IAnalytics>, IAdvertising<T> where T : struct
    {
        /// <summary>
        /// Both maps are null until Start calls ResetListeners, so adding or firing before Start
        /// throws.
        /// </summary>
        private Dictionary<AdEvent, List<Action<AdEvent, AdEventData<T>>>> _listeners;
        private Dictionary<AdEvent, Queue<Action<AdEvent, AdEventData<T>>>> _oneTimeListeners;

        private readonly string _prefix = "[DummyAdAdapter] ";

        private void Log(string toPrint)
        {
            Debug.Log(_prefix + toPrint);
        } 

        #region IProvider implementation

        public void Awake()
        {
        }

        public void Start()
        {
            ResetListeners();

        }

        public void Destroy()
        {
        }

        #endregion

        private void OnAdSettingChange()
        {
        }

        #region IAdvertising implementation

        public void EnableRewardedVideo()
        {
            Log("Enabling rewarded video!");
        }

        public void PrepareRewardedVideo(T unitType)
        {
            Log("Preparing rewarded video!");

        }

        public bool CanShowRewardedVideo(T unitType)
        {
            // Every check reports ready so callers can run their whole ad flow in the editor.
            return true;
        }

        public void ShowRewardedVideo(T unitType, bool reloadAfterDismiss = false)
        {
            Log("Showing rewarded video!");
            // Events fire synchronously in shown, dismissed, reward order, before this method
            // returns.
            FireListeners(AdEvent.REWARDED_SHOWN, null);
            FireListeners(AdEvent.REWARDED_DISMISSED, null);
            FireListeners(AdEvent.REWARDED_REWARD_RECEIVED, null);
        }

        public bool IsRewardedVideoLoaded(T unitType)
        {
            return true;
        }

        public bool IsRewardedVideoLoading(T unitType)
        {
            return false;
        }

        public void ShowBanner()
        {
            Log("Showing banner");
            FireListeners(AdEvent.BANNER_SHOWN, null);         
        }

        public void HideBanner()
        {
            Log("Hiding banner");
            FireListeners(AdEvent.BANNER_DISMISSED, null);
        }

        public bool IsBannerShown()
        {
            return true;
        }

        public bool CanShowInterstitial(T unitType)
        {
            return true;
        }

        public void ShowInterstitial(T unitType, bool reloadAfterDismiss = false)
        {
            Log("Showing interstitial of type: " + unitType);
            // Event data is always null here, so listeners must handle a null payload.
            FireListeners(AdEvent.INTERSTITIAL_SHOWN, null);
            FireListeners(AdEvent.INTERSTITIAL_DISMISSED, null);
        }

        public void PrepareInterstitial(T unitType)
        {
            Log("Preparing interstitial of type: " + unitType);
            FireListeners(AdEvent.INTERSTITIAL_LOADED, null);
        }

        public bool IsInterstitialLoaded(T unitType)
        {
            return true;
        }

        public bool IsInterstitialLoading(T unitType)
        {
            return false;
        }

        #endregion

        #region IAdvertisingEventSource implementation

        public void ResetListeners()
        {
            _listeners = new Dictionary<AdEvent, List<Action<AdEvent, AdEventData<T>>>>();
            _oneTimeListeners = new Dictionary<AdEvent, Queue<Action<AdEvent, AdEventData<T>>>>();
            // Every event value gets an empty list and queue, so the lookups in AddListener and
            // FireListeners never miss a key.
            foreach (AdEvent value in Enum.GetValues(typeof(AdEvent)))
            {
                _listeners[value] = new List<Action<AdEvent, AdEventData<T>>>();
                _oneTimeListeners[value] = new Queue<Action<AdEvent, AdEventData<T>>>();
            }
        }

        public void AddListener(AdEvent eventType, Action<AdEvent, AdEventData<T>> callBack, bool singleFire = false)
        {
            if (singleFire)
            {
                // One-time listeners live in a separate queue; RemoveListener does not reach them.
                _oneTimeListeners[eventType].Enqueue(callBack);
            }
            else
            {
                _listeners[eventType].Add(callBack);
            }
        }
        public void RemoveListener(AdEvent eventType, Action<AdEvent, AdEventData<T>> callBack)
        {
            _listeners[eventType].Remove(callBack);
        }

        private void FireListeners(AdEvent eventType, AdEventData<T> eventData)
        {
            // One-time listeners run before the regular ones and are dequeued as they run, so each
            // fires at most once; one re-added during this firing waits for the next.
            for (int count = _oneTimeListeners[eventType].Count; count > 0 && _oneTimeListeners[eventType].Count > 0; count--)
            {
                _oneTimeListeners[eventType].Dequeue().Invoke(eventType, eventData);
            }
            // The regular listeners run from a copy, so one may add or remove a regular listener
            // for the same event.
            foreach (var callBack in _listeners[eventType].ToArray())
            {
                callBack(eventType, eventData);
            }
        }

        #endregion

        #region IHasOPDependency implementation

        public void RegisterProvider(IAnalytics provider)
        {
            Debug.Log("[DummyAdAdapter] Analytics disabled for editor!");
        }

        #endregion


    }
}
