// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class StrokeTransformComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public StrokeTransformComponent strokeTransform
        {
            get { return (StrokeTransformComponent)entity.GetComponent(CoreComponentIds.StrokeTransform); }
        }

        public bool hasStrokeTransform
        {
            get { return entity.HasComponent(CoreComponentIds.StrokeTransform); }
        }

        public Entitas.Entity AddStrokeTransform(CustomVector3 newPosition, CustomVector3 newScale, CustomVector3 newEulerAngles)
        {
            var component = new StrokeTransformComponent();
            component.position = newPosition;
            component.scale = newScale;
            component.eulerAngles = newEulerAngles;
            return entity.AddComponent(CoreComponentIds.StrokeTransform, component);
        }

        public Entitas.Entity ReplaceStrokeTransform(CustomVector3 newPosition, CustomVector3 newScale, CustomVector3 newEulerAngles)
        {
            var component = new StrokeTransformComponent();
            component.position = newPosition;
            component.scale = newScale;
            component.eulerAngles = newEulerAngles;
            return entity.ReplaceComponent(CoreComponentIds.StrokeTransform, component);
        }

        public Entitas.Entity RemoveStrokeTransform()
        {
            return entity.RemoveComponent(CoreComponentIds.StrokeTransform);
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherStrokeTransform;

    public static Entitas.IMatcher StrokeTransform
    {
        get
        {
            if (_matcherStrokeTransform == null)
            {
                _matcherStrokeTransform = Entitas.Matcher.AllOf(CoreComponentIds.StrokeTransform);
            }
            return _matcherStrokeTransform;
        }
    }
}
