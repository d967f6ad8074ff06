/*
 * Loads and tracks the best score for each endless mode. Initialize reads the last played mode
 * from the DB and creates the single HighScore and Score entities from that mode's saved keys. If
 * the stored value matches none of the three modes, neither entity is created. Execute runs when a
 * Score component is added. If the new score beats the best, it updates the HighScore entity and
 * saves it under the mode's key.
 */
using Entitas;
using System.Collections.Generic;

public class ScoreSystem : IInitializeSystem, IReactiveSystem
{
    public void Initialize()
    {
        // The default of 1 applies when no mode has been saved yet.
        EndlessType type = (EndlessType) GameServices.GetDB().GetInt(GameConfig.LAST_ENDLESS_MODE_KEY, 1);

        if (type.Equals(EndlessType.NORMAL))
        {
            Pools.ui.CreateEntity().AddHighScore(GameServices.GetDB().GetInt(GameConfig.HIGH_SCORE_KEY, 0));
            Pools.ui.CreateEntity().AddScore(GameServices.GetDB().GetInt(GameConfig.TEMP_SCORE_KEY, 0));
        }
        else if (type.Equals(EndlessType.HARD))
        {
            Pools.ui.CreateEntity().AddHighScore(GameServices.GetDB().GetInt(GameConfig.HARD_HIGH_SCORE_KEY, 0));
            Pools.ui.CreateEntity().AddScore(GameServices.GetDB().GetInt(GameConfig.HARD_TEMP_SCORE_KEY, 0));
        } else if (type.Equals(EndlessType.SPEED))
        {
            Pools.ui.CreateEntity().AddHighScore(GameServices.GetDB().GetInt(GameConfig.SPEED_HIGH_SCORE_KEY, 0));
            Pools.ui.CreateEntity().AddScore(GameServices.GetDB().GetInt(GameConfig.SPEED_TEMP_SCORE_KEY, 0));
        }
    }

    public TriggerOnEvent trigger { get { return UiMatcher.Score.OnEntityAdded(); } }

    public void Execute(List<Entity> entities)
    {
        foreach (var e in entities)
        {
            Entity highScoreEntity = Pools.ui.highScoreEntity;
            // Only a strictly higher score updates and saves the best; a tie leaves it unchanged.
            if (e.score.value > highScoreEntity.highScore.value)
            {
                highScoreEntity.ReplaceHighScore(e.score.value);
                // Saving uses endlessInfo.type, which is read separately from the mode read in
                // Initialize.
                if (Pools.ui.endlessInfo.type.Equals(EndlessType.NORMAL))
                {
                    GameServices.GetDB().SetInt(GameConfig.HIGH_SCORE_KEY, highScoreEntity.highScore.value, true);
                }
                else if (Pools.ui.endlessInfo.type.Equals(EndlessType.HARD))
                {
                    GameServices.GetDB().SetInt(GameConfig.HARD_HIGH_SCORE_KEY, highScoreEntity.highScore.value, true);
                }
                else if (Pools.ui.endlessInfo.type.Equals(EndlessType.SPEED))
                {
                    GameServices.GetDB().SetInt(GameConfig.SPEED_HIGH_SCORE_KEY, highScoreEntity.highScore.value, true);
                }
                
            }
        }
    }
}
