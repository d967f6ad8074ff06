// Stands in for the MoPub ad network SDK (MoPub, MoPubManager and their data classes, as MoPubAdapter calls them).
// No network: a request for a known (non-empty) ad unit loads, and the SDK's events are sent on the next engine frame,
// as the native SDK sends them back through the engine; a show sends shown, reward and closed/dismissed in that order.
using System;
using System.Collections.Generic;

public enum MoPubAdPosition
{
    TopCenter
}

public class MoPubManager
{
    public class AdInfoData
    {
        public string adUnitId;
        public string networkType;
        public string adType;
        public float width;
        public float height;
        public string errorString;
    }

    public class RewardedVideoData
    {
        public string adUnitId;
        public string currencyType;
        public float amount;
    }

    // Clicks, collapses and expiries never happen here (no user, no clock on ads), so some events are never raised.
#pragma warning disable 67
    public static event Action<AdInfoData> onAdLoadedEvent;
    public static event Action<AdInfoData> onAdFailedEvent;
    public static event Action<AdInfoData> onAdCollapsedEvent;
    public static event Action<AdInfoData> onAdClickedEvent;

    public static event Action<AdInfoData> onInterstitialLoadedEvent;
    public static event Action<AdInfoData> onInterstitialDismissedEvent;
    public static event Action<AdInfoData> onInterstitialFailedEvent;
    public static event Action<AdInfoData> onInterstitialShownEvent;
    public static event Action<AdInfoData> onInterstitialExpiredEvent;
    public static event Action<AdInfoData> onInterstitialClickedEvent;

    public static event Action<string> onRewardedVideoFailedToPlayEvent;
    public static event Action<string> onRewardedVideoFailedEvent;
    public static event Action<string> onRewardedVideoLoadedEvent;
    public static event Action<string> onRewardedVideoClosedEvent;
    public static event Action<string> onRewardedVideoShownEvent;
    public static event Action<RewardedVideoData> onRewardedVideoReceivedRewardEvent;
    public static event Action<string> onRewardedVideoExpiredEvent;
#pragma warning restore 67

    private static readonly NextFrameAnswers answers = new NextFrameAnswers(MoPub.DropState);

    /// <summary>
    /// Every MoPub call starts here, so that state left from before an engine reset is dropped first.
    /// </summary>
    internal static void Hook()
    {
        answers.Ensure();
    }

    internal static void AdLoaded(AdInfoData data) { answers.Send(() => { if (onAdLoadedEvent != null) onAdLoadedEvent(data); }); }
    internal static void AdFailed(AdInfoData data) { answers.Send(() => { if (onAdFailedEvent != null) onAdFailedEvent(data); }); }
    internal static void InterstitialLoaded(AdInfoData data) { answers.Send(() => { if (onInterstitialLoadedEvent != null) onInterstitialLoadedEvent(data); }); }
    internal static void InterstitialFailed(AdInfoData data) { answers.Send(() => { if (onInterstitialFailedEvent != null) onInterstitialFailedEvent(data); }); }
    internal static void InterstitialShown(AdInfoData data) { answers.Send(() => { if (onInterstitialShownEvent != null) onInterstitialShownEvent(data); }); }
    internal static void InterstitialDismissed(AdInfoData data) { answers.Send(() => { if (onInterstitialDismissedEvent != null) onInterstitialDismissedEvent(data); }); }
    internal static void RewardedVideoLoaded(string adUnitId) { answers.Send(() => { if (onRewardedVideoLoadedEvent != null) onRewardedVideoLoadedEvent(adUnitId); }); }
    internal static void RewardedVideoFailed(string adUnitId) { answers.Send(() => { if (onRewardedVideoFailedEvent != null) onRewardedVideoFailedEvent(adUnitId); }); }
    internal static void RewardedVideoFailedToPlay(string adUnitId) { answers.Send(() => { if (onRewardedVideoFailedToPlayEvent != null) onRewardedVideoFailedToPlayEvent(adUnitId); }); }
    internal static void RewardedVideoShown(string adUnitId) { answers.Send(() => { if (onRewardedVideoShownEvent != null) onRewardedVideoShownEvent(adUnitId); }); }
    internal static void RewardedVideoReceivedReward(RewardedVideoData reward) { answers.Send(() => { if (onRewardedVideoReceivedRewardEvent != null) onRewardedVideoReceivedRewardEvent(reward); }); }
    internal static void RewardedVideoClosed(string adUnitId) { answers.Send(() => { if (onRewardedVideoClosedEvent != null) onRewardedVideoClosedEvent(adUnitId); }); }
}

