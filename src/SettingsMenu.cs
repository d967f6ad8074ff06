/*
 * Backs a settings screen whose buttons are wired to handlers in Start and act through the
 * GameServices accessors. Handlers push other menus, open external links, or change the sound and
 * notification settings. Both settings read as on when no value is stored, and UpdateUI redraws
 * their button icons from the stored values after each toggle and whenever the menu is about to
 * appear. Restoring purchases is asynchronous: a loading circle covers the wait, and the store
 * callback picks one of three popups and analytics outcomes.
 */
using System.Linq;
using UnityEngine;
using System;
using MenuSystem;
using BrataRen.Framework.Services.StoreSystem;
using UnityEngine.UI;
using BrataRen.Framework.Core;
using System.Collections.Generic;

public class SettingsMenu : Menu {

    /// <summary>
    /// On and off sprites UpdateUI chooses between for the sound button icon, from the stored SFX
    /// flag.
    /// </summary>
    public ToggleSprites SoundSprites;

    /// <summary>
    /// On and off sprites for the notification button icon, chosen from the stored notifications
    /// flag.
    /// </summary>
    public ToggleSprites NotificationSprites;

    //Public Variables - Set in Inspector Panel
    public Button CloseButton;
    public Button RestorePurchaseButton;
    public Button RateUsButton;
    public Button SoundButton;
    public Button NotificationButton;
    public Button ContactUsButton;
    public Button AboutUsButton;
    public Button PrivacySettingsButton;


    /// <summary>
    /// Calls onComplete at once, so the menu appears with no presentation step of its own.
    /// </summary>
    internal override void Present(Action onComplete)
    {
        onComplete();
    }

    //Tap Event Listeners
    //Called when close button is pressed
    private void OnClose()
    {
        // The analytics event is sent before Pop removes this menu from the menu stack.
        GameServices.GetEventManager().SendUI("home");
        _menuManager.Pop();
    }

    //called when restore purchase button is pressed
    private void OnRestorePurchase()
    {
        GameServices.GetAudio().PlayEffect("UI_TAP", 1, 1, false);
        GameServices.GetEventManager().SendUI("restorePurchase");
        // Shown before the store request and hidden first thing in its callback, so it stays up on
        // every outcome branch.
        LoadingCircle.Show();
        GameServices.GetStore().RestorePurchases((success, restoredItems) =>
        {
            LoadingCircle.Hide();

            if(success)
            {
                // A successful call that returns null or an empty array counts as a failed restore
                // for analytics and the popup.
                if(restoredItems == null || restoredItems.Length == 0)
                {
                    Pools.ui.ReplaceCustomPopup("Error", "There is nothing to restore");
                    _menuManager.PresentMenu(MenuType.CustomPopup);
                    GameServices.GetEventManager().SendRestorePurchase("fail", "settings");
                }
                else
                {
                    
                    //inappをrestoreした場合は1回だけ
                    if(restoredItems.Where((p) => p.type == ProductType.inapp).Count() > 0)
                    {
                        // Runs at most once per restore, however many inapp items came back, and
                        // only if at least one did.
                        GameServices.GetStoreManager().OnBuyRemoveAds();
                    }
                    //remove ads bannerを非表示にする
                    GameServices.GetAdvertising().HideBanner();
                    RestorePurchaseButton.gameObject.SetActive(false);
                    Pools.ui.ReplaceCustomPopup("Info", "Successfully restored Remove Ads.");
                    _menuManager.PresentMenu(MenuType.CustomPopup);
                    GameServices.GetEventManager().SendRestorePurchase("success", "settings");
                }
            }
            else
            {
                // The store reported failure, so the message points at the connection rather than
                // at missing purchases.
                Pools.ui.ReplaceCustomPopup("Info", "There was a problem while connecting to the store. Please try again.");
                _menuManager.PresentMenu(MenuType.CustomPopup);
                GameServices.GetEventManager().SendRestorePurchase("fail", "settings");
            }
        });
    }
    void OnSound()
    {
        ToggleSound(SettingsType.SFX);
        UpdateUI();
    }
    void OnNotification()
    {
        GameServices.GetAudio().PlayEffect("UI_TAP", 1, 1, false);
        ToggleNotification(SettingsType.NOTIFICATIONS_ENABLED);
        UpdateUI();
    }
    void OnAboutUs()
    {
        GameServices.GetAudio().PlayEffect("UI_TAP", 1, 1, false);
        GameServices.GetEventManager().SendUI("aboutus");
        _menuManager.PresentMenu(MenuType.Credits);
    }
    void OnContactUs()
    {
        GameServices.GetAudio().PlayEffect("UI_TAP", 1, 1, false);
        GameServices.GetEventManager().SendUI("contact");
        // The subject and literal body text are written already percent-encoded, and newlines go
        // through EscapeURL, so the mailto link arrives with line breaks intact.
        string subject = "Six!%20Support";
        string body = "User%20ID:%20" + GameServices.GetUserService().GetUserID() + WWW.EscapeURL("\n") + "Version:%20" + AppSettings.version + "(" + AppSettings.buildNumber + ")" + WWW.EscapeURL("\n\n")  + "Type%20your%20message%20here:" + WWW.EscapeURL("\n\n");
        Application.OpenURL("mailto:support@puzzlestudio.example" + "?subject=" + subject + "&body=" + body);
    }
    void OnRateUs()
    {
        GameServices.GetAudio().PlayEffect("UI_TAP", 1, 1, false);
        GameServices.GetEventManager().SendUI("rating");

        // Only Android and iPhone open a store page; on any other platform the tap only sends the
        // analytics event.
        switch(Application.platform)
        {
            case RuntimePlatform.Android:
                Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID&hl=en");
                break;
            case RuntimePlatform.IPhonePlayer:
                Application.OpenURL("https://itunes.apple.com/us/app/six!/idYOUR_IOS_APP_ID?mt=8");
                break;
        }
    }

