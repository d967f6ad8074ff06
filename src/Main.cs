/*
 * Runs one game mode at a time on top of the menus and the Entitas ui pool. Awake seeds the ui
 * pool and sets the camera. Start builds the Score and Star systems, and Update ticks them every
 * frame and sends Escape to the menu manager. Starting an endless or challenge game creates a
 * fresh GameObject with the matching controller and keeps it in gameMode. Game over, restart and
 * return to menu all unlink and return pooled children through ReturnGameObjects, then
 * Destroy(gameMode), then present the next menu. Restart waits one frame in a coroutine before
 * starting again, and other scripts reach this object through the static instance.
 */
using UnityEngine;
using MenuSystem;
using UnityEngine.SocialPlatforms;
using BrataRen.Framework.Core.EventSystem;
using BrataRen.Framework.Bridge;
using System.Collections.Generic;

public class Main : MonoBehaviour
{
  public MenuManager menuManager;

  /// <summary>
  /// Root object of the running game, holding its controller and pooled children. Unity's
  /// overloaded == makes it compare equal to null both before the first start and after Destroy.
  /// </summary>
  private GameObject gameMode;
  private Entitas.Systems systems;
  /// <summary>
  /// Assigned in Awake, so GetInstance returns null to any caller that runs before this object has
  /// woken.
  /// </summary>
  private static Main instance;
  /// <summary>
  /// Only written by Awake and SetIsRewardLoad, and only read back through IsRewardGameLoad.
  /// </summary>
  private bool isRewardLoad;

  public static Main GetInstance()
  {
    return instance;
  }

  void Awake()
  {
    // Created here so that later reads of Pools.ui.endlessInfo, such as in RestartGame, always
    // find an entity; its type stays NONE until a mode is picked.
    Pools.ui.CreateEntity().AddEndlessInfo(EndlessType.NONE);
    instance = this;
    GameConfig.ChangeQualitySettings();
    // Start-up camera height; every game-over path resets it to GameConfig.INITIAL_CAMERA_POSY
    // instead.
    Camera.main.transform.position = new Vector3(0, 4.1f, -10);
    isRewardLoad = false;
  }

  void Update()
  {
    // Escape is the Android back key; it is ignored while the loading circle is shown.
    if(Input.GetKeyDown(KeyCode.Escape) && !LoadingCircle.isVisible) {
      menuManager.HandleBackButton();
    }

    // systems is built in Start, which Unity runs before the first Update.
    systems.Execute();
  }

  void Start()
  {
    GameServices.GetGameService().Authenticate();
    GameConfig.InitializeObjectPool(transform);

    systems = new Entitas.Systems()
    .Add(Pools.ui.CreateSystem<ScoreSystem>())
    .Add(Pools.ui.CreateSystem<StarSystem>());

    systems.Initialize();

    // Placeholder entities, so that the Replace calls made later have an existing entity to
    // update; challenge info starts at level 0, NORMAL, 0 stars.
    Pools.ui.CreateEntity().AddCustomPopup(string.Empty, string.Empty);
    Pools.ui.CreateEntity().AddChallengeInfo(0, ChallengeType.NORMAL, 0);

    GameServices.GetThemeManager().autoEnableDisableThemes();

    // The banner is shown now and again when the "gdpr-boot-complete" event arrives; OnDestroy
    // removes this listener.
    BrataRen.Framework.Core.EventSystem.EventDispatcher.AddEventListener("gdpr-boot-complete", continueInitAfterGDPRServiceBootComplete, true);
    GameServices.GetAdvertising().ShowBanner();
  }

  public void StartEndlessGame(EndlessType type)
  {
    gameMode = new GameObject("Endless Game " + type);
    // SPEED gets its own controller and in-game menu; every other type, NONE included, falls
    // through to EndlessGameController.
    if (type.Equals(EndlessType.SPEED))
    {
      gameMode.AddComponent<EndlessSpeedGameController>();
      menuManager.PresentMenu(MenuType.InGameSpeed);
    }
    else
    {
      gameMode.AddComponent<EndlessGameController>();
      menuManager.PresentMenu(MenuType.InGame);
    }
    
    AdExtensions.PersistAdStatus(GameServices.GetAdvertising());
  }

