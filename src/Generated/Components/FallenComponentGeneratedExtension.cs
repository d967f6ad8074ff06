// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class FallenComponentGeneratedExtension
{
    /// <summary>
    /// The same instance is added to every fallen entity; the flag is its presence, not its
    /// content.
    /// </summary>
    static readonly FallenComponent fallenComponent = new FallenComponent();

    extension(Entitas.Entity entity)
    {
        public bool isFallen => entity.HasComponent(CoreComponentIds.Fallen);

        public Entitas.Entity IsFallen(bool value)
        {
            // Adds only when absent and removes only when present: IsFallen(true) twice leaves one
            // component, and IsFallen(false) on an entity that has not fallen changes nothing.
            if (value && !entity.isFallen)
            {
                entity.AddComponent(CoreComponentIds.Fallen, fallenComponent);
            }
            else if (!value && entity.isFallen)
            {
                entity.RemoveComponent(CoreComponentIds.Fallen);
            }
            // Returns the same entity so flag calls can be chained.
            return entity;
        }
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher Fallen { get; } = Entitas.Matcher.AllOf(CoreComponentIds.Fallen);
}
