// Entitas generated layer for the components in src/, in the shape of the code generator's output.

using UnityEngine;

public static class StrokeColorComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public StrokeColorComponent strokeColor => (StrokeColorComponent)entity.GetComponent(CoreComponentIds.StrokeColor);
        public bool hasStrokeColor => entity.HasComponent(CoreComponentIds.StrokeColor);
        public Entitas.Entity AddStrokeColor(CustomVector3 newColor) => entity.AddComponent(CoreComponentIds.StrokeColor, new StrokeColorComponent { color = newColor });
        public Entitas.Entity ReplaceStrokeColor(CustomVector3 newColor) => entity.ReplaceComponent(CoreComponentIds.StrokeColor, new StrokeColorComponent { color = newColor });
        public Entitas.Entity RemoveStrokeColor() => entity.RemoveComponent(CoreComponentIds.StrokeColor);
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher StrokeColor { get; } = Entitas.Matcher.AllOf(CoreComponentIds.StrokeColor);
}
