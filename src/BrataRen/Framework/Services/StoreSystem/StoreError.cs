namespace BrataRen.Framework.Services.StoreSystem
{
    /// <summary>
    /// Why a store request failed.
    /// </summary>
    public enum StoreError
    {
        STORE_ERROR,
        PRODUCTS_NOT_FETCHED,
        PRODUCT_NOT_AVAILABLE,
        ALREADY_OWNED,
        PURCHASE_CANCELLED
    }
}
