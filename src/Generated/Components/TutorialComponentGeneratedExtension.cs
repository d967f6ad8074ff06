// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class TutorialComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public TutorialComponent tutorial => (TutorialComponent)entity.GetComponent(CoreComponentIds.Tutorial);
        // Creates a new component holding the step; ReplaceTutorial swaps in a fresh one rather
        // than editing the old one.
        public Entitas.Entity AddTutorial(int newStep) => entity.AddComponent(CoreComponentIds.Tutorial, new TutorialComponent { step = newStep });
        public Entitas.Entity ReplaceTutorial(int newStep) => entity.ReplaceComponent(CoreComponentIds.Tutorial, new TutorialComponent { step = newStep });
    }

    extension(Entitas.Pool pool)
    {
        // GetSingleEntity yields null when no entity has the component, which hasTutorial relies
        // on.
        public Entitas.Entity tutorialEntity => pool.GetGroup(CoreMatcher.Tutorial).GetSingleEntity();
        // Reads through tutorialEntity, so check hasTutorial first; with no such entity this
        // dereferences null.
        public TutorialComponent tutorial => pool.tutorialEntity.tutorial;
        public bool hasTutorial => pool.tutorialEntity != null;
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher Tutorial { get; } = Entitas.Matcher.AllOf(CoreComponentIds.Tutorial);
}
