// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class TutorialComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public TutorialComponent tutorial
        {
            get { return (TutorialComponent)entity.GetComponent(CoreComponentIds.Tutorial); }
        }

        public bool hasTutorial
        {
            get { return entity.HasComponent(CoreComponentIds.Tutorial); }
        }

        public Entitas.Entity AddTutorial(int newStep)
        {
            var component = new TutorialComponent();
            component.step = newStep;
            return entity.AddComponent(CoreComponentIds.Tutorial, component);
        }

        public Entitas.Entity ReplaceTutorial(int newStep)
        {
            var component = new TutorialComponent();
            component.step = newStep;
            return entity.ReplaceComponent(CoreComponentIds.Tutorial, component);
        }

        public Entitas.Entity RemoveTutorial()
        {
            return entity.RemoveComponent(CoreComponentIds.Tutorial);
        }
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity tutorialEntity
        {
            get { return pool.GetGroup(CoreMatcher.Tutorial).GetSingleEntity(); }
        }

        public TutorialComponent tutorial
        {
            get { return pool.tutorialEntity.tutorial; }
        }

        public bool hasTutorial
        {
            get { return pool.tutorialEntity != null; }
        }

        public Entitas.Entity ReplaceTutorial(int newStep)
        {
            var entity = pool.tutorialEntity;
            if (entity == null)
            {
                return pool.CreateEntity().AddTutorial(newStep);
            }
            return entity.ReplaceTutorial(newStep);
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherTutorial;

    public static Entitas.IMatcher Tutorial
    {
        get
        {
            if (_matcherTutorial == null)
            {
                _matcherTutorial = Entitas.Matcher.AllOf(CoreComponentIds.Tutorial);
            }
            return _matcherTutorial;
        }
    }
}
