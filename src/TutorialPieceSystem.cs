/*
 * Numbers clickable entities 1, 2, and so on in group order as TutorialPiece steps. It stops once
 * NUMBER_OF_TUTORIAL_STEPS pieces are tagged, and any later clickables stay untagged.
 */
using Entitas;

public class TutorialPieceSystem : IInitializeSystem
{
    int step;

    public void Initialize()
    {
        Entity[] clickableEntities = Pools.core.GetGroup(CoreMatcher.Clickable).GetEntities();

        foreach (Entity ce in clickableEntities)
        {
            if (step < GameConfig.NUMBER_OF_TUTORIAL_STEPS)
            {
                step++;
                ce.AddTutorialPiece(step);
            }
        }
    }
}
