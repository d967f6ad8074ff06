// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class TransformComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public TransformComponent transform
        {
            get { return (TransformComponent)entity.GetComponent(CoreComponentIds.Transform); }
        }

        public bool hasTransform
        {
            get { return entity.HasComponent(CoreComponentIds.Transform); }
        }

        public Entitas.Entity AddTransform(CustomVector3 newPosition, CustomVector3 newScale, CustomVector3 newEulerAngles)
        {
            var component = new TransformComponent();
            component.position = newPosition;
            component.scale = newScale;
            component.eulerAngles = newEulerAngles;
            return entity.AddComponent(CoreComponentIds.Transform, component);
        }

        public Entitas.Entity ReplaceTransform(CustomVector3 newPosition, CustomVector3 newScale, CustomVector3 newEulerAngles)
        {
            var component = new TransformComponent();
            component.position = newPosition;
            component.scale = newScale;
            component.eulerAngles = newEulerAngles;
            return entity.ReplaceComponent(CoreComponentIds.Transform, component);
        }

        public Entitas.Entity RemoveTransform()
        {
            return entity.RemoveComponent(CoreComponentIds.Transform);
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherTransform;

    public static Entitas.IMatcher Transform
    {
        get
        {
            if (_matcherTransform == null)
            {
                _matcherTransform = Entitas.Matcher.AllOf(CoreComponentIds.Transform);
            }
            return _matcherTransform;
        }
    }
}
