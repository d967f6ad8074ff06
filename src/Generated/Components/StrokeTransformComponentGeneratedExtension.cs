// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class StrokeTransformComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public StrokeTransformComponent strokeTransform => (StrokeTransformComponent)entity.GetComponent(CoreComponentIds.StrokeTransform);
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher StrokeTransform { get; } = Entitas.Matcher.AllOf(CoreComponentIds.StrokeTransform);
}
