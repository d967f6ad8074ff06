// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class GravityComponentGeneratedExtension
{
    static readonly GravityComponent gravityComponent = new GravityComponent();

    extension(Entitas.Entity entity)
    {
        public bool isGravity
        {
            get { return entity.HasComponent(CoreComponentIds.Gravity); }
        }

        public Entitas.Entity IsGravity(bool value)
        {
            if (value != entity.isGravity)
            {
                if (value)
                {
                    entity.AddComponent(CoreComponentIds.Gravity, gravityComponent);
                }
                else
                {
                    entity.RemoveComponent(CoreComponentIds.Gravity);
                }
            }
            return entity;
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherGravity;

    public static Entitas.IMatcher Gravity
    {
        get
        {
            if (_matcherGravity == null)
            {
                _matcherGravity = Entitas.Matcher.AllOf(CoreComponentIds.Gravity);
            }
            return _matcherGravity;
        }
    }
}
