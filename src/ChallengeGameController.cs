/*
 * Runs one challenge round. Awake attaches the view, save, input and analytics controllers and
 * builds an ordered Entitas pipeline over the core pool. Init sends a challenge-start event and
 * initializes that pipeline, and FixedUpdate executes it once per physics step. Start subscribes
 * to the GameOver and ChallengeCompleted groups. Their handlers signal the UI, play a sound, and
 * after a delay report the end and return control to Main. OnDestroy unsubscribes and resets the
 * core pool.
 */
using UnityEngine;
using Entitas;
using System;

public class ChallengeGameController : MonoBehaviour
{
    private Systems systems;
    private float timeElapsed;
    
	private void Awake()
    {
        gameObject.AddComponent<ViewController>();
        gameObject.AddComponent<SaveGameController>();
        gameObject.AddComponent<InputController>();
        gameObject.AddComponent<AnalyticsController>();

        // Systems execute in the order added, so input is processed first, then fallen objects,
        // camera, level, gravity, and finally star generation and collection.
        systems = new Systems()
            .Add(Pools.core.CreateSystem<ProcessInputSystem>())
            .Add(Pools.core.CreateSystem<RemoveFallenObjectSystem>())
            .Add(Pools.core.CreateSystem<TargetCameraSystem>())
            .Add(Pools.core.CreateSystem<ChallengeLevelSystem>())
            .Add(Pools.core.CreateSystem<GravitySystem>())
            .Add(Pools.core.CreateSystem<ChallengeStarGeneratorSystem>())
            .Add(Pools.core.CreateSystem<ChallengeStarCollectorSystem>());
    }

	private void Start ()
    {
        // The handlers fire when an entity gains the matching component. They are removed in
        // OnDestroy, so the shared pool keeps no reference to a destroyed controller.
        Pools.core.GetGroup(CoreMatcher.GameOver).OnEntityAdded += OnChallengeFailed;
        Pools.core.GetGroup(CoreMatcher.ChallengeCompleted).OnEntityAdded += OnChallengeCompleted;

        GameStateComponent state = Pools.core.gameState;
        
        CheckNotifications();
    }

    public void Init(ChallengeData data)
    {
        GameServices.GetEventManager().SendChallengeStart();

        // This relies on the systems built in Awake, so Init must be called after Awake has run.
        systems.Initialize();
    }

    private void CheckNotifications()
    {
        
    }

	void FixedUpdate()
    {
        systems.Execute();
    }

    private void OnDestroy()
    {
        Pools.core.GetGroup(CoreMatcher.GameOver).OnEntityAdded -= OnChallengeFailed;
        Pools.core.GetGroup(CoreMatcher.ChallengeCompleted).OnEntityAdded -= OnChallengeCompleted;

        // Clears the reactive systems, then the component pools, then the pool itself, so the next
        // round starts from a reset core pool.
        systems.ClearReactiveSystems();
        Pools.core.ClearComponentPools();
        Pools.core.Reset();
    }

    private void OnChallengeCompleted(Entitas.Group group, Entity entity, int index, IComponent component)
    {
        // A new UI entity flagged TriggerFinishChallenge tells the UI pool that the round has
        // ended.
        Pools.ui.CreateEntity().IsTriggerFinishChallenge(true);

        // Play sound completed
        GameServices.GetAudio().PlayEffect("LEVEL_COMPLETED", 1f, 1f, false);

        Pools.core.gameState.data.challengeStar++;

        // With fewer than three stars, for example starCount 2, the UI star total rises by one.
        // The challenge is saved with 3 stars through the daily or regular manager according to
        // its type. Star rulers whose count is 3 are marked collected.
        if(Pools.core.gameState.data.starCount < 3)
        {
            Pools.ui.starEntity.ReplaceStar(Pools.ui.star.value+1);

            ChallengeType type = Pools.core.challenge.type;
            if(type.Equals(ChallengeType.DAILY))
            {
                GameServices.GetDailyChallengeManager().SetDailyChallengeData(Pools.core.challenge.data.id, 3);
            }
            else
            {
                GameServices.GetChallengeManager().SetChallengeData(Pools.core.challenge.data.id, 3, type);
            }

            // Set star ruler complete
            Entity[] entities = Pools.core.GetGroup(CoreMatcher.ChallengeStarRuler).GetEntities();
            foreach (var item in entities)
            {
                if (item.challengeStarRuler.count == 3)
                {
                    item.IsCollectStar(true);
                }
            }
        }

        // Main is called only after 1.5 s, while the failure path waits 1.0 s.
        LeanTween.delayedCall(1.5f, () =>
        {
            GameServices.GetEventManager().SendChallengeOver(false);

            Main.GetInstance().ChallengeGameOver();
            
        });
    }

    private void ChangeCameraColor(float val)
    {
        // Requires a Grayscale effect on the main camera, whose effectAmount is set to the given
        // value.
        Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Grayscale>().effectAmount = val;
    }

    private void OnChallengeFailed(Entitas.Group group, Entity entity, int index, IComponent component)
    {
        Pools.ui.CreateEntity().IsTriggerFinishChallenge(true);

        // Play sound end
        GameServices.GetAudio().PlayEffect("END", 1f, 1f, false);

        LeanTween.delayedCall(1.0f, () =>
        {
            GameServices.GetEventManager().SendChallengeOver(false);

            Main.GetInstance().ChallengeGameOver();
            
        });
    }
}
