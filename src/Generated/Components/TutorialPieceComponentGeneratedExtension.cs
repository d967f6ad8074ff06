// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class TutorialPieceComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public TutorialPieceComponent tutorialPiece => (TutorialPieceComponent)entity.GetComponent(CoreComponentIds.TutorialPiece);
        public bool hasTutorialPiece => entity.HasComponent(CoreComponentIds.TutorialPiece);
        public Entitas.Entity AddTutorialPiece(int newStep) => entity.AddComponent(CoreComponentIds.TutorialPiece, new TutorialPieceComponent { step = newStep });
        public Entitas.Entity ReplaceTutorialPiece(int newStep) => entity.ReplaceComponent(CoreComponentIds.TutorialPiece, new TutorialPieceComponent { step = newStep });
        public Entitas.Entity RemoveTutorialPiece() => entity.RemoveComponent(CoreComponentIds.TutorialPiece);
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity tutorialPieceEntity => pool.GetGroup(CoreMatcher.TutorialPiece).GetSingleEntity();
        public TutorialPieceComponent tutorialPiece => pool.tutorialPieceEntity.tutorialPiece;
        public bool hasTutorialPiece => pool.tutorialPieceEntity != null;

        public Entitas.Entity ReplaceTutorialPiece(int newStep)
        {
            var entity = pool.tutorialPieceEntity;
            return entity == null ? pool.CreateEntity().AddTutorialPiece(newStep) : entity.ReplaceTutorialPiece(newStep);
        }
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher TutorialPiece { get; } = Entitas.Matcher.AllOf(CoreComponentIds.TutorialPiece);
}
