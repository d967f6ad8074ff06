/*
 * Runs speed mode's chain of checkpoints. Initialize restores or starts the single SpeedMode
 * entity and spawns the next checkpoint. Execute runs on each TargetCamera add and works out how
 * far the camera has travelled. When that distance equals a checkpoint's distance, and the last
 * call has not been triggered, it does several things: it adds the checkpoint's reward time,
 * clamped to the next ID's cap, and grants a star unless a start booster is present. It also
 * spawns the following checkpoint and flags the saved game for reward. The tier tables map ranges
 * of checkpoint IDs to time bonus, spacing and time cap.
 */
using Entitas;
using System.Collections.Generic;
using UnityEngine;

public class SpeedModeCheckpointSystem : IInitializeSystem, IReactiveSystem
{
    bool isTimeUp;

    int distance;

    /// <summary>
    /// An ID belongs to the last tier i whose bound is below it: IDs 1-2 are tier 0, 3-5 tier 1,
    /// 6-7 tier 2, and 8 and up tier 3.
    /// </summary>
    int[] tier = { 0, 2, 5, 7 };

    int[] tierBonus = { 5, 6, 7, 8 };

    /// <summary>
    /// Distance between consecutive checkpoints within each tier.
    /// </summary>
    int[] tierDistance = { 5, 7, 9, 12 };

    int[] tierMaxSecond = { 12, 13, 15, 15 };

    public void Initialize()
    {
        int id = 1;

        if (Pools.core.gameState.data.isSpeedModeActive)
        {
            float time = Pools.core.gameState.data.remainingTime;
            id = Pools.core.gameState.data.lastCheckpointID;
            // Resuming restores the saved time and checkpoint ID.
            Pools.core.CreateEntity().AddSpeedMode(true, time, id, GetMaxSecond(id));
        }
        else
        {
            id = 1;
            // A fresh run starts inactive with 10 seconds, at checkpoint 1.
            Pools.core.CreateEntity().AddSpeedMode(false, 10f, id, GetMaxSecond(id));
        }

        // Checkpoints are placed below START_POINT by their cumulative distance.
        CustomVector3 position = new CustomVector3(0, GameConfig.START_POINT - GetCheckpointDistance(id), 0f);
        ObjectCreator.CreateCheckpoint(position, id, GetCheckpointDistance(id), GetTierBonus(id));
    }

    public TriggerOnEvent trigger { get { return CoreMatcher.TargetCamera.OnEntityAdded(); } }

    public void Execute(List<Entity> entities)
    {
        Entity[] checkpointEntities = Pools.core.GetGroup(CoreMatcher.Checkpoint).GetEntities();

        foreach (var e in entities)
        {
            // Travel is truncated to an int, and a checkpoint fires only on an exact match with
            // its distance.
            distance = (int)(GameConfig.START_POINT - Pools.core.targetCamera.position.y + GameConfig.CAMERA_TRACKING_POINT);
            foreach (Entity cp in checkpointEntities)
            {
                if (cp.hasCheckpoint && cp.checkpoint.distance == distance && !Pools.core.gameStateEntity.gameState.data.lastCallTriggered)
                {
                    GameServices.GetAudio().PlayEffect("CHECKPOINT_PASSED");
                    Pools.core.CreateEntity().AddCollectCheckpoint(cp.checkpoint.id);

                    // Example: with 4 s left at checkpoint 2 and reward 5, the time becomes 9,
                    // within GetMaxSecond(3) = 13.
                    float time = Mathf.Clamp(Pools.core.speedMode.remainingTime + cp.checkpoint.reward, 0, GetMaxSecond(cp.checkpoint.id + 1));
                    Pools.core.ReplaceSpeedMode(Pools.core.speedMode.isActive, time, cp.checkpoint.id + 1, GetMaxSecond(cp.checkpoint.id + 1));

                    if (!Pools.core.hasStartBooster)
                    {
                        Pools.ui.starEntity.ReplaceStar(Pools.ui.star.value + 1);
                    }

                    CustomVector3 position = new CustomVector3(0, GameConfig.START_POINT - GetCheckpointDistance(cp.checkpoint.id + 1), 0f);
                    ObjectCreator.CreateCheckpoint(position, cp.checkpoint.id + 1, GetCheckpointDistance(cp.checkpoint.id + 1), GetTierBonus(cp.checkpoint.id + 1));

                    Main.GetInstance().GetGameModeGameObject().GetComponent<SaveGameController>().SetRewardGame();
                }
            }
        }
    }

    /// <summary>
    /// Returns the cap for the ID's tier, for example 15 for ID 6; IDs of 0 or below match no tier
    /// and get 10.
    /// </summary>
    int GetMaxSecond(int checkpointID)
    {
        for (int i = tier.Length - 1; i >= 0; --i)
        {
            if (checkpointID > tier[i])
            {
                return tierMaxSecond[i];
            }
        }
        return 10;
    }

    /// <summary>
    /// Sums the full earlier tiers, then the part of the current tier. ID 4 is in tier 1: (2-0)*5 =
    /// 10, plus (4-2)*7 = 14, gives 24. ID 1 gives 5, and IDs of 0 or below give 0.
    /// </summary>
    int GetCheckpointDistance(int checkpointID)
    {
        int distance = 0;
        int tierIndex = -1;

        for (int i = tier.Length - 1; i >= 0; --i)
        {
            if (checkpointID > tier[i])
            {
                tierIndex = i;
                break;
            }
        }

        if (tierIndex > -1)
        {
            for (int i = 1; i <= tierIndex; ++i)
            {
                distance += (tier[i] - tier[i - 1]) * tierDistance[i - 1];
            }
            distance += (checkpointID - tier[tierIndex]) * tierDistance[tierIndex];
        }

        return distance;
    }

    /// <summary>
    /// Reward seconds for the ID's tier; IDs not above 0 get 0.
    /// </summary>
    int GetTierBonus(int checkpointID)
    {
        for (int i = tier.Length - 1; i >= 0; --i)
        {
            if (checkpointID > tier[i])
            {
                return tierBonus[i];
            }
        }
        return 0;
    }
}
