namespace BrataRen.Framework.Services.Advertising
{
    /// <summary>
    /// Event data of a rewarded video's reward, as the SDK reported it.
    /// </summary>
    public class RewardReceivedEventData<T> : AdEventData<T>
    {
        public string currencyType;
        public float amount;

        public RewardReceivedEventData(T unitType, string adUnitId, string networkType, string adType, string currencyType, float amount)
            : base(unitType, adUnitId, networkType, adType)
        {
            this.currencyType = currencyType;
            this.amount = amount;
        }
    }
}
