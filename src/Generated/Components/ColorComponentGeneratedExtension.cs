// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

using UnityEngine;

public static class ColorComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public ColorComponent color
        {
            get { return (ColorComponent)entity.GetComponent(CoreComponentIds.Color); }
        }

        public bool hasColor
        {
            get { return entity.HasComponent(CoreComponentIds.Color); }
        }

        public Entitas.Entity AddColor(CustomVector3 newColor)
        {
            var component = new ColorComponent();
            component.color = newColor;
            return entity.AddComponent(CoreComponentIds.Color, component);
        }

        public Entitas.Entity ReplaceColor(CustomVector3 newColor)
        {
            var component = new ColorComponent();
            component.color = newColor;
            return entity.ReplaceComponent(CoreComponentIds.Color, component);
        }

        public Entitas.Entity RemoveColor()
        {
            return entity.RemoveComponent(CoreComponentIds.Color);
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherColor;

    public static Entitas.IMatcher Color
    {
        get
        {
            if (_matcherColor == null)
            {
                _matcherColor = Entitas.Matcher.AllOf(CoreComponentIds.Color);
            }
            return _matcherColor;
        }
    }
}
