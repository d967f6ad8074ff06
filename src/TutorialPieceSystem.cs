using Entitas;

public class TutorialPieceSystem : IInitializeSystem
{
    int i;

    public void Initialize()
    {
        Entity[] clickableEntities = Pools.core.GetGroup(CoreMatcher.Clickable).GetEntities();

        foreach (Entity ce in clickableEntities)
        {
            // Only the first three clickable entities, in group order, get steps 1 to 3.
            if (i < 3)
            {
                i++;
                ce.AddTutorialPiece(i);
            }
        }
    }
}
