// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class CollectStarComponentGeneratedExtension
{
    static readonly CollectStarComponent collectStarComponent = new CollectStarComponent();

    extension(Entitas.Entity entity)
    {
        public bool isCollectStar
        {
            get { return entity.HasComponent(CoreComponentIds.CollectStar); }
        }

        public Entitas.Entity IsCollectStar(bool value)
        {
            if (value != entity.isCollectStar)
            {
                if (value)
                {
                    entity.AddComponent(CoreComponentIds.CollectStar, collectStarComponent);
                }
                else
                {
                    entity.RemoveComponent(CoreComponentIds.CollectStar);
                }
            }
            return entity;
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherCollectStar;

    public static Entitas.IMatcher CollectStar
    {
        get
        {
            if (_matcherCollectStar == null)
            {
                _matcherCollectStar = Entitas.Matcher.AllOf(CoreComponentIds.CollectStar);
            }
            return _matcherCollectStar;
        }
    }
}
