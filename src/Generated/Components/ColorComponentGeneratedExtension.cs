// Entitas generated layer for the components in src/, in the shape of the code generator's output.

using UnityEngine;

public static class ColorComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public ColorComponent color => (ColorComponent)entity.GetComponent(CoreComponentIds.Color);
        public Entitas.Entity AddColor(CustomVector3 newColor) => entity.AddComponent(CoreComponentIds.Color, new ColorComponent { color = newColor });
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher Color { get; } = Entitas.Matcher.AllOf(CoreComponentIds.Color);
}
