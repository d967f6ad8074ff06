/*
 * Runs the store on Google Play billing through Prime31's GoogleIAB, wrapping each billing call in
 * a request object that the IStore queue runs one at a time. Start initializes billing and, when
 * billing is supported, queues an inventory query. That query's success builds the product list
 * from SKUs the config knows and finishes purchases already owned. A purchase goes through a
 * Purchase request, and FinishTransaction completes its result before the queue advances. Consume,
 * Purchase and QueryInventory each subscribe to GoogleIABManager events in Execute and unsubscribe
 * in Destroy.
 */
using UnityEngine;
using System;
using System.Linq;
using Prime31;

namespace BrataRen.Framework.Services.StoreSystem {

    public class AndroidStoreAdapter : IStore {

        public AndroidStoreAdapter(Config config) : base(config) { }

        public override event OnPurchaseProductHandler OnPurchaseProduct;

        public override void Start() {
            Debug.Log("Will make init request");
            // OnRequestComplete releases the init request before the fetch, so the queued
            // inventory query starts at once rather than waiting behind it; canMakePurchase is set
            // first so the check in FetchProducts passes.
            MakeRequest(new Init(config.GOOGLE_STOREKEY, (bool isBillingSupported) => {
                Debug.Log("Init completed. Is billing supported: " + isBillingSupported);
                canMakePurchase = isBillingSupported;
                OnRequestComplete();

                if (canMakePurchase) {
                    Debug.Log("Will fetch products");
                    FetchProducts(null);
                }
            }));
        }

        public override void Destroy() {
            GoogleIAB.unbindService();
        }

        /// <summary>
        /// callback may be null; it gets true only when a query succeeds and fills products, and
        /// false when billing is unsupported, products were already fetched, or the query fails.
        /// </summary>
        public override void FetchProducts(Action<bool> callback) {
            if (!canMakePurchase) {
                Debug.Log("User cannot make purchase");
                if (callback != null) callback(false);
                return;
            }

            if (didFetchProducts) {
                Debug.Log("Already fetched products. Calling callback");
                if (callback != null) callback(false);
                return;
            }

            // Keeps only SKUs whose productId the config knows and merges each with its config
            // entry: id and price text come from the store, while type, reward, default price and
            // consumable flag come from the config. For example, SKUs a, b and c with no config
            // entry for c give two products.
            Action<GoogleSkuInfo[]> SuccessCallBack = products => {
                Debug.Log("Query succesfull.");
                foreach(var item in products) {
                    Debug.Log(item);
                }
                this.products = products
                    .Where(sku => config.GetProductWithID(sku.productId).HasValue)
                    .Select(sku => new Product(sku, config.GetProductWithID(sku.productId).Value))
                    .ToArray();

                // Orders by priceText parsed as a float, cheapest first, through
                // Product.CompareTo; a price text that doesn't parse counts as 0.
                Array.Sort(this.products);

                OnRequestComplete();

                if (callback != null) callback(true);
            };

            // The query calls this before SuccessCallBack, with purchases found in the Purchased
            // state; each is finished using the product from config rather than a SKU-merged one,
            // so its priceText is the config default.
            Action<GooglePurchase[]> RestoreCallback = purchases => {
                foreach (var purchase in purchases) {
                    Debug.Log("Restored product: " + purchase.productId);
                    if (!config.GetProductWithID(purchase.productId).HasValue) return;

                    Product restoredProduct = config.GetProductWithID(purchase.productId).Value;
                    FinishTransaction(restoredProduct, purchase, (success, isConsumable) => {
                        if (success && isConsumable) {
                            Debug.Log("Restored product is consumable. Consume & track purchase");
                            TrackPurchase(restoredProduct, purchase);
                        }

                        // OnPurchaseProduct fires for each restored purchase whose finishing
                        // succeeded.
                        if (success) {
                            Debug.Log("Product restored successfully");
                            if (OnPurchaseProduct != null) {
                                OnPurchaseProduct(restoredProduct);
                            }
                        }
                    });
                }
            };

            // ClearQueue drops every pending request, not only this query, and OnRequestComplete
            // then destroys the query; with the queue empty, nothing else runs until a new request
            // is made.
            Action FailureCallback = () => {
                Debug.Log("Fetch product failed");
                ClearQueue();
                OnRequestComplete();
                if (callback != null) callback(false);
            };

            // Attach callback to existing request if request is a QueryInventory request
            if (_currentRequest is QueryInventory) {
                // Assigning replaces the callbacks set by whoever started the running query, so
                // only the latest caller's callbacks run, and no second query is queued.
                Debug.Log("Already fetching inventory. Attaching new callback");
                QueryInventory request = (QueryInventory)_currentRequest;
                request.completionCallback = SuccessCallBack;
                request.restoreCallback = RestoreCallback;
                request.failureCallback = FailureCallback;
            }
            // Else create & enque the new one
            else {
                Debug.Log("Making new fetch product request");
                MakeRequest(new QueryInventory(config.GetProductIDs(), SuccessCallBack, RestoreCallback, FailureCallback));
            }
        }

