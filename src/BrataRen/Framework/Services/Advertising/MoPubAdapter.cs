/*
 * Wraps the static MoPub Unity API for banners, interstitials and rewarded videos, so callers name
 * ad units by their own TAdUnitType values, which AdUnitIDStore maps to and from the SDK's string
 * IDs. The constructor only records configuration. Awake must run next: it creates the per-unit
 * state dictionaries, subscribes to the MoPubManager events and builds the listener tables, and
 * then Start preloads the configured interstitials and rewarded videos. Prepare calls and SDK
 * event handlers set the per-unit loaded and loading flags, and the public Can/Is checks read
 * them. Banner commands go through a queue that pauses while a banner is being created and resumes
 * when its load event arrives. Each SDK handler forwards a typed event to listeners added with
 * AddListener, some also record analytics through AdUtility, and Destroy detaches the SDK
 * handlers.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework.Services.Advertising.Banners;
using BrataRen.Framework.Services.Analytics;

namespace BrataRen.Framework.Services.Advertising
{
    /// <summary>
    /// The struct constraint is what allows the nullable TAdUnitType? used for ActiveBannerType.
    /// </summary>
    public class MoPubAdapter<TAdUnitType> : IProvider, IHasOPDependency<IAnalytics>, IAdvertising<TAdUnitType>
        where TAdUnitType : struct
    {

        #region ADS CONFIG
        /// <summary>
        /// Gates only ShowBanner, CanShowInterstitial and ShowInterstitial; hiding banners,
        /// preparing interstitials and every rewarded video call ignore it.
        /// </summary>
        private bool _adsEnabled = true;
        #endregion

#region CTOR and AWAKE

        /// <summary>
        /// Creates no collections and makes no SDK call; those happen in Awake and Start. A null
        /// preload array leaves its field null, which Start reads as nothing to preload.
        /// </summary>
        public MoPubAdapter(Dictionary<AdPlatformType, Dictionary<TAdUnitType, AdUnitInfo>> adUnitIds,
            TAdUnitType? bannerType, bool usingRewardedVideo, TAdUnitType[] interstitialsToPreload = null,
            TAdUnitType[] rewardedVideosToPreload = null)
        {
            _adUtility = new AdUtility();

            _adUnitIds = new AdUnitIDStore<TAdUnitType>(adUnitIds);
            // May stay null, in which case CreateMoPubBanner logs an error and creates no banner.
            ActiveBannerType = bannerType;

            if (interstitialsToPreload != null)
            {
                _interstitialsToPreload = interstitialsToPreload;
            }
            if (rewardedVideosToPreload != null)
            {
                _rewardedVideosToPreload = rewardedVideosToPreload;
            }

            // Start reads this to decide whether to initialize rewarded videos;
            // EnableRewardedVideo is public, so it can still be called directly when this is
            // false.
            _rewardedVideosEnabled = usingRewardedVideo;
        }

        /// <summary>
        /// Set only by EnableRewardedVideo; the rewarded prepare, show and can-show calls all check
        /// it first.
        /// </summary>
        public bool RewardedVideosInitialized { get; private set; }

        public TAdUnitType? ActiveBannerType { get; set; }

        /// <summary>
        /// Must run before Start and before any prepare, show or listener call, because those index
        /// the dictionaries and listener tables created here.
        /// </summary>
        public void Awake()
        {
            _bannerCommandQueue = new Queue<Action>();
            _interstitialLoaded = new Dictionary<TAdUnitType, bool>();
            _rewardedVideoLoaded = new Dictionary<TAdUnitType, bool>();
            _interstitialLoading = new Dictionary<TAdUnitType, bool>();
            _rewardedVideoLoading = new Dictionary<TAdUnitType, bool>();

            SubscribeToMoPubListeners();
            // Gives every AdEvent an empty listener list and queue, so AddListener and
            // FireListeners can index any event without checking for the key.
            ResetListeners();

            UnityEngine.Debug.Log("[MoPubAdapter] MoPub Adapter awake!");
        }

        /// <summary>
        /// Interstitials are requested first. Rewarded videos are initialized and preloaded only
        /// when the constructor's usingRewardedVideo was true.
        /// </summary>
        public void Start()
        {
            //Prepare interstitial ads, Rewarded video can be prepared on press by developer .
            if (_interstitialsToPreload != null)
            {
                foreach (var interstitial in _interstitialsToPreload)
                {
                    PrepareInterstitial(interstitial);
                }
            }

            if (_rewardedVideosEnabled)
            {
                // Must precede the preload loop: when RewardedVideosInitialized is false,
                // PrepareRewardedVideo raises a failure event instead of requesting.
                EnableRewardedVideo();

                if (_rewardedVideosToPreload != null)
                {
                    foreach (var rewardedVideo in _rewardedVideosToPreload)
                    {
                        PrepareRewardedVideo(rewardedVideo);
                    }
                }
            }
            UnityEngine.Debug.Log("[MoPubAdapter] MoPub Adapter initialized!");
        }

        /// <summary>
        /// A plain pass-through; setting it to false neither hides a banner already shown nor
        /// clears interstitials already loaded.
        /// </summary>
        public bool AdsEnabled
        {
            get
            {
                return _adsEnabled;
            }

            set
            {
                _adsEnabled = value;
            }
        }

        /// <summary>
        /// Detaches exactly the handlers SubscribeToMoPubListeners attaches. The two lists must
        /// stay in step, or the static events keep a reference to this adapter and keep calling it.
        /// </summary>
        public void Destroy()
        {
            MoPubManager.onAdLoadedEvent -= this.BannerReady;
            MoPubManager.onAdFailedEvent -= this.BannerFailed;
            MoPubManager.onAdCollapsedEvent -= this.BannerCollapsed;
            MoPubManager.onAdClickedEvent -= this.BannerClicked;

            MoPubManager.onInterstitialLoadedEvent -= this.InterstitialReady;
            MoPubManager.onInterstitialDismissedEvent -= this.InterstitialDismissed;
            MoPubManager.onInterstitialFailedEvent -= this.InterstitialFailed;
            MoPubManager.onInterstitialShownEvent -= this.InterstitialShown;
            MoPubManager.onInterstitialExpiredEvent -= this.InterstitialExpired;
            MoPubManager.onInterstitialClickedEvent -= this.InterstitialClicked;

            MoPubManager.onRewardedVideoFailedToPlayEvent -= this.OnRewardedVideoFailedToPlay;
            MoPubManager.onRewardedVideoFailedEvent -= this.OnRewardedVideoFailed;
            MoPubManager.onRewardedVideoLoadedEvent -= this.OnRewardedVideoReady;
            MoPubManager.onRewardedVideoClosedEvent -= this.OnRewardedVideoClosed;
            MoPubManager.onRewardedVideoShownEvent -= this.OnRewardedVideoShown;
            MoPubManager.onRewardedVideoReceivedRewardEvent -= this.OnRewardedVideoReceivedReward;
            MoPubManager.onRewardedVideoExpiredEvent -= this.OnRewardedExpired;
        }

        /// <summary>
        /// The static MoPubManager events carry only the SDK's string unit IDs, so each handler
        /// maps them back through IDToEnum.
        /// </summary>
        private void SubscribeToMoPubListeners()
        {
            MoPubManager.onAdLoadedEvent += this.BannerReady;
            MoPubManager.onAdFailedEvent += this.BannerFailed;
            MoPubManager.onAdCollapsedEvent += this.BannerCollapsed;
            MoPubManager.onAdClickedEvent += this.BannerClicked;

            MoPubManager.onInterstitialLoadedEvent += this.InterstitialReady;
            MoPubManager.onInterstitialDismissedEvent += this.InterstitialDismissed;
            MoPubManager.onInterstitialFailedEvent += this.InterstitialFailed;
            MoPubManager.onInterstitialShownEvent += this.InterstitialShown;
            MoPubManager.onInterstitialExpiredEvent += this.InterstitialExpired;
            MoPubManager.onInterstitialClickedEvent += this.InterstitialClicked;

            MoPubManager.onRewardedVideoFailedToPlayEvent += this.OnRewardedVideoFailedToPlay;
            MoPubManager.onRewardedVideoFailedEvent += this.OnRewardedVideoFailed;
            MoPubManager.onRewardedVideoLoadedEvent += this.OnRewardedVideoReady;
            MoPubManager.onRewardedVideoClosedEvent += this.OnRewardedVideoClosed;
            MoPubManager.onRewardedVideoShownEvent += this.OnRewardedVideoShown;
            MoPubManager.onRewardedVideoReceivedRewardEvent += this.OnRewardedVideoReceivedReward;
            MoPubManager.onRewardedVideoExpiredEvent += this.OnRewardedExpired;
        }

        #endregion
#region REWARDED VIDEO
        /// <summary>
        /// A second call only logs a warning, so MoPub.initializeRewardedVideo runs at most once
        /// per adapter.
        /// </summary>
        public void EnableRewardedVideo()
        {
            if (!RewardedVideosInitialized)
            {
                UnityEngine.Debug.Log("[MoPubAdapter] Rewarded videos enabled!");

                MoPub.initializeRewardedVideo();
                RewardedVideosInitialized = true;
            }
            else
            {
                UnityEngine.Debug.LogWarning("[MoPubAdapter] Rewarded videos already enabled!");
            }
        }

        /// <summary>
        /// When not initialized, it reports failure through OnRewardedVideoFailed, so listeners get
        /// REWARDED_FAILED and both flags for the unit become false. Otherwise the loading flag
        /// removes duplicate requests: the first call requests and sets it, and later calls are
        /// skipped until a ready, failed or failed-to-play event clears it.
        /// </summary>
        public void PrepareRewardedVideo(TAdUnitType unitType)
        {
            if (!RewardedVideosInitialized)
            {
                UnityEngine.Debug.LogError("[MoPubAdapter] Can't perform rewarded operations when rewarded videos aren't initialized!");
                OnRewardedVideoFailed(_adUnitIds[unitType]);
                return;
            }

            // Seeds the key so the indexer read below cannot throw KeyNotFoundException for a unit
            // that was never prepared.
            if (!_rewardedVideoLoading.ContainsKey(unitType))
            {
                _rewardedVideoLoading[unitType] = false;
            }

            if (!_rewardedVideoLoading[unitType])
            {
                UnityEngine.Debug.Log("[MoPubAdapter] Preparing rewarded video: '" + unitType + "'!");
                MoPub.requestRewardedVideo(_adUnitIds[unitType], null, null, 99999, 99999);
                _rewardedVideoLoading[unitType] = true;
            }
            else
            {
                UnityEngine.Debug.LogWarning("[MoPubAdapter] Already loading rewarded video for ad unit: " + unitType + "! Skipping prepare request...");
            }
        }

        /// <summary>
        /// Has no side effects; unlike ShowRewardedVideo it never starts a reload. A unit with no
        /// loaded entry counts as not loaded.
        /// </summary>
        public bool CanShowRewardedVideo(TAdUnitType unitType)
        {
            return RewardedVideosInitialized &&
                _adUnitIds[unitType] != string.Empty &&
                _rewardedVideoLoaded.ContainsKey(unitType) &&
                _rewardedVideoLoaded[unitType];
        }

        /// <summary>
        /// Has three early outcomes. If not initialized, it raises a failure event. If the unit's
        /// stored ID is empty, it logs and returns. If the unit is not loaded, it calls
        /// PrepareRewardedVideo instead of showing. Only a loaded unit is shown.
        /// </summary>
        public void ShowRewardedVideo(TAdUnitType unitType, bool reloadAfterDismiss = false)
        {
            if (!RewardedVideosInitialized)
            {
                UnityEngine.Debug.LogError("[MoPubAdapter] Can't perform rewarded operations when rewarded videos aren't initialized!");
                OnRewardedVideoFailed(_adUnitIds[unitType]);
                return;
            }
            if (_adUnitIds[unitType] == string.Empty)
            {
                UnityEngine.Debug.LogError("[MoPubAdapter] Can't show an empty ad unit! Something went wrong or you never defined a unit for " + unitType);
                return;
            }

            if (_rewardedVideoLoaded.ContainsKey(unitType) && _rewardedVideoLoaded[unitType])
            {
                UnityEngine.Debug.Log("[MoPubAdapter] Showing rewarded video: '" + unitType + "'!");
                MoPub.showRewardedVideo(_adUnitIds[unitType]);
                // One flag for the whole adapter, not per unit: whichever rewarded video closes
                // next consumes it.
                _loadRewardedVideoOnDismissed = reloadAfterDismiss;
            }
            else if (!_rewardedVideoLoaded.ContainsKey(unitType) || !_rewardedVideoLoaded[unitType])
            {
                UnityEngine.Debug.Log("[MoPubAdapter] Can't show rewarded of type " + unitType + " as it hasn't been loaded yet, retrying the load...");
                PrepareRewardedVideo(unitType);
            }
        }

        public bool IsRewardedVideoLoaded(TAdUnitType unitType)
        {
            return _rewardedVideoLoaded.ContainsKey(unitType) && _rewardedVideoLoaded[unitType];
        }

        public bool IsRewardedVideoLoading(TAdUnitType unitType)
        {
            return _rewardedVideoLoading.ContainsKey(unitType) && _rewardedVideoLoading[unitType];
        }

        /// <summary>
        /// Per-unit state keyed by ad unit type. Ready events set loaded, while failure, close,
        /// dismiss and expiry clear it. Loading is set when a request goes out and cleared when
        /// that load succeeds or fails. A missing key reads as false through the Is/Can helpers.
        /// </summary>
        Dictionary<TAdUnitType, bool> _interstitialLoaded;
        private Dictionary<TAdUnitType, bool> _rewardedVideoLoaded;
        Dictionary<TAdUnitType, bool> _interstitialLoading;
        private Dictionary<TAdUnitType, bool> _rewardedVideoLoading;

        #region Rewarded Event Handling

        private void OnRewardedVideoReady(string unitId)
        {
            var type = _adUnitIds.IDToEnum(unitId);
            UnityEngine.Debug.Log("[MoPubAdapter] Rewarded video for unit id: '" + type + "' loaded and ready!");
            // The flags are written before listeners fire, so a listener that calls
            // CanShowRewardedVideo already sees the unit as loaded.
            _rewardedVideoLoaded[type] = true;
            _rewardedVideoLoading[type] = false;

            FireListeners(AdEvent.REWARDED_LOADED, new AdEventData<TAdUnitType>(type, unitId, null, null));
        }

        private void OnRewardedVideoFailedToPlay(string unitId)
        {
            var type = _adUnitIds.IDToEnum(unitId);
            _adUtility.TrackAdEvent("failedToPlay", type.ToString(), null, null);
            UnityEngine.Debug.LogError("[MoPubAdapter] Rewarded video for unit id: '" + type + "' failed to play!");
            // Clearing both flags lets the next PrepareRewardedVideo send a fresh request instead
            // of being skipped as already loading.
            _rewardedVideoLoaded[type] = false;
            _rewardedVideoLoading[type] = false;

            FireListeners(AdEvent.REWARDED_FAILED_TO_PLAY, new AdEventData<TAdUnitType>(type, unitId, null, null));
        }

        private void OnRewardedVideoFailed(string unitId)
        {
            var type = _adUnitIds.IDToEnum(unitId);
            UnityEngine.Debug.LogError("[MoPubAdapter] Rewarded video for unit id: '" + type + "' failed!");
            _rewardedVideoLoaded[type] = false;
            _rewardedVideoLoading[type] = false;
            FireListeners(AdEvent.REWARDED_FAILED, new AdEventData<TAdUnitType>(type, unitId, null, null));
        }

        /// <summary>
        /// Leaves the loaded flags alone, since the close handler clears them. The reward's
        /// currency type and amount are passed on unchanged in RewardReceivedEventData.
        /// </summary>
        private void OnRewardedVideoReceivedReward(MoPubManager.RewardedVideoData reward)
        {
            UnityEngine.Debug.Log("[MoPubAdapter] Rewarded video for unit id: '" + _adUnitIds.IDToEnum(reward.adUnitId) + "' returned a reward!");
            var eventData = new RewardReceivedEventData<TAdUnitType>(_adUnitIds.IDToEnum(reward.adUnitId), reward.adUnitId, null, null, reward.currencyType, reward.amount);
            FireListeners(AdEvent.REWARDED_REWARD_RECEIVED, eventData);
        }

        /// <summary>
        /// Listeners fire before any reload, so they see the unit as not loaded. The reload flag is
        /// then reset, so each show that asked for a reload gets exactly one.
        /// </summary>
        private void OnRewardedVideoClosed(string unitId)
        {
            var type = _adUnitIds.IDToEnum(unitId);
            UnityEngine.Debug.Log("[MoPubAdapter] Rewarded video for unit id: '" + type + "' closed!");
            _rewardedVideoLoaded[type] = false;

            FireListeners(AdEvent.REWARDED_DISMISSED, new AdEventData<TAdUnitType>(type, unitId, null, null));

            if (_loadRewardedVideoOnDismissed)
            {
                PrepareRewardedVideo(type);
                _loadRewardedVideoOnDismissed = false;
            }
        }

        /// <summary>
        /// The impression is counted when the SDK reports the video shown, whereas interstitial
        /// impressions are counted inside ShowInterstitial.
        /// </summary>
        private void OnRewardedVideoShown(string unitId)
        {
            var type = _adUnitIds.IDToEnum(unitId);
            _adUtility.TrackAdEvent("impression", type.ToString(), null, null);
            FireListeners(AdEvent.REWARDED_SHOWN, new AdEventData<TAdUnitType>(type, unitId, null, null));
        }

        private void OnRewardedExpired(string adUnitId)
        {
            var type = _adUnitIds.IDToEnum(adUnitId);
            _adUtility.TrackAdEvent("expire", type.ToString(), null, null);
            UnityEngine.Debug.Log("[MoPubAdapter] Rewarded of type: " + type + " expired!");
            _rewardedVideoLoaded[type] = false;
            // Requests a replacement before listeners hear of the expiry. The request is skipped
            // if a load for this unit is still marked as loading, because the loading flag is not
            // cleared here.
            PrepareRewardedVideo(type);
            FireListeners(AdEvent.REWARDED_EXPIRED, new AdErrorEventData<TAdUnitType>(type, adUnitId, null, null, null));
        }
        #endregion
        #endregion

#region Banner
        /// <summary>
        /// Queues create then show, then drains the queue. Create sets _bannerLock, so show stays
        /// queued until BannerReady releases the lock; showBanner therefore never runs before the
        /// banner has loaded. If a banner already exists, create only warns, takes no lock, and
        /// show runs at once.
        /// </summary>
        public void ShowBanner()
        {
            if (_adsEnabled)
            {
            _bannerCommandQueue.Enqueue(this.CreateMoPubBanner);
            _bannerCommandQueue.Enqueue(this.ShowMoPubBanner);
            this.DequeueBannerOperation();
            }
        }

        /// <summary>
        /// Not gated by AdsEnabled. It is queued behind any pending create or show, so while a
        /// banner is loading the hide runs only from BannerReady.
        /// </summary>
        public void HideBanner()
        {
            _bannerCommandQueue.Enqueue(this.HideMoPubBanner);
            this.DequeueBannerOperation();
        }

        public bool IsBannerShown()
        {
            return _bannerVisible;
        }

        /// <summary>
        /// Runs queued commands in FIFO order until the queue is empty or a command sets
        /// _bannerLock, recursing once per command run. If Awake never created the queue, it does
        /// nothing.
        /// </summary>
        private void DequeueBannerOperation()
        {
            if (_bannerCommandQueue != null)
            {
                if (_bannerCommandQueue.Count > 0 && !_bannerLock)
                {
                    Action nextAction = _bannerCommandQueue.Dequeue();
                    nextAction();
                    this.DequeueBannerOperation();
                }
            }
        }

        private void CreateMoPubBanner()
        {
            if (ActiveBannerType == null)
            {
                UnityEngine.Debug.LogError(
                    "[MoPubAdapter] Trying to display a banner without setting the banner type! Please set MoPubAdapter.ActiveBannerType to the banner unit ID you wish to use!");
                return;
            }

            if (!_bannerExists)
            {
                // Takes the lock only on the path that really creates a banner; BannerReady is the
                // one place that releases it.
                MoPub.createBanner(_adUnitIds[ActiveBannerType.Value], MoPubAdPosition.TopCenter);
                _bannerExists = true;
                _bannerLock = true;
            }
            else
            {
                UnityEngine.Debug.LogWarning(
                    "[MoPubAdapter] Warning: Trying to create a banner when one already exists! Ignoring request...");
            }
        }

        /// <summary>
        /// Clearing _bannerExists lets a later create build a new banner. It leaves _bannerVisible
        /// and the lock unchanged.
        /// </summary>
        private void DestroyMoPubBanner()
        {
            MoPub.destroyBanner();
            _bannerExists = false;
        }

        private void ShowMoPubBanner()
        {
            MoPub.showBanner(true);
            _bannerVisible = true;
        }

        private void HideMoPubBanner()
        {
            MoPub.showBanner(false);
            _bannerVisible = false;
        }
#region Banner Event Handling

        /// <summary>
        /// Releases the lock and drains first, so queued commands run before the visibility check
        /// below. Example: ShowBanner then HideBanner while the banner is loading leaves the queue
        /// as [show, hide]. Both run here, _bannerVisible ends false, and HideBanner runs again to
        /// keep the loaded banner hidden.
        /// </summary>
        private void BannerReady(MoPubManager.AdInfoData data)
        {
            _bannerLock = false;
            DequeueBannerOperation();
            // BANNER_SHOWN fires on each load event, whether or not the banner ends up visible.
            FireListeners(AdEvent.BANNER_SHOWN,
                new AdBannerShownEventData<TAdUnitType>(ActiveBannerType.Value, data.adUnitId, data.networkType,
                    data.adType, data.width, data.height));

            if (!_bannerVisible)
            {
                UnityEngine.Debug.Log(
                    "[MoPubAdapter] Banner tried to be loaded. Banner wanted to be remain hidden by the developer. So gonna hide again.");
                HideBanner();
            }
            else
            {
                // The impression is tracked only when the banner is visible after the queued
                // commands have run.
                _adUtility.TrackAdEvent("impression", ActiveBannerType.ToString(), null, null);
            }
        }

        /// <summary>
        /// Releases no lock; only BannerReady clears _bannerLock, so commands queued behind a
        /// create wait until a later load event.
        /// </summary>
        private void BannerFailed(MoPubManager.AdInfoData data)
        {
            UnityEngine.Debug.Log("[MoPubAdapter] Banner failed to load!");
            _bannerVisible = false;
            FireListeners(AdEvent.BANNER_FAILED,
                new AdErrorEventData<TAdUnitType>(ActiveBannerType.Value, data.adUnitId, data.networkType, data.adType,
                    data.errorString));
        }

        private void BannerCollapsed(MoPubManager.AdInfoData data)
        {
            FireListeners(AdEvent.BANNER_DISMISSED,
                new AdEventData<TAdUnitType>(ActiveBannerType.Value, data.adUnitId, data.networkType, data.adType));
        }

        /// <summary>
        /// Maps the unit from the event's own ID rather than from ActiveBannerType, and passes
        /// network and ad type to analytics.
        /// </summary>
        private void BannerClicked(MoPubManager.AdInfoData data)
        {
            var type = _adUnitIds.IDToEnum(data.adUnitId);
            _adUtility.TrackAdEvent("click", type.ToString(), data.networkType, data.adType);
            UnityEngine.Debug.Log("[MoPubAdapter] Banner clicked for unit id: '" + type + "' with network type: " + data.networkType + " Ad type: " + data.adType);
            FireListeners(AdEvent.BANNER_CLICKED, new AdEventData<TAdUnitType>(type, data.adUnitId, data.networkType, data.adType));
        }

        #endregion
#endregion
#region Interstitial
        /// <summary>
        /// Unlike the rewarded check, this also requires AdsEnabled and has no initialization step.
        /// </summary>
        public bool CanShowInterstitial(TAdUnitType unitType)
        {
            return _adUnitIds[unitType] != string.Empty &&
                       _adsEnabled &&
                       _interstitialLoaded.ContainsKey(unitType) &&
                       _interstitialLoaded[unitType];
        }

        /// <summary>
        /// Example: with ads disabled and the unit loaded, neither branch runs and the call does
        /// nothing. With the unit not loaded, it prepares a load whatever AdsEnabled is.
        /// </summary>
        public void ShowInterstitial(TAdUnitType unitType, bool reloadAfterDismiss = false)
        {
            if (_adUnitIds[unitType] == string.Empty)
            {
                UnityEngine.Debug.LogError("[MoPubAdapter] Can't show an empty ad unit! Something went wrong or you never defined a unit for " + unitType);
                return;
            }
            if (_adsEnabled && _interstitialLoaded.ContainsKey(unitType) && _interstitialLoaded[unitType])
            {
                // The impression is tracked when the show is requested, before the SDK confirms
                // the ad appeared.
                _adUtility.TrackAdEvent("impression", unitType.ToString(), null, null);
                UnityEngine.Debug.Log("[MoPubAdapter] Showing interstital of type: " + unitType);
                MoPub.showInterstitialAd(_adUnitIds[unitType]);
                // One flag for the whole adapter, shared by all interstitial units and consumed by
                // the next InterstitialDismissed.
                _loadInterstitialOnDismissed = reloadAfterDismiss;
            }
            else if (!_interstitialLoaded.ContainsKey(unitType) || !_interstitialLoaded[unitType])
            {
                UnityEngine.Debug.Log("[MoPubAdapter] Can't show interstitial of type " + unitType + " as it hasn't been loaded yet, retrying the load...");
                PrepareInterstitial(unitType);
            }
        }

        /// <summary>
        /// Removes duplicate requests the same way as PrepareRewardedVideo: the flag is set when
        /// the request goes out and cleared by the ready or failed event, so calls made while
        /// loading only warn.
        /// </summary>
        public void PrepareInterstitial(TAdUnitType unitType)
        {
            if (!_interstitialLoading.ContainsKey(unitType))
            {
                _interstitialLoading[unitType] = false;
            }
            if (!_interstitialLoading[unitType])
            {
                UnityEngine.Debug.Log("[MoPubAdapter] Loading interstitial: " + unitType);
                MoPub.requestInterstitialAd(_adUnitIds[unitType], string.Empty);
                this._interstitialLoading[unitType] = true;
            }
            else
            {
                UnityEngine.Debug.LogWarning("[MoPubAdapter] Already loading interstitial for type: " + unitType + ", skipping prepare request...");
            }
        }

        public bool IsInterstitialLoaded(TAdUnitType unitType)
        {
            return _interstitialLoaded.ContainsKey(unitType) && _interstitialLoaded[unitType];
        }

        public bool IsInterstitialLoading(TAdUnitType unitType)
        {
            return _interstitialLoading.ContainsKey(unitType) && _interstitialLoading[unitType];
        }

        #region Interstitial Event Handling
        private void InterstitialFailed(MoPubManager.AdInfoData data)
        {
            var type = _adUnitIds.IDToEnum(data.adUnitId);
            UnityEngine.Debug.Log("[MoPubAdapter] Failed to load interstitial of type: " + type + " error: " + data.errorString);
            _interstitialLoaded[type] = false;
            _interstitialLoading[type] = false;
            FireListeners(AdEvent.INTERSTITIAL_FAILED, new AdErrorEventData<TAdUnitType>(type, data.adUnitId, data.networkType, data.adType, data.errorString));
        }

        /// <summary>
        /// Records no analytics here; ShowInterstitial already counted the impression.
        /// </summary>
        private void InterstitialShown(MoPubManager.AdInfoData data)
        {
            FireListeners(AdEvent.INTERSTITIAL_SHOWN, new AdEventData<TAdUnitType>(_adUnitIds.IDToEnum(data.adUnitId), data.adUnitId, data.networkType, data.adType));
        }

        private void InterstitialExpired(MoPubManager.AdInfoData data)
        {
            var type = _adUnitIds.IDToEnum(data.adUnitId);
            UnityEngine.Debug.Log("[MoPubAdapter] Interstitial of type: " + type + " expired!");
            _interstitialLoaded[type] = false;
            // The loading flag is not cleared first, so this request is skipped if a load for the
            // unit is still marked in progress.
            PrepareInterstitial(type);
            FireListeners(AdEvent.INTERSTITIAL_EXPIRED, new AdErrorEventData<TAdUnitType>(type, data.adUnitId, data.networkType, data.adType, data.errorString));
        }

        private void InterstitialDismissed(MoPubManager.AdInfoData data)
        {
            var type = _adUnitIds.IDToEnum(data.adUnitId);
            UnityEngine.Debug.Log("[MoPubAdapter] Interstitial of type " + type + " dismissed!");
            _interstitialLoaded[type] = false;

            if (_loadInterstitialOnDismissed)
            {
                // Reloads before listeners fire, the reverse of the rewarded close handler, so a
                // reloading unit already reads as loading to them.
                PrepareInterstitial(type);
                _loadInterstitialOnDismissed = false;
            }

            FireListeners(AdEvent.INTERSTITIAL_DISMISSED, new AdEventData<TAdUnitType>(type, data.adUnitId, data.networkType, data.adType));
        }

        private void InterstitialReady(MoPubManager.AdInfoData data)
        {
            var type = _adUnitIds.IDToEnum(data.adUnitId);
            UnityEngine.Debug.Log("[MoPubAdapter] Interstitial of type '" + type + "' loaded and ready!");
            _interstitialLoaded[type] = true;
            _interstitialLoading[type] = false;

            FireListeners(AdEvent.INTERSTITIAL_LOADED, new AdEventData<TAdUnitType>(type, data.adUnitId, data.networkType, data.adType));
        }

        private void InterstitialClicked(MoPubManager.AdInfoData data)
        {
            var type = _adUnitIds.IDToEnum(data.adUnitId);
            _adUtility.TrackAdEvent("click", type.ToString(), data.networkType, data.adType);
            UnityEngine.Debug.Log("[MoPubAdapter] Interstitial of type " + type + " clicked!");
            FireListeners(AdEvent.INTERSTITIAL_CLICKED, new AdEventData<TAdUnitType>(type, data.adUnitId, data.networkType, data.adType));
        }
        #endregion
        #endregion
#region Listeners

        /// <summary>
        /// Persistent listeners per event, plus one-time listeners that FireListeners dequeues as
        /// it runs them.
        /// </summary>
        private Dictionary<AdEvent, List<Action<AdEvent, AdEventData<TAdUnitType>>>> _listeners;
        private Dictionary<AdEvent, Queue<Action<AdEvent, AdEventData<TAdUnitType>>>> _oneTimeListeners;

/// <summary>
/// Replaces both tables and drops every listener already registered. AddListener, RemoveListener
/// and FireListeners index these tables, so they must not run before Awake has called this.
/// </summary>
public void ResetListeners()
        {
            _listeners = new Dictionary<AdEvent, List<Action<AdEvent, AdEventData<TAdUnitType>>>>();
            _oneTimeListeners = new Dictionary<AdEvent, Queue<Action<AdEvent, AdEventData<TAdUnitType>>>>();

            foreach (AdEvent adEvent in Enum.GetValues(typeof(AdEvent)))
            {
                _listeners[adEvent] = new List<Action<AdEvent, AdEventData<TAdUnitType>>>();
                _oneTimeListeners[adEvent] = new Queue<Action<AdEvent, AdEventData<TAdUnitType>>>();
            }
        }

        /// <summary>
        /// A callback already in the chosen table for that event is not added again, but the same
        /// callback can sit in both tables. A one-time listener runs on the next firing of its
        /// event and is then dropped.
        /// </summary>
        public void AddListener(AdEvent eventType, Action<AdEvent, AdEventData<TAdUnitType>> callBack, bool singleFire = false)
        {
            if (!singleFire)
            {
                if (!_listeners[eventType].Contains(callBack))
                {
                    _listeners[eventType].Add(callBack);
                }
            }
            else
            {
                if (!_oneTimeListeners[eventType].Contains(callBack))
                {
                    _oneTimeListeners[eventType].Enqueue(callBack);
                }
            }
        }

        /// <summary>
        /// Removes only persistent listeners; a queued one-time listener stays until its event
        /// fires.
        /// </summary>
        public void RemoveListener(AdEvent eventType, Action<AdEvent, AdEventData<TAdUnitType>> callBack)
        {
            if (_listeners[eventType].Contains(callBack))
            {
                _listeners[eventType].Remove(callBack);
            }
        }

        /// <summary>
        /// Runs synchronously inside the SDK handler or prepare/show call that raised the event,
        /// after that caller has updated the adapter's flags.
        /// </summary>
        private void FireListeners(AdEvent eventType, AdEventData<TAdUnitType> eventData)
        {
            UnityEngine.Debug.Log("[MoPubAdapter] Firing " + eventType + " event!");
            // One-time listeners are drained before the persistent ones run. Only those queued
            // before this firing run; a one-time listener that re-adds itself waits for the next one.
            for (int count = _oneTimeListeners[eventType].Count; count > 0 && _oneTimeListeners[eventType].Count > 0; count--)
            {
                _oneTimeListeners[eventType].Dequeue()(eventType, eventData);
            }

            // The persistent listeners run from a copy, so a callback may add or remove a listener
            // for this same event.
            foreach (var callback in _listeners[eventType].ToArray())
            {
                callback(eventType, eventData);
            }
        }
        #endregion
#region BrataRen Provider Dependencies

        /// <summary>
        /// Passes the analytics provider to AdUtility, which every TrackAdEvent call in this class
        /// goes through.
        /// </summary>
        public void RegisterProvider(IAnalytics provider)
        {
            _adUtility.RegisterProvider(provider);
        }

        #endregion

        #region Private Member Vars
        private AdUtility _adUtility;
        private AdUnitIDStore<TAdUnitType> _adUnitIds;
        /// <summary>
        /// Follows the last show or hide command that ran and is also cleared by BannerFailed;
        /// IsBannerShown returns it.
        /// </summary>
        private bool _bannerVisible = false;
        /// <summary>
        /// Set when a banner is created and cleared only by DestroyMoPubBanner.
        /// </summary>
        private bool _bannerExists = false;
        /// <summary>
        /// True from a real banner create until BannerReady; while it is set,
        /// DequeueBannerOperation leaves queued commands waiting.
        /// </summary>
        private bool _bannerLock = false;
        private Queue<Action> _bannerCommandQueue;

        private MoPubManager manager;

        /// <summary>
        /// Null unless the constructor received an array; Start skips preloading when it is null.
        /// </summary>
        private TAdUnitType[] _interstitialsToPreload;

        private bool _rewardedVideosEnabled;
        private TAdUnitType[] _rewardedVideosToPreload;
        private bool _loadRewardedVideoOnDismissed;

        private bool _loadInterstitialOnDismissed;
        #endregion
    }
}
