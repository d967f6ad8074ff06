// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class TriggerLastCallComponentGeneratedExtension
{
    /// <summary>
    /// A single instance is added to every entity that gets the flag.
    /// </summary>
    static readonly TriggerLastCallComponent triggerLastCallComponent = new TriggerLastCallComponent();

    extension(Entitas.Entity entity)
    {
        // The flag is set when the component is present at its Ui pool index, 8.
        public bool isTriggerLastCall => entity.HasComponent(UiComponentIds.TriggerLastCall);

        public Entitas.Entity IsTriggerLastCall(bool value)
        {
            // Both branches check the current state first, so repeated true or false calls never
            // add twice or remove a missing component.
            if (value && !entity.isTriggerLastCall)
            {
                entity.AddComponent(UiComponentIds.TriggerLastCall, triggerLastCallComponent);
            }
            else if (!value && entity.isTriggerLastCall)
            {
                entity.RemoveComponent(UiComponentIds.TriggerLastCall);
            }
            return entity;
        }
    }
}

public partial class UiMatcher
{
    public static Entitas.IMatcher TriggerLastCall { get; } = Entitas.Matcher.AllOf(UiComponentIds.TriggerLastCall);
}