  public void StartChallengeGame(int index, ChallengeType type)
  {
    ChallengeData data;
    // index must be a valid position in the chosen challengeData list, whether it comes from the
    // daily challenge or from the generator.
    if (type.Equals(ChallengeType.DAILY))
    {
      data = GameServices.GetDailyChallengeManager().GetDailyChallenge().challengeData[index];
    }
    else
    {
      data = GameServices.GetChallengeManager().GetChallengeGenerator().challengeData[index];
    }

    // ChallengeGameOver, DestroyChallengeGame and RestartGame later read the challenge type from
    // this core-pool entity.
    Pools.core.CreateEntity().AddChallenge(data, type);

    gameMode = new GameObject("Challenge Game " + index);

    // Unlike StartEndlessGame, no menu is presented here; StartGameWithDelay presents
    // ChallengeInGame after this call.
    ChallengeGameController controller = gameMode.AddComponent<ChallengeGameController>();
    controller.Init(data);

    AdExtensions.PersistAdStatus(GameServices.GetAdvertising());
  }

  public void EndlessGameOver()
  {
    Camera.main.transform.position = new Vector3(0, GameConfig.INITIAL_CAMERA_POSY, -10);
    // Tweens are cancelled before teardown, so a delayed call that DestroyChallengeGame schedules
    // afterwards still runs.
    LeanTween.cancelAll(true);
    DestroyEndlessGame(false);
    // Read after teardown; the core gameState entity is not touched by DestroyEndlessGame.
    int currentDuration = (int) Pools.core.gameState.data.duration;

    GameServices.GetInterstitialManager().InterstitialControlAfterEndlessGame(currentDuration);
  }

  public void ChallengeGameOver()
  {
    Camera.main.transform.position = new Vector3(0, GameConfig.INITIAL_CAMERA_POSY, -10);
    LeanTween.cancelAll(true);
    // Captured before teardown and passed to the interstitial manager.
    ChallengeType type = Pools.core.challenge.type;
    DestroyChallengeGame(false);

    GameServices.GetInterstitialManager().InterstitialControlAfterChallengeGame(type);
  }

  public void DestroyEndlessGame(bool isRestart)
  {
    ReturnGameObjects();

    Destroy(gameMode);

    // With isRestart the menu is left alone for RestartGame. Otherwise the config value
    // ModesEnabled of 1 leads to EndlessGameOver and any other value leads to Main.
    if(!isRestart) {
      if(GameServices.GetGameConfigService().GetInt("ModesEnabled") == 1)
      {
        menuManager.PresentMenu(MenuType.EndlessGameOver);
      }
      else
      {
        menuManager.PresentMenu(MenuType.Main);
      }
    }
  }

  private void DestroyChallengeGame(bool isRestart)
  {
    // Snapshots game state first, and ChallengeInfo is updated so the challenge menu reflects this
    // level and star count.
    int starEarn = Pools.core.gameState.data.starEarn;
    int starCount = Pools.core.gameState.data.starCount;
    ChallengeType type = Pools.core.challenge.type;
    int level = Pools.core.gameState.data.level;

    Pools.ui.ReplaceChallengeInfo(level, type, starCount);

    ReturnGameObjects();

    Destroy(gameMode);

    if(!isRestart) {
      menuManager.PresentMenu(MenuType.Challenge);

      if (type.Equals(ChallengeType.DAILY))
      {
        Debug.Log("Star earn:" + starEarn + " Star Count:" + starCount);
        // A daily win needs 3 stars and starEarn above 0, so starCount 3 with starEarn 0 gives no
        // bonus. The achievement is set only at level 3, and the bonus entity is added after 0.2
        // s.
        if (starCount == 3 && starEarn > 0)
        {
          Debug.Log ("You won daily level " + level);
          if(level == 3) {
            GameServices.GetAchievementService().SetProgress(AchievementType.DAILY_CHALLENGE, level);
          }
          LeanTween.delayedCall(0.2f, () =>
          {
            Pools.ui.CreateEntity().AddDailyChallengeBonus(level);
          });
        }
      } else {
        // Non-daily challenges judge success by challengeStar rather than starCount. At 3 they
        // render a share image and show LevelCompleted, otherwise LevelFailed.
        if (Pools.core.gameState.data.challengeStar == 3)
        {
          ShareScreenManager gameOverScreenManager = ShareScreenManager.InitChallenge(level, type);
          gameOverScreenManager.RenderImageWrapper(delegate (Texture2D texture) {
            EventBridge<GameEvent>.PublishEvent(GameEvent.SHARE_SCREEN, new Dictionary<string, object>() { { "texture", texture } });
          });
          menuManager.PresentMenu(MenuType.LevelCompleted);
        } else {
          menuManager.PresentMenu(MenuType.LevelFailed);
        }
      }
    }
  }

