namespace BrataRen.Framework.Services.Advertising
{
    /// <summary>
    /// What listeners of the string-keyed IAdvertising receive; the adapters send AdEventData&lt;T&gt;.
    /// Adapters may also send null.
    /// </summary>
    public class AdEventData
    {
        public string adUnitId;
        public string networkType;
        public string adType;
    }

    /// <summary>
    /// Event data that also names the ad unit by the adapter's unit type.
    /// </summary>
    public class AdEventData<T> : AdEventData
    {
        public T unitType;

        public AdEventData(T unitType, string adUnitId, string networkType, string adType)
        {
            this.unitType = unitType;
            this.adUnitId = adUnitId;
            this.networkType = networkType;
            this.adType = adType;
        }
    }
}
