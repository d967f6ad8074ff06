/*
 * Main menu screen: it wires its buttons and data listeners in Start and removes the same ones in
 * OnDestroy. It mirrors the ui pool's high score and star values into text through group
 * OnEntityAdded callbacks. Picking a mode writes the endless type, high score and score for that
 * mode into the ui pool from saved keys and stores it as the last mode. OnMenuWillAppear reads
 * that mode back to restore the screen. Play hands the chosen type to Main.StartEndlessGame. A
 * rewarded video adds stars and publishes an event whose handler plays a timed star animation.
 * Removing ads hides the ad container and the banner.
 */
using System.Collections.Generic;
using MenuSystem;
using UnityEngine;
using UnityEngine.UI;
using BrataRen.Framework.Bridge;

public class MainMenu : Menu
{
  public Button PlayButton;
  public Button LeaderBoardButton;
  public Button SettingsButton;
  public Button RewardedVideoButton;
  public Button ChallengeButton;
  public Image NewChallengeImage;
  public Button SkinShopButton;
  public Image NewSkinsImage;
  public Button RemoveAdsButton;
  public Text HighScoreText;
  public Text StarText;
  public LoadingCircle LoadingCircle;
  public GameObject StarContainer;
  public GameObject FloatingTextController;
  public GameObject RemoveAdsContainer;
  public GridLayoutGroup ButtonGridLayout;
  public Image Logo;
  public Image HardIcon;
  public Image ClassicIcon;
  public Image SpeedIcon;
  public GameObject ModeContainer;
  public ModeSelectionIndicator ModeSelectionIndicator;
  /// <summary>
  /// The lambda is kept in a field so OnDestroy can unsubscribe the very same delegate from the
  /// indicator.
  /// </summary>
  private System.Action<int> onModeChanged;

  void OnHighScoreChanged(Entitas.Group group, Entitas.Entity entity, int index, Entitas.IComponent component)
  {
    // Subscribed in Start to the ui HighScore group; it shows the value of the entity passed in.
    HighScoreText.text = entity.highScore.value.ToString();
  }

  void OnStarChanged(Entitas.Group group, Entitas.Entity entity, int index, Entitas.IComponent component)
  {
    // The skin badge is recounted because which skins count as affordable depends on the star
    // total.
    StarText.GetComponent<AnimatedText>().SetInt(entity.star.value);
    ShowAvailableSkinsNumber();
  }