public class MoPub
{
    private const string NetworkType = "MoPub";

    private static bool rewardedVideoInitialized;
    private static readonly HashSet<string> loadedInterstitials = new HashSet<string>();
    private static readonly HashSet<string> loadedRewardedVideos = new HashSet<string>();
    private static string bannerAdUnitId;
    private static bool bannerVisible;

    /// <summary>
    /// Whether the banner exists and is shown; for tests, in place of looking at the screen.
    /// </summary>
    public static bool IsBannerShown
    {
        get { return bannerAdUnitId != null && bannerVisible; }
    }

    internal static void DropState()
    {
        rewardedVideoInitialized = false;
        loadedInterstitials.Clear();
        loadedRewardedVideos.Clear();
        bannerAdUnitId = null;
        bannerVisible = false;
    }

    public static void initializeRewardedVideo()
    {
        MoPubManager.Hook();
        rewardedVideoInitialized = true;
    }

    /// <summary>
    /// mediationSettings, keywords, latitude and longitude are ignored here; the real SDK sends
    /// keywords and location with the ad request for targeting.
    /// </summary>
    public static void requestRewardedVideo(string adUnitId, object mediationSettings, string keywords, double latitude, double longitude)
    {
        MoPubManager.Hook();
        if (!rewardedVideoInitialized || string.IsNullOrEmpty(adUnitId))
        {
            MoPubManager.RewardedVideoFailed(adUnitId);
            return;
        }
        loadedRewardedVideos.Add(adUnitId);
        MoPubManager.RewardedVideoLoaded(adUnitId);
    }

    public static void showRewardedVideo(string adUnitId)
    {
        MoPubManager.Hook();
        if (!loadedRewardedVideos.Remove(adUnitId ?? string.Empty))
        {
            MoPubManager.RewardedVideoFailedToPlay(adUnitId);
            return;
        }
        // The reward as the SDK reports it when the ad unit sets no currency: no label, amount 0.
        MoPubManager.RewardedVideoShown(adUnitId);
        MoPubManager.RewardedVideoReceivedReward(new MoPubManager.RewardedVideoData { adUnitId = adUnitId, currencyType = string.Empty, amount = 0f });
        MoPubManager.RewardedVideoClosed(adUnitId);
    }

    /// <summary>
    /// keywords are ignored here; the real SDK adds them to the ad request for targeting.
    /// </summary>
    public static void requestInterstitialAd(string adUnitId, string keywords)
    {
        MoPubManager.Hook();
        if (string.IsNullOrEmpty(adUnitId))
        {
            MoPubManager.InterstitialFailed(Info(adUnitId, "interstitial", "No ad unit id"));
            return;
        }
        loadedInterstitials.Add(adUnitId);
        MoPubManager.InterstitialLoaded(Info(adUnitId, "interstitial", null));
    }

    public static void showInterstitialAd(string adUnitId)
    {
        MoPubManager.Hook();
        if (!loadedInterstitials.Remove(adUnitId ?? string.Empty))
        {
            UnityEngine.Debug.LogWarning("[MoPub] Interstitial " + adUnitId + " is not ready; nothing shown.");
            return;
        }
        MoPubManager.InterstitialShown(Info(adUnitId, "interstitial", null));
        MoPubManager.InterstitialDismissed(Info(adUnitId, "interstitial", null));
    }

    /// <summary>
    /// A standard 320x50 banner; it shows as soon as it has loaded, until showBanner(false) hides it.
    /// </summary>
    public static void createBanner(string adUnitId, MoPubAdPosition position)
    {
        MoPubManager.Hook();
        if (string.IsNullOrEmpty(adUnitId))
        {
            MoPubManager.AdFailed(Info(adUnitId, "banner", "No ad unit id"));
            return;
        }
        // The position argument is ignored and the banner has no placement; the real SDK lays the
        // banner out at that screen position.
        bannerAdUnitId = adUnitId;
        bannerVisible = true;
        MoPubManager.AdInfoData data = Info(adUnitId, "banner", null);
        data.width = 320;
        data.height = 50;
        MoPubManager.AdLoaded(data);
    }

    public static void destroyBanner()
    {
        MoPubManager.Hook();
        bannerAdUnitId = null;
        bannerVisible = false;
    }

    public static void showBanner(bool shouldShow)
    {
        MoPubManager.Hook();
        bannerVisible = shouldShow;
    }

    private static MoPubManager.AdInfoData Info(string adUnitId, string adType, string errorString)
    {
        return new MoPubManager.AdInfoData { adUnitId = adUnitId, networkType = NetworkType, adType = adType, errorString = errorString };
    }
}