        /// <summary>
        /// Does nothing and never calls callback; owned purchases come back through the inventory
        /// query instead.
        /// </summary>
        public override void RestorePurchases(Action<bool, Product[]> callback) {
            Debug.LogWarning("[AndroidStoreAdapter] Warning: Restore purchases not available/necessary on Android. Ignoring.");
        }

        /// <summary>
        /// Checks run in order: billing support, fetched products, then a product of the requested
        /// type, and each failure reports its own StoreError. failureCallback may be null, but
        /// confirmCallback is called without a null check and must be set.
        /// </summary>
        public override void PurchaseProductWithType(int productType, Func<Product, bool> confirmCallback, Action<StoreError> failureCallback) {
            if (!canMakePurchase) {
                Debug.Log("User cannot make purchase");
                if (failureCallback != null) failureCallback(StoreError.STORE_ERROR);
                return;
            }

            if (!didFetchProducts) {
                Debug.Log("Cannot make purchase before fetching");
                if (failureCallback != null) failureCallback(StoreError.PRODUCTS_NOT_FETCHED);
                return;
            }

            var product = GetProductWithType(productType);

            bool didFoundProduct = product.HasValue;
            if (!didFoundProduct) {
                Debug.Log("Product is not in list");
                if (failureCallback != null) failureCallback(StoreError.PRODUCT_NOT_AVAILABLE);
                return;
            }

            var productValue = product.Value;

            Purchase request = new Purchase(
                productValue,
                purchase => {
                    Debug.Log("Purchase success");

                    Debug.Log("Finishing transaction");
                    // The Purchase stays the current request until this callback's
                    // OnRequestComplete, so later requests also wait for the consume result, and
                    // confirmation comes only after the transaction is finished.
                    FinishTransaction(productValue, purchase, (success, isConsumable) => {
                        if (success) {
                            Debug.Log("Transaction success");
                            confirmCallback(productValue);

                            TrackPurchase(productValue, purchase);
                        }
                        else {
                            Debug.Log("Transaction fail");
                            if (failureCallback != null) failureCallback(StoreError.STORE_ERROR);
                        }

                        OnRequestComplete();
                    });
                },
                error => {

                    // A consumable that the store reports as already owned is consumed and then
                    // confirmed instead of failing. FinishTransaction doesn't read its transaction
                    // argument, so null is passed, and no tracking happens on this path.
                    if (error == StoreError.ALREADY_OWNED && productValue.isConsumable) {
                        Debug.Log("Consumable product is already owned. Trying to consume it");
                        FinishTransaction(productValue, null, (success, _) => {
                            if (success) {
                                Debug.Log("Transaction success");
                                confirmCallback(productValue);
                            }
                            else {
                                Debug.Log("Transaction fail");
                                if (failureCallback != null) failureCallback(StoreError.STORE_ERROR);
                            }
                            OnRequestComplete();
                        });
                        // Skips the generic failure report below; the consume callback advances
                        // the queue.
                        return;
                    }

                    Debug.Log("Purchase failure");
                    if (failureCallback != null) failureCallback(error);
                    OnRequestComplete();
                });

            Debug.Log("Making the purchase: " + productType);
            MakeRequest(request);
        }

        /// <summary>
        /// A consumable is consumed by product id, and the store's consume result is passed as the
        /// first argument; a non-consumable makes no store call and reports success at once. The
        /// Consume runs directly, outside the queue, so it never becomes _currentRequest.
        /// </summary>
        void FinishTransaction(Product product, GooglePurchase transaction, Action<bool, bool> callback) {
            if (product.isConsumable) {
                // Consumable product
                Consume consume_pack = new Consume(product.id, success => {
                    Debug.Log("Consume is finished");
                    if (callback != null) callback(success, false);
                });
                consume_pack.Execute();
            }
            else {
                Debug.Log("Item is non-consumable");
                if (callback != null) callback(true, true);
            }
        }

        protected virtual void TrackPurchase(Product product, GooglePurchase transaction) {
        }
    }

    /// <summary>
    /// Wraps one consume call: Execute subscribes to the static consume events before calling
    /// consumeProduct, and the first success or failure event delivers the result and then
    /// unsubscribes both handlers.
    /// </summary>
    class Consume : IStoreRequest {
        private Action<bool> callback;

        private string productID;

        public Consume(string productID, Action<bool> consumeCallback) {
            this.productID = productID;
            this.callback = consumeCallback;
        }

        public void Execute() {
            GoogleIABManager.consumePurchaseSucceededEvent += onConsume;
            GoogleIABManager.consumePurchaseFailedEvent += onConsumeFailed;

            GoogleIAB.consumeProduct(productID);
        }

