// Entitas generated layer for the components in src/, in the shape of the code generator's output.

using UnityEngine;

public static class ViewComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public ViewComponent view => (ViewComponent)entity.GetComponent(CoreComponentIds.View);
        public Entitas.Entity AddView(GameObject newGameObject) => entity.AddComponent(CoreComponentIds.View, new ViewComponent { gameObject = newGameObject });
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher View { get; } = Entitas.Matcher.AllOf(CoreComponentIds.View);
}
