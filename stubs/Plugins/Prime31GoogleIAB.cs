// Stands in for Prime31's Google In-App Billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo).
// No store is reached and nothing is paid: billing reports itself supported, an inventory query lists each asked
// product id with its price and only what was bought in this run, and every purchase fails as unpaid (a billing error)
// unless a test itself sets GoogleIAB.testPurchasesSucceed. Answers come on the next engine frame, as the plugin's do.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public class GooglePurchase
    {
        public enum GooglePurchaseState
        {
            Purchased
        }

        public string productId;
        public GooglePurchaseState purchaseState;
    }

    public class GoogleSkuInfo
    {
        public string productId;
        public string price;
    }

    public class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        // Billing is always supported here, so this one is never raised.
#pragma warning disable 67
        public static event Action<string> billingNotSupportedEvent;
#pragma warning restore 67
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        private static readonly NextFrameAnswers answers = new NextFrameAnswers(GoogleIAB.DropState);

        internal static void Hook()
        {
            answers.Ensure();
        }

        internal static void BillingSupported() { answers.Send(() => { if (billingSupportedEvent != null) billingSupportedEvent(); }); }
        internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { answers.Send(() => { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus); }); }
        internal static void QueryInventoryFailed(string error) { answers.Send(() => { if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error); }); }
        internal static void PurchaseSucceeded(GooglePurchase purchase) { answers.Send(() => { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }); }
        internal static void PurchaseFailed(string error, int response) { answers.Send(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(error, response); }); }
        internal static void ConsumePurchaseSucceeded(GooglePurchase purchase) { answers.Send(() => { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); }); }
        internal static void ConsumePurchaseFailed(string error) { answers.Send(() => { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }); }
    }

    public class GoogleIAB
    {
        // The plugin's response codes: the user cancelled (IabHelper), a billing error (unpaid) and the item is already owned (Play billing).
        private const int ResponseUserCancelled = -1005;
        private const int ResponseError = 6;
        private const int ResponseItemAlreadyOwned = 7;

        /// <summary>
        /// Test-only switch: while true, purchases succeed. Only tests set it; the game and the host never do.
        /// </summary>
        public static bool testPurchasesSucceed;

        // With no store listing, every product is priced at the lowest price tier.
        private const string LowestPriceTier = "$0.99";

        private static bool bound;
        private static readonly Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();

        internal static void DropState()
        {
            bound = false;
            owned.Clear();
        }

        public static void init(string publicKey)
        {
            GoogleIABManager.Hook();
            bound = true;
            GoogleIABManager.BillingSupported();
        }

        public static void unbindService()
        {
            GoogleIABManager.Hook();
            bound = false;
        }

        public static void queryInventory(string[] skus)
        {
            GoogleIABManager.Hook();
            if (!bound)
            {
                GoogleIABManager.QueryInventoryFailed("Billing service is not set up");
                return;
            }
            List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
            List<GooglePurchase> purchases = new List<GooglePurchase>();
            foreach (string sku in skus)
            {
                skuInfos.Add(new GoogleSkuInfo { productId = sku, price = LowestPriceTier });
                GooglePurchase purchase;
                if (owned.TryGetValue(sku, out purchase))
                {
                    purchases.Add(purchase);
                }
            }
            GoogleIABManager.QueryInventorySucceeded(purchases, skuInfos);
        }

        public static void purchaseProduct(string sku)
        {
            GoogleIABManager.Hook();
            if (!bound)
            {
                GoogleIABManager.PurchaseFailed("Billing service is not set up", ResponseUserCancelled);
                return;
            }
            if (!testPurchasesSucceed)
            {
                GoogleIABManager.PurchaseFailed("Payment not made", ResponseError);
                return;
            }
            if (owned.ContainsKey(sku))
            {
                GoogleIABManager.PurchaseFailed("Item Already Owned", ResponseItemAlreadyOwned);
                return;
            }
            GooglePurchase purchase = new GooglePurchase
            {
                productId = sku,
                purchaseState = GooglePurchase.GooglePurchaseState.Purchased
            };
            owned[sku] = purchase;
            GoogleIABManager.PurchaseSucceeded(purchase);
        }

        public static void consumeProduct(string sku)
        {
            GoogleIABManager.Hook();
            GooglePurchase purchase;
            if (!bound || !owned.TryGetValue(sku, out purchase))
            {
                GoogleIABManager.ConsumePurchaseFailed("Item not owned: " + sku);
                return;
            }
            owned.Remove(sku);
            GoogleIABManager.ConsumePurchaseSucceeded(purchase);
        }
    }
}