        public void Destroy() {
            GoogleIABManager.consumePurchaseSucceededEvent -= onConsume;
            GoogleIABManager.consumePurchaseFailedEvent -= onConsumeFailed;
        }

        void onConsume(GooglePurchase purchase) {
            callback(true);
            Destroy();
        }

        void onConsumeFailed(string error) {
            Debug.Log("Consume Request: Failed with error: " + error);
            callback(false);
            Destroy();
        }
    }

    /// <summary>
    /// Wraps one purchase call. Unlike Consume, it doesn't unsubscribe itself; its handlers stay
    /// attached until OnRequestComplete calls Destroy.
    /// </summary>
    class Purchase : IStoreRequest {
        private Action<GooglePurchase> _successCallback;
        private Action<StoreError> _failureCallback;
        private Product _product;

        public Purchase(Product product, Action<GooglePurchase> successCallback, Action<StoreError> failureCallback) {
            _successCallback = successCallback;
            _failureCallback = failureCallback;
            this._product = product;
        }

        public void Execute() {
            GoogleIABManager.purchaseSucceededEvent += onSuccess;
            GoogleIABManager.purchaseFailedEvent += onFail;

            GoogleIAB.purchaseProduct(_product.id);
        }

        public void Destroy() {
            GoogleIABManager.purchaseSucceededEvent -= onSuccess;
            GoogleIABManager.purchaseFailedEvent -= onFail;
        }

        void onSuccess(GooglePurchase purchase) {
            Debug.Log("Purchase Request: Success: " + _product.id);

            if(_successCallback != null) {
                _successCallback(purchase);
            }
        }

        /// <summary>
        /// With no failure callback, a failure is only logged; any response besides the two marked
        /// codes becomes STORE_ERROR.
        /// </summary>
        void onFail(string error, int response) {
            Debug.Log("Purchase Request: Failed: " + error + ", Response: " + response);
            
            if(_failureCallback != null) {
                if (response == -1005) { // Cancelled
                    _failureCallback(StoreError.PURCHASE_CANCELLED);
                }
                else if (response == 7) {    // ALREADY_OWNED
                    _failureCallback(StoreError.ALREADY_OWNED);
                }
                else {
                    _failureCallback(StoreError.STORE_ERROR);
                }
            }
        }
    }

    /// <summary>
    /// The callback fields are public so FetchProducts can swap them on a running query. Destroy,
    /// reached through OnRequestComplete, unsubscribes from the inventory events.
    /// </summary>
    class QueryInventory : IStoreRequest {
        public Action failureCallback;
        public Action<GoogleSkuInfo[]> completionCallback;
        public Action<GooglePurchase[]> restoreCallback;

        private string[] _productIDs;

        public QueryInventory(string[] productIDs, Action<GoogleSkuInfo[]> completionCallback, Action<GooglePurchase[]> restoreCallback, Action failureCallback) {
            this.completionCallback = completionCallback;
            this.restoreCallback = restoreCallback;
            this.failureCallback = failureCallback;

            this._productIDs = productIDs;
        }

        public void Execute() {
            GoogleIABManager.queryInventorySucceededEvent += OnQuerySuccess;
            GoogleIABManager.queryInventoryFailedEvent += OnQueryFail;

            GoogleIAB.queryInventory(_productIDs);
        }

        public void Destroy() {
            GoogleIABManager.queryInventorySucceededEvent -= OnQuerySuccess;
            GoogleIABManager.queryInventoryFailedEvent -= OnQueryFail;
        }

        // Private Other Methods
        private void OnQuerySuccess(System.Collections.Generic.List<GooglePurchase> purchases, System.Collections.Generic.List<GoogleSkuInfo> skus) {
            // Collects purchases in the Purchased state whose productId matches a returned SKU,
            // adding a purchase once per matching SKU. For example, purchases of x and y with SKUs
            // only for x restore just x.
            System.Collections.Generic.List<GooglePurchase> restoredPurchases = new System.Collections.Generic.List<GooglePurchase>();

            // Check purchased to see which items were purchased but not consumed
            foreach (GooglePurchase purchase in purchases) {
                if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) {
                    foreach (var sku in skus) {
                        if (purchase.productId == sku.productId) {
                            restoredPurchases.Add(purchase);
                        }
                    }
                }
            }

            // Call callbacks
            if (restoredPurchases.Count > 0 && restoreCallback != null) {
                restoreCallback(restoredPurchases.ToArray());
            }

            // Completion runs after any restore and receives every SKU the store returned,
            // unfiltered; the adapter does the filtering.
            if (completionCallback != null) {
                completionCallback(skus.ToArray());
            }
        }

        private void OnQueryFail(string error) {
            Debug.Log("Query Inventory Request : Store query failed with error: " + error);

            if(failureCallback != null) {
                failureCallback();
            }
        }
    }
}
