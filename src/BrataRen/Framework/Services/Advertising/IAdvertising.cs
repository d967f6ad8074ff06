/*
 * Declares an ad platform enum and two advertising contracts that differ in how ad units are
 * keyed. The generic contract keys units by a struct type T. The non-generic one keys them by
 * strings. Both extend IProvider and declare an IAnalytics dependency through IHasOPDependency.
 * Both cover banner show/hide, preparing, showing and querying interstitials and rewarded videos,
 * and adding or removing event listeners.
 */
using BrataRen.Framework.Services.Analytics;
using UnityEngine;

namespace BrataRen.Framework.Services.Advertising
{
    public enum AdPlatformType
    {
        MOBILE_IOS,
        TABLET_IOS,
        MOBILE_ANDROID,
        TABLET_ANDROID
    }

    /// <summary>
    /// T must be a value type, such as an enum of unit kinds, and listeners registered here receive
    /// AdEventData&lt;T&gt; rather than the non-generic AdEventData.
    /// </summary>
    public interface IAdvertising<T> : IProvider, IHasOPDependency<IAnalytics> where T : struct
    {
        /// <summary>
        /// Only the generic contract can report banner visibility; the string-keyed contract has no
        /// counterpart.
        /// </summary>
        bool IsBannerShown();
    
        void ShowBanner();
        void HideBanner();

        /// <summary>
        /// The optional reloadAfterDismiss flag defaults to false, so callers must pass true to ask
        /// for it.
        /// </summary>
        void ShowInterstitial(T unitType , bool reloadAfterDismiss = false);
        void PrepareInterstitial(T unitType);
        bool IsInterstitialLoaded(T unitType);
        bool IsInterstitialLoading(T unitType);
        bool CanShowInterstitial(T unitType);
        
        /// <summary>
        /// Unlike every other rewarded-video member, this takes no unit, and the string-keyed
        /// contract does not declare it.
        /// </summary>
        void EnableRewardedVideo();
        void PrepareRewardedVideo(T unitType);
        void ShowRewardedVideo(T unitType , bool reloadAfterDismiss = false);
        bool IsRewardedVideoLoaded(T unitType);
        bool IsRewardedVideoLoading(T unitType);
        bool CanShowRewardedVideo(T unitType);
        void ResetListeners();
        /// <summary>
        /// singleFire defaults to false; the string-keyed AddListener has no such flag.
        /// </summary>
        void AddListener(AdEvent eventType , System.Action<AdEvent, AdEventData<T>> callBack , bool singleFire = false);
        void RemoveListener(AdEvent eventType, System.Action<AdEvent, AdEventData<T>> callBack);
    }

    /// <summary>
    /// The game's view of advertising: ad units are named by string ids ("REWARDED_VID",
    /// "INTERSTITIAL"), and listeners receive the non-generic AdEventData.
    /// </summary>
    public interface IAdvertising : IProvider, IHasOPDependency<IAnalytics>
    {
        void ShowBanner();
        void HideBanner();

        void ShowInterstitial(string unitId, bool reloadAfterDismiss = false);
        void PrepareInterstitial(string unitId);
        bool IsInterstitialLoaded(string unitId);
        bool IsInterstitialLoading(string unitId);
        bool CanShowInterstitial(string unitId);

        void PrepareRewardedVideo(string unitId);
        void ShowRewardedVideo(string unitId, bool reloadAfterDismiss = false);
        bool IsRewardedVideoLoaded(string unitId);
        bool IsRewardedVideoLoading(string unitId);
        bool CanShowRewardedVideo(string unitId);

        void AddListener(AdEvent eventType, System.Action<AdEvent, AdEventData> callBack);
        void RemoveListener(AdEvent eventType, System.Action<AdEvent, AdEventData> callBack);
    }
}
