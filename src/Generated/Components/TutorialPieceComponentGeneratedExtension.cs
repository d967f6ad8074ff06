// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class TutorialPieceComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public TutorialPieceComponent tutorialPiece
        {
            get { return (TutorialPieceComponent)entity.GetComponent(CoreComponentIds.TutorialPiece); }
        }

        public bool hasTutorialPiece
        {
            get { return entity.HasComponent(CoreComponentIds.TutorialPiece); }
        }

        public Entitas.Entity AddTutorialPiece(int newStep)
        {
            var component = new TutorialPieceComponent();
            component.step = newStep;
            return entity.AddComponent(CoreComponentIds.TutorialPiece, component);
        }

        public Entitas.Entity ReplaceTutorialPiece(int newStep)
        {
            var component = new TutorialPieceComponent();
            component.step = newStep;
            return entity.ReplaceComponent(CoreComponentIds.TutorialPiece, component);
        }

        public Entitas.Entity RemoveTutorialPiece()
        {
            return entity.RemoveComponent(CoreComponentIds.TutorialPiece);
        }
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity tutorialPieceEntity
        {
            get { return pool.GetGroup(CoreMatcher.TutorialPiece).GetSingleEntity(); }
        }

        public TutorialPieceComponent tutorialPiece
        {
            get { return pool.tutorialPieceEntity.tutorialPiece; }
        }

        public bool hasTutorialPiece
        {
            get { return pool.tutorialPieceEntity != null; }
        }

        public Entitas.Entity ReplaceTutorialPiece(int newStep)
        {
            var entity = pool.tutorialPieceEntity;
            if (entity == null)
            {
                return pool.CreateEntity().AddTutorialPiece(newStep);
            }
            return entity.ReplaceTutorialPiece(newStep);
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherTutorialPiece;

    public static Entitas.IMatcher TutorialPiece
    {
        get
        {
            if (_matcherTutorialPiece == null)
            {
                _matcherTutorialPiece = Entitas.Matcher.AllOf(CoreComponentIds.TutorialPiece);
            }
            return _matcherTutorialPiece;
        }
    }
}
