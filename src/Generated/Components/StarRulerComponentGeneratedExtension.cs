// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class StarRulerComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public StarRulerComponent starRuler
        {
            get { return (StarRulerComponent)entity.GetComponent(CoreComponentIds.StarRuler); }
        }

        public bool hasStarRuler
        {
            get { return entity.HasComponent(CoreComponentIds.StarRuler); }
        }

        public Entitas.Entity AddStarRuler(int newDepth)
        {
            var component = new StarRulerComponent();
            component.depth = newDepth;
            return entity.AddComponent(CoreComponentIds.StarRuler, component);
        }

        public Entitas.Entity ReplaceStarRuler(int newDepth)
        {
            var component = new StarRulerComponent();
            component.depth = newDepth;
            return entity.ReplaceComponent(CoreComponentIds.StarRuler, component);
        }

        public Entitas.Entity RemoveStarRuler()
        {
            return entity.RemoveComponent(CoreComponentIds.StarRuler);
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherStarRuler;

    public static Entitas.IMatcher StarRuler
    {
        get
        {
            if (_matcherStarRuler == null)
            {
                _matcherStarRuler = Entitas.Matcher.AllOf(CoreComponentIds.StarRuler);
            }
            return _matcherStarRuler;
        }
    }
}