  /// <summary>
  /// Each known type replaces the endless info and loads that mode's high score and temp score from
  /// its own saved keys. Only that mode's icon is shown. The other icons shrink to half size, and
  /// the chosen one tweens to full scale over 0.5 s with an elastic ease. An unknown type only
  /// updates the saved last mode.
  /// </summary>
  void OnModeChange(EndlessType type, bool withAnalytics = true)
  {
    if(type.Equals(EndlessType.NORMAL) ) {
      Pools.ui.ReplaceEndlessInfo(EndlessType.NORMAL);
      Pools.ui.ReplaceHighScore(GameServices.GetDB().GetInt(GameConfig.HIGH_SCORE_KEY, 0));
      Pools.ui.ReplaceScore(GameServices.GetDB().GetInt(GameConfig.TEMP_SCORE_KEY, 0));
      ClassicIcon.gameObject.SetActive(true);
      HardIcon.gameObject.SetActive(false);
      SpeedIcon.gameObject.SetActive(false);
      HardIcon.gameObject.transform.localScale = Vector3.one * .5f;
      SpeedIcon.gameObject.transform.localScale = Vector3.one * .5f;
      LeanTween.scale(ClassicIcon.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
      // Compared before the SetInt at the end, so the saved value is still the previous mode, and
      // re-picking the same mode sends no analytics.
      if(withAnalytics && GameServices.GetDB().GetInt(GameConfig.LAST_ENDLESS_MODE_KEY, (int)EndlessType.NORMAL) != (int)type) {
        GameServices.GetEventManager().SendUI("classic");
      }
    }
    else if(type.Equals(EndlessType.HARD) ) {
      Pools.ui.ReplaceEndlessInfo(EndlessType.HARD);
      Pools.ui.ReplaceHighScore(GameServices.GetDB().GetInt(GameConfig.HARD_HIGH_SCORE_KEY, 0));
      Pools.ui.ReplaceScore(GameServices.GetDB().GetInt(GameConfig.HARD_TEMP_SCORE_KEY, 0));
      ClassicIcon.gameObject.SetActive(false);
      HardIcon.gameObject.SetActive(true);
      SpeedIcon.gameObject.SetActive(false);
      ClassicIcon.gameObject.transform.localScale = Vector3.one * .5f;
      LeanTween.scale(HardIcon.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
      SpeedIcon.gameObject.transform.localScale = Vector3.one * .5f;
      if(withAnalytics && GameServices.GetDB().GetInt(GameConfig.LAST_ENDLESS_MODE_KEY, (int)EndlessType.NORMAL) != (int)type) {
        GameServices.GetEventManager().SendUI("hard");
      }
    }
    else if(type.Equals(EndlessType.SPEED) ) {
      Pools.ui.ReplaceEndlessInfo(EndlessType.SPEED);
      Pools.ui.ReplaceHighScore(GameServices.GetDB().GetInt(GameConfig.SPEED_HIGH_SCORE_KEY, 0));
      Pools.ui.ReplaceScore(GameServices.GetDB().GetInt(GameConfig.SPEED_TEMP_SCORE_KEY, 0));
      ClassicIcon.gameObject.SetActive(false);
      HardIcon.gameObject.SetActive(false);
      SpeedIcon.gameObject.SetActive(true);
      ClassicIcon.gameObject.transform.localScale = Vector3.one * .5f;
      HardIcon.gameObject.transform.localScale = Vector3.one * .5f;
      LeanTween.scale(SpeedIcon.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
      if(withAnalytics && GameServices.GetDB().GetInt(GameConfig.LAST_ENDLESS_MODE_KEY, (int)EndlessType.NORMAL) != (int)type) {
        GameServices.GetEventManager().SendUI("speed");
      }
    }

    // Saved for every call, including the restore from OnMenuWillAppear with analytics off.
    GameServices.GetDB().SetInt(GameConfig.LAST_ENDLESS_MODE_KEY, (int)type, false);
  }

  void OnPlay()
  {
    // Disabled to stop a second tap starting a second game; OnMenuWillAppear turns it back on.
    PlayButton.interactable = false;
    GameServices.GetAudio().PlayEffect("PLAY");
    GameServices.GetEventManager().SendUI("play");
    Main.GetInstance().StartEndlessGame(Pools.ui.endlessInfo.type);
  }

  void OnLeaderboard()
  {
    GameServices.GetAudio().PlayEffect("UI_TAP");
    GameServices.GetEventManager().SendUI("leaderboard");

    // When not signed in, the tap only starts sign-in and no leaderboard is shown on that tap.
    if(GameServices.GetGameService().isAuthenticated) {
      GameServices.GetGameService().ShowLeaderboard();
    } else {
      GameServices.GetGameService().Authenticate();
    }
  }

  void OnSettings()
  {
    GameServices.GetAudio().PlayEffect("UI_TAP");
    GameServices.GetEventManager().SendUI("settings");
    _menuManager.PresentMenu(MenuType.Settings);
  }

  void OnChallenge()
  {
    GameServices.GetAudio().PlayEffect("UI_TAP");
    GameServices.GetEventManager().SendUI("challenge");
    _menuManager.PresentMenu(MenuType.Challenge);
    // Clearing the flag hides the new-challenge badge the next time the menu appears, until the
    // daily manager raises OnDailyChallengeActive again.
    GameServices.GetDB().SetBool(GameConfig.NEW_DAILY_CHALLENGE_KEY, false);
  }

  void OnSkin()
  {
    GameServices.GetAudio().PlayEffect("UI_TAP");
    GameServices.GetEventManager().SendUI("skin");
    _menuManager.PresentMenu(MenuType.SkinShop);
  }

  public void OnVideoReward()
  {
    GameServices.GetAudio().PlayEffect("REWARDED_BUTTON");

    RewardedVideoManager rewardManager = GameServices.GetRewardedVideoManager();

    // The button is hidden before the video plays so it cannot be tapped again. The reward
    // callback adds GameConfig.REWARDED_BONUS to the current star value and then publishes the
    // animation event.
    if(rewardManager.isVideoAvailable) {
      RewardedVideoButton.gameObject.SetActive(false);
      rewardManager.ShowVideo(() => {
        GameServices.GetEventManager().SendUI("rewarded");
        Pools.ui.starEntity.ReplaceStar(Pools.ui.star.value + GameConfig.REWARDED_BONUS);
        GameServices.GetEventManager().SendEconomy("earn", GameConfig.REWARDED_BONUS, "rewarded");
        // Handled by OnRewardedAnimation, which Start subscribed through the same event bridge.
        EventBridge<GameEvent>.PublishEvent(GameEvent.REWARDE_VIDEO_ANIMATION);
      });
    } else {
      Debug.Log("no video available");
    }
  }

  void OnRemoveAds()
  {
    GameServices.GetAudio().PlayEffect("UI_TAP");
    _menuManager.PresentMenu(MenuType.RemoveAds);
    GameServices.GetEventManager().SendStoreFunnel("itemClicked", "main");
    GameServices.GetEventManager().SendUI("remove_ads");
  }

  void OnRewardedAnimation(Dictionary<string, object> parameters)
  {
    GetComponent<Animator>().PlayInFixedTime("RewardedVideoStarMain");
    GameServices.GetAudio().PlayEffect("STAR_GAINED");
    // Starting at 2 runs three delayed steps for counts 2, 1 and 0 before going idle.
    RewardedAnimationLoop(2);
  }

  private void RewardedAnimationLoop(int count)
  {
    // Each step waits 32/60 s, about 0.53 s, so a start of 2 takes about 1.6 s. At count 0 it
    // returns to IdleMain and hides the rewarded button; otherwise it plays the sound and recurses
    // with one less.
    LeanTween.delayedCall(32f/60f, () =>
    {
      GameServices.GetAudio().PlayEffect("STAR_GAINED");
    }).setOnComplete(() =>
    {
      if (count == 0)
      {
        GetComponent<Animator>().PlayInFixedTime("IdleMain");
        RewardedVideoButton.gameObject.SetActive(false);
      }
      else
      {
        GameServices.GetAudio().PlayEffect("STAR_GAINED");
        RewardedAnimationLoop(count - 1);

      }
    });
  }

  public void UpdateRewardButton()
  {
    RewardedVideoManager rewardManager = GameServices.GetRewardedVideoManager();

    // With no video the button is hidden and the ad status is persisted instead.
    if(rewardManager.isVideoAvailable) {
      RewardedVideoButton.gameObject.SetActive(true);
      RewardedVideoButton.interactable = true;
    } else {
      RewardedVideoButton.gameObject.SetActive(false);
      AdExtensions.PersistAdStatus(GameServices.GetAdvertising());
    }
  }

  void ResetFloatingTextController()
  {
    // Clears every leftover Text under the floating text controller each time the menu has
    // appeared.
    var textComponents = FloatingTextController.GetComponentsInChildren<Text>();
    for (int i = 0; i < textComponents.Length; i++)
    {
      if (textComponents[i] != null && textComponents[i].gameObject != null)
      {
        Destroy(textComponents[i].gameObject);
      }
    }
  }

  private int GetNumberOfUnlockedAvailableSkins()
  {
    var skinCount = 0;
    // Counts saved entries whose value is false, whose price is within the current stars and which
    // are not filler. With 50 stars, a 40-star entry counts and a 60-star one does not. Every
    // saved key must exist in skinData.
    foreach (var item in GameServices.GetSkinManager().GetSavedSkinData().savedData)
    {
      if (!item.Value && GameServices.GetSkinManager().GetSkinGenerator().skinData[item.Key].price <= Pools.ui.star.value && !GameServices.GetSkinManager().GetSkinGenerator().skinData[item.Key].isFiller)
      {
        skinCount += 1;
      }
    }
    return skinCount;
  }

  private void ShowAvailableSkinsNumber()
  {
    var count = GetNumberOfUnlockedAvailableSkins();
    if (count > 0)
    {
      NewSkinsImage.gameObject.SetActive(true);
      NewSkinsImage.GetComponentInChildren<Text>().text = count.ToString();
    }
    else
    {
      NewSkinsImage.gameObject.SetActive(false);
    }
  }

  internal override void OnMenuWillAppear()
  {
    base.OnMenuWillAppear();
    AdExtensions.PersistAdStatus(GameServices.GetAdvertising());
    PlayButton.interactable = true;
    StarText.text = Pools.ui.star.value.ToString();
    HighScoreText.text = Pools.ui.highScore.value.ToString();

    // Defaults to true, so the badge shows on first run until OnChallenge clears the flag.
    if(GameServices.GetDB().GetBool(GameConfig.NEW_DAILY_CHALLENGE_KEY, true)) {
      NewChallengeImage.gameObject.SetActive(true);
    } else {
      NewChallengeImage.gameObject.SetActive(false);
    }

    ShowAvailableSkinsNumber();

    // Mode buttons appear only after the tutorial flag is set and when the config value
    // ModesEnabled is 1.
    if(GameServices.GetDB().GetBool(GameConfig.TUTORIAL_KEY, false) && GameServices.GetGameConfigService().GetInt("ModesEnabled") == 1)
    {
      ModeContainer.gameObject.SetActive(true);
    }
    else
    {
      ModeContainer.gameObject.SetActive(false);
    }

    // Restores the last mode without sending analytics, and syncs the indicator to the same saved
    // value.
    OnModeChange((EndlessType)GameServices.GetDB().GetInt(GameConfig.LAST_ENDLESS_MODE_KEY, (int)EndlessType.NORMAL), false);
    this.ModeSelectionIndicator.ChangeMode(GameServices.GetDB().GetInt(GameConfig.LAST_ENDLESS_MODE_KEY, (int)EndlessType.NORMAL), false);

    // The logo is shown only when modes are disabled, that is when ModesEnabled is 0.
    Logo.gameObject.SetActive(GameServices.GetGameConfigService().GetInt("ModesEnabled") == 0);
  }

  internal override void OnMenuDidAppear()
  {
    base.OnMenuDidAppear();
    ChallengeButton.gameObject.SetActive(GameServices.GetDB().GetBool(GameConfig.TUTORIAL_KEY, false));
    UpdateRewardButton();
    ResetFloatingTextController();
  }

  /// <summary>
  /// No transition: completion is reported at once.
  /// </summary>
  internal override void Present(System.Action onComplete)
  {
    onComplete();
  }

  internal override void OnMenuWillDisappear()
  {
    base.OnMenuWillDisappear();
    // cancelAll also stops a running RewardedAnimationLoop, and the star container is reset to
    // normal scale.
    LeanTween.cancelAll();
    StarContainer.transform.localScale = Vector3.one;
  }

  internal override void OnMenuDidDisappear()
  {
    base.OnMenuDidDisappear();
  }

  internal override bool HandleBackButton()
  {
    // Sends the Android activity to the background rather than closing it. Returning true marks
    // the back press as handled.
    AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
    currentActivity.Call<bool>("moveTaskToBack", true);
    return true;
  }

  void HandleOnDailyChallengeActive(DailyChallengeManager manager)
  {
    NewChallengeImage.gameObject.SetActive(true);
  }

  void Start()
  {
    PlayButton.onClick.AddListener(OnPlay);
    LeaderBoardButton.onClick.AddListener(OnLeaderboard);
    ChallengeButton.onClick.AddListener(OnChallenge);
    SkinShopButton.onClick.AddListener(OnSkin);
    RewardedVideoButton.onClick.AddListener(OnVideoReward);
    RemoveAdsButton.onClick.AddListener(OnRemoveAds);
    SettingsButton.onClick.AddListener(OnSettings);

    // Indicator values are cast straight to EndlessType, so they must match the enum's numbers.
    onModeChanged = (int i) =>
    {
      OnModeChange((EndlessType)i);
    };
    this.ModeSelectionIndicator.OnModeChanged += onModeChanged;

    // When the ads setting turns off, OnAdsSettingsChanged applies the remove-ads layout.
    GameServices.GetDB().AddListener(SettingsType.ADS_ENABLED, OnAdsSettingsChanged);

    Pools.ui.GetGroup(UiMatcher.HighScore).OnEntityAdded += OnHighScoreChanged;
    Pools.ui.GetGroup(UiMatcher.Star).OnEntityAdded += OnStarChanged;
    EventBridge<GameEvent>.AddListener(GameEvent.REWARDE_VIDEO_ANIMATION, OnRewardedAnimation);
    GameServices.GetDailyChallengeManager().OnDailyChallengeActive += HandleOnDailyChallengeActive;

    if(GameServices.GetDB().GetBool(GameConfig.NEW_DAILY_CHALLENGE_KEY, true)) {
      NewChallengeImage.gameObject.SetActive(true);
    }

    // Applies the remove-ads layout at start when the store already reports the purchase.
    if(GameServices.GetStoreManager().hasRemoveAds) {
      PurchaseRemoveAds();
    }
  }

  void OnDestroy()
  {
    PlayButton.onClick.RemoveListener(OnPlay);
    LeaderBoardButton.onClick.RemoveListener(OnLeaderboard);
    ChallengeButton.onClick.RemoveListener(OnChallenge);
    SkinShopButton.onClick.RemoveListener(OnSkin);
    RewardedVideoButton.onClick.RemoveListener(OnVideoReward);
    RemoveAdsButton.onClick.RemoveListener(OnRemoveAds);
    SettingsButton.onClick.RemoveListener(OnSettings);
    GameServices.GetDB().RemoveListener(SettingsType.ADS_ENABLED, OnAdsSettingsChanged);

    this.ModeSelectionIndicator.OnModeChanged -= onModeChanged;

    Pools.ui.GetGroup(UiMatcher.HighScore).OnEntityAdded -= OnHighScoreChanged;
    Pools.ui.GetGroup(UiMatcher.Star).OnEntityAdded -= OnStarChanged;
    EventBridge<GameEvent>.RemoveListener(GameEvent.REWARDE_VIDEO_ANIMATION, OnRewardedAnimation);
    GameServices.GetDailyChallengeManager().OnDailyChallengeActive -= HandleOnDailyChallengeActive;
  }

  void OnAdsSettingsChanged(object setting, object currentValue)
  {
    // The changed value passed in is ignored; the current setting is read again from the database,
    // with a default of true.
    if(!GameServices.GetDB().GetBool(SettingsType.ADS_ENABLED, true)) {
      PurchaseRemoveAds();
    }
  }

  void PurchaseRemoveAds()
  {
    RemoveAdsContainer.gameObject.SetActive(false);
    // With the remove-ads container hidden, the button grid spacing is set to 40 by 10.
    ButtonGridLayout.spacing = new Vector2(40f, 10f);
    GameServices.GetAdvertising().HideBanner();
  }
}
