/*
 * Runs the endless mode from a Unity object. Awake hooks handlers onto the core pool's tutorial,
 * game-over and explosion groups, adds the view, save, input and analytics components, and builds
 * the Entitas system list; the two tutorial systems are added only when the pool has a tutorial
 * component. Start initializes those systems and FixedUpdate executes them. The handlers do the
 * rest: explosions add score, game over either offers the rewarded-video popup or fades to
 * grayscale and renders share images, and tutorial steps show, pulse and hide a pointing hand.
 * OnDestroy removes the handlers and resets the shared core pool for the next mode.
 */
using Entitas;
using BrataRen.Framework.Bridge;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class EndlessGameController : MonoBehaviour
{
    Systems systems;

    float timeElapsed = 0;
    GameObject tutorialHand;
    Coroutine tutorialCoroutine;


    void Awake()
    {
        Pools.core.GetGroup(CoreMatcher.Tutorial).OnEntityAdded += OnTutorial;
        Pools.core.GetGroup(CoreMatcher.GameOver).OnEntityAdded += OnLastCallTriggered;
        Pools.core.GetGroup(CoreMatcher.Explosion).OnEntityAdded += OnPieceExplosion;

        this.gameObject.AddComponent<ViewController>();
        this.gameObject.AddComponent<SaveGameController>();
        this.gameObject.AddComponent<InputController>();
        this.gameObject.AddComponent<AnalyticsController>();

        // Order matters: systems execute in the order added, so input is processed before the
        // camera, level, gravity and star systems see the resulting state in the same step.
        systems = new Systems()
     .Add(Pools.core.CreateSystem<ProcessInputSystem>())
     .Add(Pools.core.CreateSystem<RemoveFallenObjectSystem>())
     .Add(Pools.core.CreateSystem<TargetCameraSystem>())
     .Add(Pools.core.CreateSystem<EndlessLevelSystem>())
     .Add(Pools.core.CreateSystem<GravitySystem>())
     .Add(Pools.core.CreateSystem<EndlessStarGeneratorSystem>())
     .Add(Pools.core.CreateSystem<EndlessStarCollectorSystem>())
     .Add(Pools.core.CreateSystem<StartBoosterSystem>());

        if (Pools.core.hasTutorial)
        {           
            systems.Add(Pools.core.CreateSystem<TutorialPieceSystem>());
            systems.Add(Pools.core.CreateSystem<TutorialSystem>());
        }
    }

    // Use this for initialization
    void Start()
    {
        systems.Initialize();
        GameStateComponent gameState = Pools.core.gameState;
        // The tutorial counts as enabled when there is no saved run for this endless type, or when
        // the tutorial flag in the DB is false.
        bool tutorialEnabled = GameServices.GetSaveGameManager().LoadGame(Pools.ui.endlessInfo.type) == null ||
            !GameServices.GetDB().GetBool(GameConfig.TUTORIAL_KEY);

        GameServices.GetEventManager().SendEndlessStart(tutorialEnabled);

        CheckNotifications();
    }

    void OnDestroy()
    {
        // Pools.core is reached statically and outlives this object, so the same handlers must be
        // removed here; otherwise later group events would call into a destroyed controller.
        Pools.core.GetGroup(CoreMatcher.Tutorial).OnEntityAdded -= OnTutorial;
        Pools.core.GetGroup(CoreMatcher.GameOver).OnEntityAdded -= OnLastCallTriggered;
        Pools.core.GetGroup(CoreMatcher.Explosion).OnEntityAdded -= OnPieceExplosion;
        systems.ClearReactiveSystems();
        Pools.core.ClearComponentPools();
        Pools.core.Reset();
    }

    void CheckNotifications()
    {
    }

    /// <summary>
    /// Each exploded piece adds a flat 5 points, e.g. a score of 40 becomes 45, and a "5" floats up
    /// at the piece's position. The piece must still have a view component.
    /// </summary>
    void OnPieceExplosion(Group group, Entity entity, int index, IComponent component)
    {
        Entity uiEntity = Pools.ui.scoreEntity;
        uiEntity.ReplaceScore(uiEntity.score.value + 5);
        FloatingTextManager.CreateFloatingText(5.ToString(), entity.view.transform.position, 0.9f, 500, 3);
    }


    void OnLastCallTriggered(Group group, Entity entity, int index, IComponent component)
    {
        // Both the normal save and the reward snapshot are written before anything else, so a
        // continue offered by the popup has state to resume from.
        Main.GetInstance().GetGameModeGameObject().GetComponent<SaveGameController>().SaveGame();
        Main.GetInstance().GetGameModeGameObject().GetComponent<SaveGameController>().SaveRewardGame();
        RewardedVideoManager rewardedVideoManager = GameServices.GetRewardedVideoManager();        
        // While a video and the run's reward snapshot are there (once a run), the popup offers the continue; declining
        // it ends the run the same way (RVPopupMenu.OnClose).
        if (rewardedVideoManager.isVideoAvailable && GetComponent<SaveGameController>().IsRewardGame())
        {
            Main.GetInstance().menuManager.PresentMenu(MenuSystem.MenuType.RVPopup);
            return;
        }
        // Past this point the run is over: the saved game is deleted so a finished run cannot be
        // resumed.
        Pools.ui.CreateEntity().IsTriggerLastCall(true);
        Pools.core.gameStateEntity.gameState.data.lastCallTriggered = true;
        GameServices.GetSaveGameManager().DeleteSavedGame(Pools.ui.endlessInfo.type);

        Camera.main.backgroundColor = Color.white;
        // The grayscale effect amount tweens from 0 to 1 over 0.4 seconds through
        // ChangeCameraColor; the screen goes black at 3 seconds and the game-over flow starts at
        // 3.5 seconds.
        LeanTween.value(gameObject, ChangeCameraColor, 0,1,.4f);
        LeanTween.delayedCall(3, () => {
            Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Grayscale>().TriggerBlack();
        });
        LeanTween.delayedCall(3.5f, () =>
        {
            GameServices.GetEventManager().SendEndlessGameOver(false);
            Main.GetInstance().EndlessGameOver();
            // Three share images are rendered with Init indices 1, 2 and 3; each publishes its
            // texture with a zero-based shareIndex of 0, 1 and 2.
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
        // The game-over entity is destroyed only on this path; when the popup is shown it stays in
        // the pool.
        Pools.core.DestroyEntity(entity);
    }

 
    private void ChangeCameraColor(float val)
    {
        Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Grayscale>().effectAmount = val;
    }

    /// <summary>
    /// Only steps 0, 1 and 4 act here; other steps leave the hand as it is. Step 4 relies on step 0
    /// having already fetched tutorialHand.
    /// </summary>
    void OnTutorial(Group group, Entity entity, int index, IComponent component)
    {
        if (entity.tutorial.step == 0)
        {
            tutorialHand = ObjectPool.GetInstance().GetObject("tutorialHand");
            tutorialHand.transform.SetParent(transform);
            tutorialHand.SetActive(true);
        }
        else if (entity.tutorial.step == 1)
        {           
            tutorialCoroutine = StartCoroutine(TutorialUIUpdate());                
        }
        else if (entity.tutorial.step == 4)
        {
            if (tutorialCoroutine != null)
            {
                StopCoroutine(tutorialCoroutine);
                tutorialCoroutine = null;
            }
            tutorialHand.gameObject.SetActive(false);
        }
    }

 

    /// <summary>
    /// Loops until OnTutorial stops it at step 4. Every half second it moves the hand 1.5 units
    /// below whichever tutorial piece matches the current step and shows "Tap!" there.
    /// </summary>
    IEnumerator TutorialUIUpdate()
    {
        int state = 0;
        while (true)
        {
            yield return new WaitForSeconds(.5f);
            Entity[] tutorialPieces = Pools.core.GetGroup(CoreMatcher.TutorialPiece).GetEntities();
            foreach(Entity tutorialPiece in tutorialPieces)
            {
                if(tutorialPiece.tutorialPiece.step == Pools.core.tutorial.step)
                {
                    GameObject go = tutorialPiece.view.gameObject;
                    // The text box uses integer division: on a 1080-pixel-wide screen, 1080 / 10 *
                    // 2 gives 216 by 108.
                    FloatingTextManager.CreateFloatingText("Tap!", go.transform.position, .5f, 0, 3, new Vector2(Screen.width / 10 * 2, Screen.width / 10));
                    tutorialHand.transform.position = go.transform.position - new Vector3(0, 1.5f, 0);
                }
            }
            // The hand alternates between 1.25x and 0.75x scale; each tween lasts 0.5 seconds,
            // matching the wait, so the pulses run back to back.
            if (state % 2 == 0)
            {
                LeanTween.scale(tutorialHand, Vector3.one * 1.25f, .5f);
            }
            else
            {
                LeanTween.scale(tutorialHand, Vector3.one * .75f, .5f);
            }
            state += 1;
        }
        
    }

    /// <summary>
    /// Systems run on the fixed physics step, keeping them in step with gravity rather than with
    /// frame rate.
    /// </summary>
    void FixedUpdate()
    {
        systems.Execute();
    }

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.B))
        {
            // Pressing B creates a start-booster entity with GameConfig.ITERATION_COUNT.
            Pools.core.CreateEntity().AddStartBooster(GameConfig.ITERATION_COUNT);
        }
        
    }
}
