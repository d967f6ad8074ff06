// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class ClickableComponentGeneratedExtension
{
    /// <summary>
    /// Every clickable entity shares this single instance, so toggling the flag allocates nothing.
    /// Only the component's presence matters to isClickable.
    /// </summary>
    static readonly ClickableComponent clickableComponent = new ClickableComponent();

    extension(Entitas.Entity entity)
    {
        public bool isClickable => entity.HasComponent(CoreComponentIds.Clickable);

        // The component changes only on a real state change: IsClickable(true) on an already
        // clickable entity and IsClickable(false) on a plain one both leave it untouched. The
        // entity is returned for chaining.
        public Entitas.Entity IsClickable(bool value)
        {
            if (value && !entity.isClickable)
            {
                entity.AddComponent(CoreComponentIds.Clickable, clickableComponent);
            }
            else if (!value && entity.isClickable)
            {
                entity.RemoveComponent(CoreComponentIds.Clickable);
            }
            return entity;
        }
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher Clickable { get; } = Entitas.Matcher.AllOf(CoreComponentIds.Clickable);
}