  public void RestartGame()
  {
    // The mode is identified by which controller component sits on gameMode.
    if(gameMode.GetComponent<EndlessGameController>() != null || gameMode.GetComponent<EndlessSpeedGameController>() != null) {
      EndlessType type = Pools.ui.endlessInfo.type;
      LeanTween.cancelAll(true);
      DestroyEndlessGame(true);
      GameServices.GetEventManager().SendEndlessGameOver(true);
      // The saved endless game is deleted so that the restart begins fresh.
      GameServices.GetSaveGameManager().DeleteSavedGame(type);
      StartCoroutine(StartGameWithDelay(type));
    } else if(gameMode.GetComponent<ChallengeGameController>() != null) {
      ChallengeType type = Pools.core.challenge.type;
      // Level minus one becomes the challengeData index, so level 5 restarts challengeData[4].
      int currentLevel = Pools.core.gameState.data.level -1;
      LeanTween.cancelAll(true);
      DestroyChallengeGame(true);
      GameServices.GetEventManager().SendChallengeOver(true);
      StartCoroutine(StartGameWithDelay(EndlessType.NONE, currentLevel, type));
    }

    // Runs after either branch, and also when gameMode holds none of the controllers.
    GameServices.GetInterstitialManager().ShowInterstitial();
  }

  private System.Collections.IEnumerator StartGameWithDelay(EndlessType endlessType,
                                                            int index = 0,
                                                            ChallengeType challengeType = ChallengeType.NORMAL)
  {
    // Unity destroys objects at the end of the frame, so waiting one frame lets the old gameMode
    // go away before the new one is made.
    yield return null;

    if (!endlessType.Equals(EndlessType.NONE))
    {
      menuManager.PresentMenu(MenuType.Main);
      StartEndlessGame(endlessType);
      if(endlessType.Equals(EndlessType.SPEED))
      {
        Debug.Log("smth");
        menuManager.PresentMenu(MenuType.InGameSpeed);
      }
      else
      {
        menuManager.PresentMenu(MenuType.InGame);
      }
    }
    else {
      menuManager.PresentMenu(MenuType.Challenge);
      StartChallengeGame(index, challengeType);
      menuManager.PresentMenu(MenuType.ChallengeInGame);
    }
  }

  void ReturnGameObjects()
  {
    Camera.main.transform.position = new Vector3(0, GameConfig.INITIAL_CAMERA_POSY, -10);

    // Each pooled child drops its entity link before going back to the pool, so a reused object
    // carries no link to an old entity.
    var pooledObjects = gameMode.GetComponentsInChildren<PooledObject>();
    for(var i = 0; i < pooledObjects.Length; i++ ) {
      EntityLink link = pooledObjects[i].gameObject.GetEntityLink();
      if(link != null) {
        link.Unlink();
      }
      pooledObjects[i].ReturnObject();
    }
  }

  public void GoToMainMenuFromGame()
  {
    // Guards against no game having started, or one already destroyed.
    if(gameMode == null) { return; }
    GoToMainMenu();
  }

  public void GoToMainMenu()
  {
    // Endless modes save progress and the reward game before teardown, while a challenge reports
    // an unfinished challenge with false.
    if(gameMode.GetComponent<EndlessGameController>() != null || gameMode.GetComponent<EndlessSpeedGameController>() != null) {
      gameMode.GetComponent<SaveGameController>().SaveAndCheckEndGame();
      gameMode.GetComponent<SaveGameController>().SaveRewardGame();
    } else if (gameMode.GetComponent<ChallengeGameController>() != null) {
      GameServices.GetEventManager().SendChallengeOver(false);
    }

    ReturnGameObjects();

    Destroy(gameMode);
    menuManager.Pop();
    menuManager.PresentMenu(MenuType.Main);
  }

  void continueInitAfterGDPRServiceBootComplete(string i_eventtype, Dictionary<string, object> i_eventpayload)
  {
    GameServices.GetAdvertising().ShowBanner();
  }

  void OnDestroy()
  {
    // Unhooks the GDPR listener and clears the reactive systems and the ui pool.
    BrataRen.Framework.Core.EventSystem.EventDispatcher.RemoveEventListener("gdpr-boot-complete", continueInitAfterGDPRServiceBootComplete);
    systems.ClearReactiveSystems();
    Pools.ui.ClearComponentPools();
    Pools.ui.Reset();
  }

  void OnApplicationPause(bool isPaused)
  {
    // Themes are checked again only on resume, not when pausing.
    if(!isPaused) {
      GameServices.GetThemeManager().autoEnableDisableThemes();
    }
  }

  public GameObject GetGameModeGameObject()
  {
    return gameMode;
  }

  public void SetIsRewardLoad(bool isReward)
  {
    isRewardLoad = isReward;
  }

  public bool IsRewardGameLoad()
  {
    return isRewardLoad;
  }
}
