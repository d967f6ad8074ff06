// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class LoseableComponentGeneratedExtension
{
    static readonly LoseableComponent loseableComponent = new LoseableComponent();

    extension(Entitas.Entity entity)
    {
        public bool isLoseable
        {
            get { return entity.HasComponent(CoreComponentIds.Loseable); }
        }

        public Entitas.Entity IsLoseable(bool value)
        {
            if (value != entity.isLoseable)
            {
                if (value)
                {
                    entity.AddComponent(CoreComponentIds.Loseable, loseableComponent);
                }
                else
                {
                    entity.RemoveComponent(CoreComponentIds.Loseable);
                }
            }
            return entity;
        }
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity loseableEntity
        {
            get { return pool.GetGroup(CoreMatcher.Loseable).GetSingleEntity(); }
        }

        public bool isLoseable
        {
            get { return pool.loseableEntity != null; }
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherLoseable;

    public static Entitas.IMatcher Loseable
    {
        get
        {
            if (_matcherLoseable == null)
            {
                _matcherLoseable = Entitas.Matcher.AllOf(CoreComponentIds.Loseable);
            }
            return _matcherLoseable;
        }
    }
}
