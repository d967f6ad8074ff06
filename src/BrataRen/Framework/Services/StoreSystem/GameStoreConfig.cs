namespace BrataRen.Framework.Services.StoreSystem
{
    /// <summary>
    /// The game's store: one non-consumable product, remove ads. The store key is a placeholder; the
    /// app's Google Play licence key goes here.
    /// </summary>
    public class GameStoreConfig : Config
    {
        public override string GOOGLE_STOREKEY
        {
            get { return "YOUR_GOOGLE_PLAY_LICENSE_KEY_HERE"; }
        }

        public override Product[] defaultProducts
        {
            get
            {
                return new Product[]
                {
                    new Product("remove_ads", ProductType.REMOVE_ADS, 0.99f, "USD", 0, false)
                };
            }
        }
    }
}
