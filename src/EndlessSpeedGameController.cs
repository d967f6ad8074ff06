/*
 * Runs the speed variant of endless mode with the same wiring as the standard controller. It has
 * no tutorial, and it swaps the star systems for checkpoint and time systems. Score here follows
 * how far the target camera has moved from the start point rather than counting explosions.
 * Explosions switch the speed-mode component to active. Game over runs once per run: it is guarded
 * by the lastCallTriggered flag, and it uses shorter 1 and 1.5 second delays before the black
 * screen and the game-over flow.
 */
using Entitas;
using BrataRen.Framework.Bridge;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class EndlessSpeedGameController : MonoBehaviour
{
    Systems systems;

    float timeElapsed = 0;
   
    void Awake()
    {
        Pools.core.GetGroup(CoreMatcher.GameOver).OnEntityAdded += OnLastCallTriggered;
        Pools.core.GetGroup(CoreMatcher.TargetCamera).OnEntityAdded += OnCameraPositionChanged;
        Pools.core.GetGroup(CoreMatcher.Explosion).OnEntityAdded += OnPieceExplosion;

        this.gameObject.AddComponent<ViewController>();
        this.gameObject.AddComponent<SaveGameController>();
        this.gameObject.AddComponent<InputController>();
        this.gameObject.AddComponent<AnalyticsController>();

        systems = new Systems()
     .Add(Pools.core.CreateSystem<ProcessInputSystem>())
     .Add(Pools.core.CreateSystem<RemoveFallenObjectSystem>())
     .Add(Pools.core.CreateSystem<TargetCameraSystem>())
     .Add(Pools.core.CreateSystem<EndlessLevelSystem>())
     .Add(Pools.core.CreateSystem<GravitySystem>())
     .Add(Pools.core.CreateSystem<SpeedModeCheckpointSystem>())
     .Add(Pools.core.CreateSystem<SpeedModeTimeSystem>())
     .Add(Pools.core.CreateSystem<StartBoosterSystem>());

    }

    // Use this for initialization
    void Start()
    {
        systems.Initialize();

        GameStateComponent gameState = Pools.core.gameState;
        bool tutorialEnabled = GameServices.GetSaveGameManager().LoadGame(Pools.ui.endlessInfo.type) == null ||
            !GameServices.GetDB().GetBool(GameConfig.TUTORIAL_KEY);

        GameServices.GetEventManager().SendEndlessStart(tutorialEnabled);
        CheckNotifications();
    }

    /// <summary>
    /// The handlers must match those added in Awake, because the static core pool outlives this
    /// object.
    /// </summary>
    void OnDestroy()
    {
        Pools.core.GetGroup(CoreMatcher.GameOver).OnEntityAdded -= OnLastCallTriggered;
        Pools.core.GetGroup(CoreMatcher.TargetCamera).OnEntityAdded -= OnCameraPositionChanged;
        Pools.core.GetGroup(CoreMatcher.Explosion).OnEntityAdded -= OnPieceExplosion;
        systems.ClearReactiveSystems();
        Pools.core.ClearComponentPools();
        Pools.core.Reset();
    }
    /// <summary>
    /// Only the inactive-to-active transition happens here. Remaining time, last checkpoint and max
    /// seconds carry over unchanged, and once the mode is active later explosions do nothing.
    /// </summary>
    void OnPieceExplosion(Group group, Entity entity, int index, IComponent component)
    {
        var speedModeComponent = Pools.core.speedMode;
        if (!speedModeComponent.isActive)
        {
            Pools.core.ReplaceSpeedMode(true, speedModeComponent.remainingTime, speedModeComponent.lastCheckPoint, speedModeComponent.maxSecond);
        }
    }

    void OnCameraPositionChanged(Group group, Entity entity, int index, IComponent component)
    {
        Entity uiEntity = Pools.ui.scoreEntity;
        // The score is replaced, not accumulated, and the cast truncates toward zero. For example,
        // if START_POINT were 10 and the camera y were -32.6, the score would be 42.
        int score = (int)(GameConfig.START_POINT - entity.targetCamera.position.y);
        uiEntity.ReplaceScore(score);
    }

    void OnLastCallTriggered(Group group, Entity entity, int index, IComponent component)
    {
        Main.GetInstance().GetGameModeGameObject().GetComponent<SaveGameController>().SaveGame();
        Main.GetInstance().GetGameModeGameObject().GetComponent<SaveGameController>().SaveRewardGame();
        RewardedVideoManager rewardedVideoManager = GameServices.GetRewardedVideoManager();
        // As in EndlessGameController: the popup offers the run's one continue, or ends the run when declined.
        if (!Pools.core.gameStateEntity.gameState.data.lastCallTriggered && rewardedVideoManager.isVideoAvailable && GetComponent<SaveGameController>().IsRewardGame())
        {
            Main.GetInstance().menuManager.PresentMenu(MenuSystem.MenuType.RVPopup);
            return;
        }
        // The flag set inside stops a second game-over entity from replaying the fade and share
        // rendering. The entity is destroyed only inside this block.
        if (!Pools.core.gameStateEntity.gameState.data.lastCallTriggered)
        {
            Pools.core.gameStateEntity.gameState.data.lastCallTriggered = true;
            Pools.ui.CreateEntity().IsTriggerLastCall(true);
            GameServices.GetSaveGameManager().DeleteSavedGame(Pools.ui.endlessInfo.type);
       
            Camera.main.backgroundColor = Color.white;
            LeanTween.value(gameObject, ChangeCameraColor, 0, 1, .4f);
            // The fade follows the same sequence as the standard mode: effect amount 0 to 1 over
            // 0.4 seconds, black at 1 second, then the game-over event, the menu switch and the
            // three share renders at 1.5 seconds.
            LeanTween.delayedCall(1, () => {
                Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Grayscale>().TriggerBlack();
            });
            LeanTween.delayedCall(1.5f, () =>
            {
                GameServices.GetEventManager().SendEndlessGameOver(false);
                Main.GetInstance().EndlessGameOver();
                ShareScreenManager super = ShareScreenManager.Init(Pools.ui.score.value, 1);
                super.RenderImageWrapper((Texture2D texture) =>
                {
                    EventBridge<GameEvent>.PublishEvent(GameEvent.SHARE_SCREEN, new Dictionary<string, object>() { { "texture", texture }, { "shareIndex", 0 } });
                });
                ShareScreenManager ultra = ShareScreenManager.Init(Pools.ui.score.value, 2);
                ultra.RenderImageWrapper((Texture2D texture) =>
                {
                    EventBridge<GameEvent>.PublishEvent(GameEvent.SHARE_SCREEN, new Dictionary<string, object>() { { "texture", texture }, { "shareIndex", 1 } });
                });
                ShareScreenManager twitter = ShareScreenManager.Init(Pools.ui.score.value, 3);
                twitter.RenderImageWrapper((Texture2D texture) =>
                {
                    EventBridge<GameEvent>.PublishEvent(GameEvent.SHARE_SCREEN, new Dictionary<string, object>() { { "texture", texture }, { "shareIndex", 2 } });
                });
            });
            Pools.core.DestroyEntity(entity);
        }
    }
      

  
    private void ChangeCameraColor(float val) {
        Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Grayscale>().effectAmount = val;
    }

  

    void CheckNotifications() {
    }

    void FixedUpdate()
    {
        // Systems execute on the fixed physics step, in the order added in Awake.
        systems.Execute();
    }

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.B))
        {
            // Pressing B creates a start-booster entity with GameConfig.ITERATION_COUNT, as in the
            // standard mode.
            Pools.core.CreateEntity().AddStartBooster(GameConfig.ITERATION_COUNT);
        }
        
    }
}
