/*
 * Base class for store providers: it holds the fetched product list and runs store requests
 * strictly one at a time. MakeRequest queues a request and starts it only when none is current. A
 * subclass must call OnRequestComplete when a request's result arrives; that destroys the request
 * and starts the next one. The fetching and purchasing flags come from the type of the current
 * request.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.StoreSystem {

    public abstract class IStore : IProvider, IService {

        protected Queue<IStoreRequest> _requestQueue = new Queue<IStoreRequest>();

        protected IStoreRequest _currentRequest;

        public abstract event OnPurchaseProductHandler OnPurchaseProduct;

        // Service facing methods

        public IStore(Config config) {
            this.config = config;
        }

        public virtual Product[] products { get; protected set; }

        public virtual bool canMakePurchase { get; protected set; }

        /// <summary>
        /// Products count as fetched as soon as the list is non-null, even when it is empty.
        /// </summary>
        public bool didFetchProducts {
            get {
                return products != null;
            }
        }

        public bool isFetchingProducts {
            get {
                return _currentRequest is QueryInventory;
            }
        }

        public bool isPurchasingProduct {
            get {
                return _currentRequest is Purchase;
            }
        }

        public bool isRestoringPurchases {
            get {
                return false;
            }
        }

        public virtual void Awake() { }

        public virtual void Start() { }

        public virtual void Destroy() { }

        public abstract void FetchProducts(Action<bool> callback);
        
        public abstract void RestorePurchases(Action<bool, Product[]> callback);

        public abstract void PurchaseProductWithType(int productType, Func<Product, bool> confirmCallback, Action<StoreError> failureCallback);

        /// <summary>
        /// Returns the first fetched product whose type matches, or null before fetching or when
        /// nothing matches; for example, products of types 1, 2, 2 searched for 2 give the first
        /// type-2 product.
        /// </summary>
        public Product? GetProductWithType(int type) {
            if (!didFetchProducts) return null;

            var foundProducts = from st in products
                                where st.type == type
                                select st;

            if (foundProducts.Count() == 0) return null;

            return foundProducts.First();
        }

        // Custom methods

        protected Config config {
            get; private set;
        }

        protected void MakeRequest(IStoreRequest request) {
            _requestQueue.Enqueue(request);

            if (_currentRequest == null) {
                ExecutePendingRequest();
            }
        }

        protected void ExecutePendingRequest() {
            if (_requestQueue.Count == 0) return;

            _currentRequest = _requestQueue.Dequeue();
            _currentRequest.Execute();
        }

        /// <summary>
        /// Requires a current request; with none, the Destroy call throws NullReferenceException.
        /// </summary>
        protected void OnRequestComplete() {
            _currentRequest.Destroy();
            _currentRequest = null;

            ExecutePendingRequest();
        }

        protected void ClearQueue() {
            _requestQueue.Clear();
        }
    }
}
