// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

using UnityEngine;

public static class ViewComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public ViewComponent view
        {
            get { return (ViewComponent)entity.GetComponent(CoreComponentIds.View); }
        }

        public bool hasView
        {
            get { return entity.HasComponent(CoreComponentIds.View); }
        }

        public Entitas.Entity AddView(GameObject newGameObject)
        {
            var component = new ViewComponent();
            component.gameObject = newGameObject;
            return entity.AddComponent(CoreComponentIds.View, component);
        }

        public Entitas.Entity ReplaceView(GameObject newGameObject)
        {
            var component = new ViewComponent();
            component.gameObject = newGameObject;
            return entity.ReplaceComponent(CoreComponentIds.View, component);
        }

        public Entitas.Entity RemoveView()
        {
            return entity.RemoveComponent(CoreComponentIds.View);
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherView;

    public static Entitas.IMatcher View
    {
        get
        {
            if (_matcherView == null)
            {
                _matcherView = Entitas.Matcher.AllOf(CoreComponentIds.View);
            }
            return _matcherView;
        }
    }
}
