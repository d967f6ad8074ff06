// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class TriggerLastCallComponentGeneratedExtension
{
    static readonly TriggerLastCallComponent triggerLastCallComponent = new TriggerLastCallComponent();

    extension(Entitas.Entity entity)
    {
        public bool isTriggerLastCall
        {
            get { return entity.HasComponent(UiComponentIds.TriggerLastCall); }
        }

        public Entitas.Entity IsTriggerLastCall(bool value)
        {
            if (value != entity.isTriggerLastCall)
            {
                if (value)
                {
                    entity.AddComponent(UiComponentIds.TriggerLastCall, triggerLastCallComponent);
                }
                else
                {
                    entity.RemoveComponent(UiComponentIds.TriggerLastCall);
                }
            }
            return entity;
        }
    }
}

public partial class UiMatcher
{
    static Entitas.IMatcher _matcherTriggerLastCall;

    public static Entitas.IMatcher TriggerLastCall
    {
        get
        {
            if (_matcherTriggerLastCall == null)
            {
                _matcherTriggerLastCall = Entitas.Matcher.AllOf(UiComponentIds.TriggerLastCall);
            }
            return _matcherTriggerLastCall;
        }
    }
}
