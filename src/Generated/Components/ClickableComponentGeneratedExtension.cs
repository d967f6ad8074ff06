// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class ClickableComponentGeneratedExtension
{
    static readonly ClickableComponent clickableComponent = new ClickableComponent();

    extension(Entitas.Entity entity)
    {
        public bool isClickable
        {
            get { return entity.HasComponent(CoreComponentIds.Clickable); }
        }

        public Entitas.Entity IsClickable(bool value)
        {
            if (value != entity.isClickable)
            {
                if (value)
                {
                    entity.AddComponent(CoreComponentIds.Clickable, clickableComponent);
                }
                else
                {
                    entity.RemoveComponent(CoreComponentIds.Clickable);
                }
            }
            return entity;
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherClickable;

    public static Entitas.IMatcher Clickable
    {
        get
        {
            if (_matcherClickable == null)
            {
                _matcherClickable = Entitas.Matcher.AllOf(CoreComponentIds.Clickable);
            }
            return _matcherClickable;
        }
    }
}
