// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class TransformComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public TransformComponent transform => (TransformComponent)entity.GetComponent(CoreComponentIds.Transform);
        public Entitas.Entity AddTransform(CustomVector3 newPosition, CustomVector3 newScale, CustomVector3 newEulerAngles) => entity.AddComponent(CoreComponentIds.Transform, new TransformComponent { position = newPosition, scale = newScale, eulerAngles = newEulerAngles });
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher Transform { get; } = Entitas.Matcher.AllOf(CoreComponentIds.Transform);
}
