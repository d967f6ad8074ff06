// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class StrokeTransformComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public StrokeTransformComponent strokeTransform => (StrokeTransformComponent)entity.GetComponent(CoreComponentIds.StrokeTransform);
        public bool hasStrokeTransform => entity.HasComponent(CoreComponentIds.StrokeTransform);
        public Entitas.Entity AddStrokeTransform(CustomVector3 newPosition, CustomVector3 newScale, CustomVector3 newEulerAngles) => entity.AddComponent(CoreComponentIds.StrokeTransform, new StrokeTransformComponent { position = newPosition, scale = newScale, eulerAngles = newEulerAngles });
        public Entitas.Entity ReplaceStrokeTransform(CustomVector3 newPosition, CustomVector3 newScale, CustomVector3 newEulerAngles) => entity.ReplaceComponent(CoreComponentIds.StrokeTransform, new StrokeTransformComponent { position = newPosition, scale = newScale, eulerAngles = newEulerAngles });
        public Entitas.Entity RemoveStrokeTransform() => entity.RemoveComponent(CoreComponentIds.StrokeTransform);
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher StrokeTransform { get; } = Entitas.Matcher.AllOf(CoreComponentIds.StrokeTransform);
}
