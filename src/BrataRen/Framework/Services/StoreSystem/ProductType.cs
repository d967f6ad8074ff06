namespace BrataRen.Framework.Services.StoreSystem
{
    /// <summary>
    /// Product types as the int that Product.type holds. The game sells one in-app product, remove
    /// ads, so the in-app type is the same value.
    /// </summary>
    public static class ProductType
    {
        public const int REMOVE_ADS = 0;
        public const int inapp = REMOVE_ADS;
    }
}
