// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class TargetComponentGeneratedExtension
{
    static readonly TargetComponent targetComponent = new TargetComponent();

    extension(Entitas.Entity entity)
    {
        public bool isTarget
        {
            get { return entity.HasComponent(CoreComponentIds.Target); }
        }

        public Entitas.Entity IsTarget(bool value)
        {
            if (value != entity.isTarget)
            {
                if (value)
                {
                    entity.AddComponent(CoreComponentIds.Target, targetComponent);
                }
                else
                {
                    entity.RemoveComponent(CoreComponentIds.Target);
                }
            }
            return entity;
        }
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity targetEntity
        {
            get { return pool.GetGroup(CoreMatcher.Target).GetSingleEntity(); }
        }

        public bool isTarget
        {
            get { return pool.targetEntity != null; }
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherTarget;

    public static Entitas.IMatcher Target
    {
        get
        {
            if (_matcherTarget == null)
            {
                _matcherTarget = Entitas.Matcher.AllOf(CoreComponentIds.Target);
            }
            return _matcherTarget;
        }
    }
}
