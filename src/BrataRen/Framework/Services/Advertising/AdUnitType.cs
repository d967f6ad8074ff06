namespace BrataRen.Framework.Services.Advertising
{
    /// <summary>
    /// The game's ad units. The names are the string ids the game passes to IAdvertising.
    /// </summary>
    public enum AdUnitType
    {
        BANNER,
        INTERSTITIAL,
        REWARDED_VID
    }
}
