// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class StarRulerComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public StarRulerComponent starRuler => (StarRulerComponent)entity.GetComponent(CoreComponentIds.StarRuler);
        public Entitas.Entity AddStarRuler(int newDepth) => entity.AddComponent(CoreComponentIds.StarRuler, new StarRulerComponent { depth = newDepth });
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher StarRuler { get; } = Entitas.Matcher.AllOf(CoreComponentIds.StarRuler);
}
