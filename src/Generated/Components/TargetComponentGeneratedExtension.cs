// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class TargetComponentGeneratedExtension
{
    /// <summary>
    /// All target-flagged entities share this single instance, so setting the flag allocates
    /// nothing. isTarget checks presence only.
    /// </summary>
    static readonly TargetComponent targetComponent = new TargetComponent();

    extension(Entitas.Entity entity)
    {
        public bool isTarget => entity.HasComponent(CoreComponentIds.Target);

        // The component changes only when the requested state differs from the current one, so
        // repeated calls are harmless. The entity is returned for chaining.
        public Entitas.Entity IsTarget(bool value)
        {
            if (value && !entity.isTarget)
            {
                entity.AddComponent(CoreComponentIds.Target, targetComponent);
            }
            else if (!value && entity.isTarget)
            {
                entity.RemoveComponent(CoreComponentIds.Target);
            }
            return entity;
        }
    }

    extension(Entitas.Pool pool)
    {
        // The target is taken as the single match of CoreMatcher.Target. The result is null when
        // no entity is flagged.
        public Entitas.Entity targetEntity => pool.GetGroup(CoreMatcher.Target).GetSingleEntity();
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher Target { get; } = Entitas.Matcher.AllOf(CoreComponentIds.Target);
}
