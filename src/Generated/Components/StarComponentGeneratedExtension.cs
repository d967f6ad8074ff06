// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class StarComponentGeneratedExtension
{
    /// <summary>
    /// Star lives in the ui pool, at UiComponentIds.Star (6), not in the core pool.
    /// </summary>
    extension(Entitas.Entity entity)
    {
        public StarComponent star => (StarComponent)entity.GetComponent(UiComponentIds.Star);
        public Entitas.Entity AddStar(int newValue) => entity.AddComponent(UiComponentIds.Star, new StarComponent { value = newValue });
        // ReplaceStar puts a newly built component in place of the current one rather than
        // changing the old instance's value.
        public Entitas.Entity ReplaceStar(int newValue) => entity.ReplaceComponent(UiComponentIds.Star, new StarComponent { value = newValue });
    }

    extension(Entitas.Pool pool)
    {
        // Takes the one entity of the ui pool's Star group, so the pool is meant to hold a single
        // star count.
        public Entitas.Entity starEntity => pool.GetGroup(UiMatcher.Star).GetSingleEntity();
        public StarComponent star => pool.starEntity.star;
    }
}

public partial class UiMatcher
{
    public static Entitas.IMatcher Star { get; } = Entitas.Matcher.AllOf(UiComponentIds.Star);
}
