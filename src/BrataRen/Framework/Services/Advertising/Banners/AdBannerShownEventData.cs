namespace BrataRen.Framework.Services.Advertising.Banners
{
    /// <summary>
    /// Event data of a banner that loaded and shows, with its size as the SDK reported it.
    /// </summary>
    public class AdBannerShownEventData<T> : AdEventData<T>
    {
        public float width;
        public float height;

        public AdBannerShownEventData(T unitType, string adUnitId, string networkType, string adType, float width, float height)
            : base(unitType, adUnitId, networkType, adType)
        {
            this.width = width;
            this.height = height;
        }
    }
}