    /// <summary>
    /// Reads the flag with true as its default and writes the inverse. For example, with nothing
    /// stored it reads true, stores false, and sends sound_off.
    /// </summary>
    void ToggleSound(SettingsType type)
    {
        var boolValue = GameServices.GetDB().GetBool(type, true);
        GameServices.GetDB().SetBool(type, !boolValue, true);
        if(boolValue)
        {
            GameServices.GetEventManager().SendUI("sound_off");
        }
        else
        {
            GameServices.GetEventManager().SendUI("sound_on");
            // The tap sound plays only after sound was turned on, so the effect is heard when
            // enabling and skipped when disabling.
            GameServices.GetAudio().PlayEffect("UI_TAP", 1, 1, false);
        }
    }

    /// <summary>
    /// Unlike ToggleSound, this writes no setting here; the inverted value goes to the notification
    /// service, and UpdateUI then reads the NOTIFICATIONS_ENABLED key.
    /// </summary>
    void ToggleNotification(SettingsType type)
    {
        var boolValue = GameServices.GetDB().GetBool(type, true);
        GameServices.GetNotifications().ToggleNotifications(!boolValue);
        if(boolValue)
        {
            GameServices.GetEventManager().SendUI("notification_off");
        }
        else
        {
            GameServices.GetEventManager().SendUI("notification_on");
        }
    }

    private void UpdateUI()
    {
        //Audio
        var soundButtonImg = SoundButton.transform.GetChild(0).GetChild(0).GetComponent<Image>();
        soundButtonImg.sprite = GameServices.GetDB().GetBool(SettingsType.SFX, true) ? SoundSprites.onSprite : SoundSprites.offSprite;
        
        //Notifications
        var notifButtonImg = NotificationButton.transform.GetChild(0).GetChild(0).GetComponent<Image>();
        notifButtonImg.sprite = GameServices.GetDB().GetBool(SettingsType.NOTIFICATIONS_ENABLED, true) ? NotificationSprites.onSprite : NotificationSprites.offSprite;
    }

    internal override void OnMenuWillAppear()
    {
        // The base call runs before the icons are refreshed from the stored settings.
        base.OnMenuWillAppear();
        UpdateUI();
        if(!Configuration.DefaultConfiguration.isAdOn || GameServices.GetStoreManager().hasRemoveAds)
        {
            RestorePurchaseButton.gameObject.SetActive(false);
        }
        RestorePurchaseButton.gameObject.SetActive(false);
    }

    internal override void OnMenuDidAppear()
    {
        base.OnMenuDidAppear();
    }

    private void OnPrivacySettings()
    {
        // The event type goes in a single-entry dictionary under the UI event name before the
        // privacy settings screen opens.
        var eventDictionary = new Dictionary<string, string> { { "type", GameConfig.ANALYTICS__PRIVACY_SETTINGS } };
        GameServices.GetAnalytics().TrackEvent(GameConfig.ANALYTICS__UI, eventDictionary);
        GameServices.GetGdprClientService().ShowPrivacyPolicySettings();
    }

    //Subscribe to button press event in code
    void Start()
    {
        // Listeners are attached in code rather than the inspector, so the handlers can stay
        // private.
        CloseButton.onClick.AddListener(OnClose);
        RestorePurchaseButton.onClick.AddListener(OnRestorePurchase);
        SoundButton.onClick.AddListener(OnSound);
        NotificationButton.onClick.AddListener(OnNotification);
        AboutUsButton.onClick.AddListener(OnAboutUs);
        ContactUsButton.onClick.AddListener(OnContactUs);
        RateUsButton.onClick.AddListener(OnRateUs);
        PrivacySettingsButton.onClick.AddListener(OnPrivacySettings);
    }

    private void OnDestroy()
    {
        // Removes click listeners registered in Start as this menu is destroyed.
        CloseButton.onClick.RemoveListener(OnClose);
        RestorePurchaseButton.onClick.RemoveListener(OnRestorePurchase);
        SoundButton.onClick.RemoveListener(OnSound);
        NotificationButton.onClick.RemoveListener(OnNotification);
        AboutUsButton.onClick.RemoveListener(OnAboutUs);
        ContactUsButton.onClick.RemoveListener(OnContactUs);
        PrivacySettingsButton.onClick.RemoveListener(OnPrivacySettings);
    }
}
