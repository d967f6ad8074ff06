// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class TutorialPieceComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public TutorialPieceComponent tutorialPiece => (TutorialPieceComponent)entity.GetComponent(CoreComponentIds.TutorialPiece);
        public Entitas.Entity AddTutorialPiece(int newStep) => entity.AddComponent(CoreComponentIds.TutorialPiece, new TutorialPieceComponent { step = newStep });
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher TutorialPiece { get; } = Entitas.Matcher.AllOf(CoreComponentIds.TutorialPiece);
}
