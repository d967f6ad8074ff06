using BrataRen.Framework.Services.Advertising;
public static class AdExtensions
{
    public static void PersistAdStatus(this IAdvertising adClass)
    {
        // Rewarded video ignores ad removal, so it is always kept ready.
        if (!adClass.IsRewardedVideoLoaded("REWARDED_VID") && !adClass.IsRewardedVideoLoading("REWARDED_VID"))
        {
            adClass.PrepareRewardedVideo("REWARDED_VID");
        }
        // Interstitials need ads enabled and no purchased removal; the load checks prevent
        // duplicate requests.
        if (Configuration.DefaultConfiguration.isAdOn && !(GameServices.GetStoreManager()).hasRemoveAds && !adClass.IsInterstitialLoaded("INTERSTITIAL") && !adClass.IsInterstitialLoading("INTERSTITIAL"))
        {
            adClass.PrepareInterstitial("INTERSTITIAL");
        }
    }
}
