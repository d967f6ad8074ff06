namespace BrataRen.Framework.Services.Advertising
{
    /// <summary>
    /// Event data of a failed or expired ad, with the SDK's error text (null when it gave none).
    /// </summary>
    public class AdErrorEventData<T> : AdEventData<T>
    {
        public string errorString;

        public AdErrorEventData(T unitType, string adUnitId, string networkType, string adType, string errorString)
            : base(unitType, adUnitId, networkType, adType)
        {
            this.errorString = errorString;
        }
    }
}
