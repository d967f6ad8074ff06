// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class GravityComponentGeneratedExtension
{
    /// <summary>
    /// A single instance serves every entity that has gravity, as with the other flag components.
    /// </summary>
    static readonly GravityComponent gravityComponent = new GravityComponent();

    extension(Entitas.Entity entity)
    {
        public bool isGravity => entity.HasComponent(CoreComponentIds.Gravity);

        // ObjectCreator turns this on for each plain piece and for the target.
        public Entitas.Entity IsGravity(bool value)
        {
            // The presence checks make repeated calls harmless: a second IsGravity(true) adds
            // nothing, and IsGravity(false) on an entity without gravity removes nothing.
            if (value && !entity.isGravity)
            {
                entity.AddComponent(CoreComponentIds.Gravity, gravityComponent);
            }
            else if (!value && entity.isGravity)
            {
                entity.RemoveComponent(CoreComponentIds.Gravity);
            }
            return entity;
        }
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher Gravity { get; } = Entitas.Matcher.AllOf(CoreComponentIds.Gravity);
}
