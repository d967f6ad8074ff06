// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class ScoreComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public ScoreComponent score => (ScoreComponent)entity.GetComponent(UiComponentIds.Score);
        // Add and Replace both wrap the value in a new component. Replace swaps it in instead of
        // editing the existing instance.
        public Entitas.Entity AddScore(int newValue) => entity.AddComponent(UiComponentIds.Score, new ScoreComponent { value = newValue });
        public Entitas.Entity ReplaceScore(int newValue) => entity.ReplaceComponent(UiComponentIds.Score, new ScoreComponent { value = newValue });
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity scoreEntity => pool.GetGroup(UiMatcher.Score).GetSingleEntity();
        // Requires the score entity to exist, because the component is read straight off
        // scoreEntity.
        public ScoreComponent score => pool.scoreEntity.score;

        // Tracing two calls: ReplaceScore(10) with no score entity creates one holding 10.
        // ReplaceScore(25) then finds it and replaces its component, leaving one entity with 25.
        public Entitas.Entity ReplaceScore(int newValue)
        {
            var entity = pool.scoreEntity;
            return entity == null ? pool.CreateEntity().AddScore(newValue) : entity.ReplaceScore(newValue);
        }
    }
}

public partial class UiMatcher
{
    public static Entitas.IMatcher Score { get; } = Entitas.Matcher.AllOf(UiComponentIds.Score);
}
