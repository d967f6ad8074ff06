using Entitas;
using UnityEngine;

/// <summary>
/// Keeps the figures of the running game state that no system writes, for the save and the
/// analytics events: duration, distance, blocks destroyed before and after the last call, stars
/// earned, a challenge's best stars and, in the endless modes, the score, the speed-mode timer and the mode's temp score.
/// </summary>
public class AnalyticsController : MonoBehaviour
{
    private int lastStarValue;
    private int lastTempScore = -1;

    private void Awake()
    {
        lastStarValue = Pools.ui.star.value;
        Pools.core.GetGroup(CoreMatcher.SpeedMode).OnEntityAdded += OnSpeedModeChanged;
    }

    private void OnDestroy()
    {
        Pools.core.GetGroup(CoreMatcher.SpeedMode).OnEntityAdded -= OnSpeedModeChanged;
    }

    /// <summary>
    /// Copied as the timer changes, so the reward snapshot taken right after a checkpoint holds its new figures.
    /// </summary>
    private void OnSpeedModeChanged(Group group, Entity entity, int index, IComponent component)
    {
        GameStateData data = Pools.core.gameState.data;
        data.isSpeedModeActive = entity.speedMode.isActive;
        data.remainingTime = entity.speedMode.remainingTime;
        data.lastCheckpointID = entity.speedMode.lastCheckPoint;
    }

    private void Update()
    {
        GameStateData data = Pools.core.gameState.data;

        if (!data.lastCallTriggered)
        {
            data.duration += Time.deltaTime;
            data.blocksDestroyedBeforeLastCall = data.blocksDestroyed;
        }
        else
        {
            data.blocksDestroyedAfterLastCall = data.blocksDestroyed - data.blocksDestroyedBeforeLastCall;
        }

        if (Pools.core.targetCameraEntity != null)
        {
            // Depth of the ball: the camera stays CAMERA_TRACKING_POINT above it.
            int distance = (int)(GameConfig.START_POINT - Pools.core.targetCamera.position.y + GameConfig.CAMERA_TRACKING_POINT);
            if (distance > data.distance)
            {
                data.distance = distance;
            }
        }

        // Only rises count: spent stars are starSpent.
        int starValue = Pools.ui.star.value;
        if (starValue > lastStarValue)
        {
            data.starEarn += starValue - lastStarValue;
        }
        lastStarValue = starValue;

        if (GetComponent<ChallengeGameController>() != null)
        {
            // The challenge's best stars, including the ones this run has just saved: the end of
            // the challenge reports them and a daily win needs all three.
            ChallengeType type = Pools.core.challenge.type;
            ChallengeSaveData saveData = type.Equals(ChallengeType.DAILY)
                ? GameServices.GetDailyChallengeManager().GetDailySavedChallengeData()
                : GameServices.GetChallengeManager().GetSavedChallengeData(type);
            data.starCount = saveData.data["challenge" + Pools.core.challenge.data.id];
            return;
        }

        data.score = Pools.ui.score.value;

        // The temp score is the running score of the mode's saved run; once the last call has
        // triggered the save is deleted, and the temp score with it.
        if (!data.lastCallTriggered && data.score != lastTempScore)
        {
            GameServices.GetDB().SetInt(GetTempScoreKey(), data.score, false);
            lastTempScore = data.score;
        }
    }

    private string GetTempScoreKey()
    {
        EndlessType type = Pools.ui.endlessInfo.type;
        if (type.Equals(EndlessType.HARD))
        {
            return GameConfig.HARD_TEMP_SCORE_KEY;
        }
        if (type.Equals(EndlessType.SPEED))
        {
            return GameConfig.SPEED_TEMP_SCORE_KEY;
        }
        return GameConfig.TEMP_SCORE_KEY;
    }
}
