/*
 * Runs the remove-ads store popup, which fetches the product list when needed, shows the price and
 * buys the product through the store service behind a loading circle. Each outcome sends a store
 * funnel event tagged "remove_ads": close, buy_clicked, success, fail or cancel. On success the
 * popup removes itself, informs the store manager, hides the banner and presents a confirmation
 * CustomPopup. On a failure other than a player cancel, it presents an error CustomPopup instead.
 */
using UnityEngine;
using UnityEngine.UI;
using MenuSystem;
using BrataRen.Framework.Services.StoreSystem;
using System.Linq;

public class RemoveAdsMenu : Menu {
    public Button CloseButton, BuyButton;
    public Text CurrencyText;
    public RemoveAdsMenu() { }

    void Update() {
    }

    private void OnClose() {
        GameServices.GetEventManager().SendStoreFunnel("close", "remove_ads");
        _menuManager.Pop();
    }

    private void OnBuy() {
        GameServices.GetEventManager().SendStoreFunnel("buy_clicked", "remove_ads");
        GameServices.GetAudio().PlayEffect("UI_TAP", 1, 1, false);
        LoadingCircle.Show();
        GameServices.GetStore().PurchaseProductWithType(
            ProductType.REMOVE_ADS,
            (product) => {
                LoadingCircle.Hide();
                _menuManager.Pop();
                GameServices.GetStoreManager().OnBuyRemoveAds();
                GameServices.GetAdvertising().HideBanner();
                // The title and message are stored on the ui pool before PresentMenu opens the
                // CustomPopup.
                Pools.ui.ReplaceCustomPopup("Info", "You successfully bought Remove Ads");
                _menuManager.PresentMenu(MenuType.CustomPopup);
                GameServices.GetEventManager().SendIAP(0);
                GameServices.GetEventManager().SendStoreFunnel("success", "remove_ads");
                return true;
            },
            (error) => {
                LoadingCircle.Hide();
                // A player cancel only sends the "cancel" funnel event, with no popup; any other
                // error shows the error popup and sends "fail".
                if (error != BrataRen.Framework.Services.StoreSystem.StoreError.PURCHASE_CANCELLED) {
                    Pools.ui.ReplaceCustomPopup("Error", "There was a problem while purchasing the item. Please try again");
                    _menuManager.PresentMenu(MenuType.CustomPopup);
                    GameServices.GetEventManager().SendStoreFunnel("fail", "remove_ads");
                } else {
                    GameServices.GetEventManager().SendStoreFunnel("cancel", "remove_ads");
                }
            });
    }

    internal override void OnMenuWillAppear() {
        base.OnMenuWillAppear();

        // The price is filled in early only if products are already fetched; otherwise
        // OnMenuDidAppear fetches them.
        if (GameServices.GetStore().didFetchProducts) {
            UpdatePrice();
        }
    }

    internal override void OnMenuDidAppear() {
        base.OnMenuDidAppear();

        IStore store = GameServices.GetStore();
        // A fetch is also started when one is already in progress.
        if (!store.didFetchProducts || store.isFetchingProducts) {
            LoadingCircle.Show();
            store.FetchProducts((success) => {
                LoadingCircle.Hide();
                if (!success) {
                    // On failure the buy button is hidden and CurrencyText shows the error
                    // message; a later successful fetch shows the button again.
                    BuyButton.gameObject.SetActive(false);
                    CurrencyText.text = "There was a problem while fetching the item. Please try again";
                    GameServices.GetEventManager().SendStoreFunnel("fail", "remove_ads");
                } else {
                    BuyButton.gameObject.SetActive(true);
                    UpdatePrice();
                }
            });
        }
    }

    internal override void Present(System.Action onComplete) {
        onComplete();
    }

    void UpdatePrice() {
        Product[] products = GameServices.GetStore().products;
        // First throws InvalidOperationException if the list has no REMOVE_ADS product.
        Product product = products.First(p => p.type == ProductType.REMOVE_ADS);
        // For example, priceText "0.99" and currencyText "USD" give "0.99 USD?".
        CurrencyText.text = product.priceText + " " + product.currencyText + "?";
    }   

    internal override void OnMenuWillDisappear() {
        base.OnMenuWillDisappear();
    }

    void Start() {
        // OnDestroy removes these same listeners.
        CloseButton.onClick.AddListener(OnClose);
        BuyButton.onClick.AddListener(OnBuy);
    }

    void OnDestroy() {
        CloseButton.onClick.RemoveListener(OnClose);
        BuyButton.onClick.RemoveListener(OnBuy);
    }
}
