namespace BrataRen.Framework.Services.Advertising
{
    /// <summary>
    /// What an ad adapter tells its listeners. The adapters give every value a listener list.
    /// </summary>
    public enum AdEvent
    {
        BANNER_SHOWN,
        BANNER_DISMISSED,
        BANNER_FAILED,
        BANNER_CLICKED,
        INTERSTITIAL_LOADED,
        INTERSTITIAL_SHOWN,
        INTERSTITIAL_DISMISSED,
        INTERSTITIAL_FAILED,
        INTERSTITIAL_EXPIRED,
        INTERSTITIAL_CLICKED,
        REWARDED_LOADED,
        REWARDED_SHOWN,
        REWARDED_DISMISSED,
        REWARDED_FAILED,
        REWARDED_FAILED_TO_PLAY,
        REWARDED_EXPIRED,
        REWARDED_REWARD_RECEIVED
    }
}
