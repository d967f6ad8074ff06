/*
 * Drives the tutorial by allowing clicks on one piece at a time. Initialize disables every
 * clickable, then enables only the piece for step 1 and records the step. On each added Explosion,
 * Execute logs the finished step to analytics, advances the step and enables the next piece. When
 * the step reaches 4, it also moves to 5, enables every non-target gravity entity that is not
 * clickable, and saves the tutorial as done.
 */
using Entitas;
using System.Collections.Generic;

public class TutorialSystem : IInitializeSystem, IReactiveSystem
{
    // first step
    int step = 1;

    // initialize
    public void Initialize()
    {
        Entity[] clickableEntities = Pools.core.GetGroup(CoreMatcher.Clickable).GetEntities();
        foreach (Entity ce in clickableEntities)
        {
            ce.IsClickable(false);
        }

        Entity[] tutorialPieceEntities = Pools.core.GetGroup(CoreMatcher.TutorialPiece).GetEntities();
        foreach (Entity tpe in tutorialPieceEntities)
        {
            if (tpe.tutorialPiece.step == step)
            {
                tpe.IsClickable(true);
                // Only a piece that matches step 1 records the step; if there is none,
                // tutorialEntity keeps its prior value.
                Pools.core.tutorialEntity.ReplaceTutorial(step);
            }
        }
    }

    public TriggerOnEvent trigger { get { return CoreMatcher.Explosion.OnEntityAdded(); } }

    public void Execute(List<Entity> entities)
    {
        // Steps 1-3 each end on an explosion, and the step logged is the one just completed.
        if (step < 4)
        {
            Dictionary<string, string> tutorialData = new Dictionary<string, string>();
            tutorialData.Add("game_index", GameServices.GetDB().GetInt(GameConfig.GAME_INDEX_KEY, 0).ToString());
            tutorialData.Add("step", step.ToString());
            GameServices.GetAnalytics().TrackEvent(GameConfig.ANALYTICS__TUTORIAL_FUNNEL, tutorialData);

            step += 1;

            Pools.core.tutorialEntity.ReplaceTutorial(step);

            Entity[] tutorialPieceEntities = Pools.core.GetGroup(CoreMatcher.TutorialPiece).GetEntities();

            foreach (Entity tpe in tutorialPieceEntities)
            {
                if (tpe.tutorialPiece.step == step)
                {
                    tpe.IsClickable(true);
                }
            }
        }

        // This runs in the same call that moves the step from 3 to 4, so step 4's piece is enabled
        // and the tutorial ends at once. Later calls do nothing because the step is then 5.
        if (step == 4)
        {
            step += 1;

            Pools.core.tutorialEntity.ReplaceTutorial(step);

            Entity[] gravityEntities = Pools.core.GetGroup(CoreMatcher.Gravity).GetEntities();

            foreach (Entity ge in gravityEntities)
            {
                if (!ge.isClickable && !ge.isTarget)
                {
                    ge.IsClickable(true);
                }
            }

            // Persists that the tutorial has been completed.
            GameServices.GetDB().SetBool(GameConfig.TUTORIAL_KEY, true, false);
        }
    }
}
