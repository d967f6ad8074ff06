using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.Advertising
{
    /// <summary>
    /// MoPubAdapter over the game's ad units, reached through the string-keyed IAdvertising: a string
    /// id is the name of an AdUnitType value. It follows the ads setting, so once ads are switched off
    /// (remove ads) no banner or interstitial is shown; rewarded videos stay available. Nothing is
    /// preloaded: AdExtensions.PersistAdStatus prepares the units when the game needs them.
    /// </summary>
    public class MoPubAdvertising : MoPubAdapter<AdUnitType>, IAdvertising
    {
        /// <summary>
        /// The ad unit ids are placeholders; the network's real ids go here. Phones and tablets use the
        /// same units.
        /// </summary>
        private static Dictionary<AdUnitType, AdUnitInfo> AdUnits()
        {
            return new Dictionary<AdUnitType, AdUnitInfo>
            {
                { AdUnitType.BANNER, new AdUnitInfo { adType = AdType.BANNER, adUnitId = "YOUR_ANDROID_BANNER_AD_UNIT_ID" } },
                { AdUnitType.INTERSTITIAL, new AdUnitInfo { adType = AdType.INTERSTITIAL, adUnitId = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID" } },
                { AdUnitType.REWARDED_VID, new AdUnitInfo { adType = AdType.REWARDED_VIDEO, adUnitId = "YOUR_ANDROID_REWARDED_VIDEO_AD_UNIT_ID" } }
            };
        }

        public MoPubAdvertising()
            : base(new Dictionary<AdPlatformType, Dictionary<AdUnitType, AdUnitInfo>>
                {
                    { AdPlatformType.MOBILE_ANDROID, AdUnits() },
                    { AdPlatformType.TABLET_ANDROID, AdUnits() }
                },
                AdUnitType.BANNER, true)
        {
        }

        /// <summary>
        /// Reads the ads setting once the store is up, and follows it from then on.
        /// </summary>
        public new void Start()
        {
            base.Start();
            AdsEnabled = GameServices.GetDB().GetBool(SettingsType.ADS_ENABLED, true);
            GameServices.GetDB().AddListener(SettingsType.ADS_ENABLED, OnAdSettingChange);
        }

        public new void Destroy()
        {
            GameServices.GetDB().RemoveListener(SettingsType.ADS_ENABLED, OnAdSettingChange);
            base.Destroy();
        }

        private void OnAdSettingChange(object setting, object currentValue)
        {
            AdsEnabled = GameServices.GetDB().GetBool(SettingsType.ADS_ENABLED, true);
        }

        private static AdUnitType ToUnit(string unitId)
        {
            return (AdUnitType)Enum.Parse(typeof(AdUnitType), unitId);
        }

        public void ShowInterstitial(string unitId, bool reloadAfterDismiss = false)
        {
            ShowInterstitial(ToUnit(unitId), reloadAfterDismiss);
        }

        public void PrepareInterstitial(string unitId)
        {
            PrepareInterstitial(ToUnit(unitId));
        }

        public bool IsInterstitialLoaded(string unitId)
        {
            return IsInterstitialLoaded(ToUnit(unitId));
        }

        public bool IsInterstitialLoading(string unitId)
        {
            return IsInterstitialLoading(ToUnit(unitId));
        }

        public bool CanShowInterstitial(string unitId)
        {
            return CanShowInterstitial(ToUnit(unitId));
        }

        public void PrepareRewardedVideo(string unitId)
        {
            PrepareRewardedVideo(ToUnit(unitId));
        }

        public void ShowRewardedVideo(string unitId, bool reloadAfterDismiss = false)
        {
            ShowRewardedVideo(ToUnit(unitId), reloadAfterDismiss);
        }

        public bool IsRewardedVideoLoaded(string unitId)
        {
            return IsRewardedVideoLoaded(ToUnit(unitId));
        }

        public bool IsRewardedVideoLoading(string unitId)
        {
            return IsRewardedVideoLoading(ToUnit(unitId));
        }

        public bool CanShowRewardedVideo(string unitId)
        {
            return CanShowRewardedVideo(ToUnit(unitId));
        }

        /// <summary>
        /// The callback itself is handed on (it also accepts AdEventData&lt;AdUnitType&gt;), so removing
        /// it again finds the same delegate.
        /// </summary>
        public void AddListener(AdEvent eventType, Action<AdEvent, AdEventData> callBack)
        {
            base.AddListener(eventType, callBack);
        }

        public void RemoveListener(AdEvent eventType, Action<AdEvent, AdEventData> callBack)
        {
            base.RemoveListener(eventType, callBack);
        }
    }
}
