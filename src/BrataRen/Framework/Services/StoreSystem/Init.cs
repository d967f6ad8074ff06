using System;
using Prime31;

namespace BrataRen.Framework.Services.StoreSystem
{
    /// <summary>
    /// Binds the Google billing service with the app's store key and reports whether billing is
    /// supported. The store completes the request from the callback, which calls Destroy.
    /// </summary>
    class Init : IStoreRequest
    {
        private readonly string _googleStoreKey;
        private readonly Action<bool> _isBillingSupportedCallback;

        public Init(string googleStoreKey, Action<bool> isBillingSupportedCallback)
        {
            _googleStoreKey = googleStoreKey;
            _isBillingSupportedCallback = isBillingSupportedCallback;
        }

        public void Execute()
        {
            GoogleIABManager.billingSupportedEvent += OnBillingSupported;
            GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupported;

            GoogleIAB.init(_googleStoreKey);
        }

        public void Destroy()
        {
            GoogleIABManager.billingSupportedEvent -= OnBillingSupported;
            GoogleIABManager.billingNotSupportedEvent -= OnBillingNotSupported;
        }

        private void OnBillingSupported()
        {
            _isBillingSupportedCallback(true);
        }

        private void OnBillingNotSupported(string error)
        {
            UnityEngine.Debug.Log("Init Request: Billing not supported: " + error);
            _isBillingSupportedCallback(false);
        }
    }
}
