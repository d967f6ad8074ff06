/*
 * Store that makes no billing calls: products come straight from the config defaults, fetching and
 * restoring report success at once, and every purchase is confirmed without a charge.
 */
using System;
using UnityEngine;

namespace BrataRen.Framework.Services.StoreSystem {

    class MockStoreProvider : IStore {

        public MockStoreProvider(Config config) : base(config) { }

        public override event OnPurchaseProductHandler OnPurchaseProduct;

        public override void FetchProducts(Action<bool> callback) {
            callback(true);
        }

        public override void RestorePurchases(Action<bool, Product[]> callback) {
            callback(true, null);
        }

        public override void PurchaseProductWithType(int productType,
                                                     Func<Product, bool> confirmCallback,
                                                     Action<StoreError> failureCallback) {
            // The type must exist in the config, because Value throws InvalidOperationException
            // when the lookup finds nothing; nothing is queued.
            var pack = config.GetProductWithType(productType).Value;
            Debug.Log("MOCK PurchaseItem (" + productType + ") with price (" + pack.priceText + ")");
            confirmCallback(pack);
        }
        
        public override Product[] products {
            get {
                return config.defaultProducts;
            }
        }

        public override bool canMakePurchase {
            get {
                return true;
            }
        }
    }
}
