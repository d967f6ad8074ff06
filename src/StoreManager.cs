/*
 * Tracks one-time purchases as flags kept in the game database and raises OnStoreUpdate whenever
 * one turns on. Store purchases arrive through HandleOnPurchaseProduct, which routes only
 * remove-ads.
 */
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.StoreSystem;
using System;
using UnityEngine;

public class StoreManager : IProvider {
    public event EventHandler OnStoreUpdate;

    const string COIN_DOUBLER_KEY = "has_coin_doubler";
    const string REMOVE_ADS_KEY = "has_remove_ads";
    const string STARTER_PACK_KEY = "has_starter_pack";

    public bool hasCoinDoubler { get; private set; }
    public bool hasRemoveAds { get; private set; }
    public bool hasStarterPack { get; private set; }

    /// <summary>
    /// The early return makes repeat calls do nothing, so the flag is written and the event raised
    /// only once.
    /// </summary>
    public void OnBuyCoinDoubler() {
        if(hasCoinDoubler) return;

        hasCoinDoubler = true;
        GameServices.GetDB().SetBool(COIN_DOUBLER_KEY, true);
        if(OnStoreUpdate != null) {
            OnStoreUpdate(this, EventArgs.Empty);
        }
    }

    public void OnBuyRemoveAds() {
        if(hasRemoveAds) return;

        hasRemoveAds = true;
        GameServices.GetDB().SetBool(REMOVE_ADS_KEY, true);
        // Buying remove-ads also turns off the ads setting.
        GameServices.GetDB().SetBool(SettingsType.ADS_ENABLED, false);

        if(OnStoreUpdate != null) {
            OnStoreUpdate(this, EventArgs.Empty);
        }
    }

    void HandleOnPurchaseProduct(Product product) {

        switch(product.type) {
            case BoughtProductType.removeAds: {
                    Debug.Log("On purchase remove ads");
                    OnBuyRemoveAds();
                    break;
                }
        }
    }

    #region IProvider
    public void Awake() {

    }

    public void Start() {
        // Restores the remove-ads flag from storage before listening for purchases.
        hasRemoveAds = GameServices.GetDB().GetBool(REMOVE_ADS_KEY);
        GameServices.GetStore().OnPurchaseProduct += HandleOnPurchaseProduct;
    }

    public void Destroy() {
        GameServices.GetStore().OnPurchaseProduct -= HandleOnPurchaseProduct;
    }
    #endregion
}
