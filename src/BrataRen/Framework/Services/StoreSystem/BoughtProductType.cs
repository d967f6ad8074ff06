namespace BrataRen.Framework.Services.StoreSystem
{
    /// <summary>
    /// The product types StoreManager acts on when the store reports a purchase.
    /// </summary>
    public class BoughtProductType
    {
        public const int removeAds = ProductType.REMOVE_ADS;
    }
}
