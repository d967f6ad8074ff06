// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class PrefabComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public PrefabComponent prefab
        {
            get { return (PrefabComponent)entity.GetComponent(CoreComponentIds.Prefab); }
        }

        public bool hasPrefab
        {
            get { return entity.HasComponent(CoreComponentIds.Prefab); }
        }

        public Entitas.Entity AddPrefab(string newName)
        {
            var component = new PrefabComponent();
            component.name = newName;
            return entity.AddComponent(CoreComponentIds.Prefab, component);
        }

        public Entitas.Entity ReplacePrefab(string newName)
        {
            var component = new PrefabComponent();
            component.name = newName;
            return entity.ReplaceComponent(CoreComponentIds.Prefab, component);
        }

        public Entitas.Entity RemovePrefab()
        {
            return entity.RemoveComponent(CoreComponentIds.Prefab);
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherPrefab;

    public static Entitas.IMatcher Prefab
    {
        get
        {
            if (_matcherPrefab == null)
            {
                _matcherPrefab = Entitas.Matcher.AllOf(CoreComponentIds.Prefab);
            }
            return _matcherPrefab;
        }
    }
}
