// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class CollectStarComponentGeneratedExtension
{
    /// <summary>
    /// A single instance serves every entity carrying the collect-star flag, so adding the flag
    /// never allocates. isCollectStar checks presence only.
    /// </summary>
    static readonly CollectStarComponent collectStarComponent = new CollectStarComponent();

    extension(Entitas.Entity entity)
    {
        public bool isCollectStar => entity.HasComponent(CoreComponentIds.CollectStar);

        // Adding happens only when the flag is missing, and removal only when it is present, so
        // repeated calls with the same value are harmless. The entity comes back for chaining.
        public Entitas.Entity IsCollectStar(bool value)
        {
            if (value && !entity.isCollectStar)
            {
                entity.AddComponent(CoreComponentIds.CollectStar, collectStarComponent);
            }
            else if (!value && entity.isCollectStar)
            {
                entity.RemoveComponent(CoreComponentIds.CollectStar);
            }
            return entity;
        }
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher CollectStar { get; } = Entitas.Matcher.AllOf(CoreComponentIds.CollectStar);
}
