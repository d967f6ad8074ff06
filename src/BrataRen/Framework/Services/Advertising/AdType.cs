namespace BrataRen.Framework.Services.Advertising
{
    /// <summary>
    /// The kind of an ad unit. AdUnitIDStore treats banners apart: a tablet banner needs a wide screen.
    /// </summary>
    public enum AdType
    {
        BANNER,
        INTERSTITIAL,
        REWARDED_VIDEO
    }
}
