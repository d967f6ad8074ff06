// Entitas generated layer for the components in src/, in the shape of the code generator's output.

using UnityEngine;

public static class StrokeColorComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public StrokeColorComponent strokeColor => (StrokeColorComponent)entity.GetComponent(CoreComponentIds.StrokeColor);
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher StrokeColor { get; } = Entitas.Matcher.AllOf(CoreComponentIds.StrokeColor);
}
