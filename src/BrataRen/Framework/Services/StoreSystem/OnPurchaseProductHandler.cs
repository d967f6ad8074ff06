namespace BrataRen.Framework.Services.StoreSystem
{
    /// <summary>
    /// Told of a product the player owns, as the store learns of it.
    /// </summary>
    public delegate void OnPurchaseProductHandler(Product product);
}
