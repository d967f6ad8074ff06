// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

using UnityEngine;

public static class StrokeColorComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public StrokeColorComponent strokeColor
        {
            get { return (StrokeColorComponent)entity.GetComponent(CoreComponentIds.StrokeColor); }
        }

        public bool hasStrokeColor
        {
            get { return entity.HasComponent(CoreComponentIds.StrokeColor); }
        }

        public Entitas.Entity AddStrokeColor(CustomVector3 newColor)
        {
            var component = new StrokeColorComponent();
            component.color = newColor;
            return entity.AddComponent(CoreComponentIds.StrokeColor, component);
        }

        public Entitas.Entity ReplaceStrokeColor(CustomVector3 newColor)
        {
            var component = new StrokeColorComponent();
            component.color = newColor;
            return entity.ReplaceComponent(CoreComponentIds.StrokeColor, component);
        }

        public Entitas.Entity RemoveStrokeColor()
        {
            return entity.RemoveComponent(CoreComponentIds.StrokeColor);
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherStrokeColor;

    public static Entitas.IMatcher StrokeColor
    {
        get
        {
            if (_matcherStrokeColor == null)
            {
                _matcherStrokeColor = Entitas.Matcher.AllOf(CoreComponentIds.StrokeColor);
            }
            return _matcherStrokeColor;
        }
    }
}
