using Entitas;

/// <summary>
/// Builds a challenge: the target, the challenge's levels in order stacked LEVEL_HEIGHT apart
/// (pattern 1 mirrored left to right), the ground under the last one, then the camera. The game
/// state's level stays the challenge id that SaveGameController set.
/// </summary>
public class ChallengeLevelSystem : IInitializeSystem
{
    public void Initialize()
    {
        GameStateData state = Pools.core.gameState.data;

        int targetId = Pools.core.challenge.type.Equals(ChallengeType.HARD) ? 1 : 0;
        ObjectCreator.CreateTarget(targetId, new CustomVector3(0, GameConfig.INITIAL_TARGET_POSITION, 0));

        foreach (ChallengePatternData pattern in Pools.core.challenge.data.challengePatternData)
        {
            ObjectCreator.CreateLevel(LevelManager.LoadEndlessLevel(pattern.challenge), pattern.challengePattern == 1);
        }

        // The ground's top is the bottom of the last level.
        float groundY = GameConfig.LEVEL_HEIGHT - state.numberOfLoadedLevels * GameConfig.LEVEL_HEIGHT - 0.5f;
        ObjectCreator.CreateGround(new CustomVector3(0, groundY, 0));
        ObjectCreator.CreateTargetCamera();
    }
}
