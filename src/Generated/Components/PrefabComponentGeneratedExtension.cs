// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class PrefabComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public PrefabComponent prefab => (PrefabComponent)entity.GetComponent(CoreComponentIds.Prefab);
        public Entitas.Entity AddPrefab(string newName) => entity.AddComponent(CoreComponentIds.Prefab, new PrefabComponent { name = newName });
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher Prefab { get; } = Entitas.Matcher.AllOf(CoreComponentIds.Prefab);
}
