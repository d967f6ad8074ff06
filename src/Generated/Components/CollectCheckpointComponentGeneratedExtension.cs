// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class CollectCheckpointComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public CollectCheckpointComponent collectCheckpoint => (CollectCheckpointComponent)entity.GetComponent(CoreComponentIds.CollectCheckpoint);
        public Entitas.Entity AddCollectCheckpoint(int newId) => entity.AddComponent(CoreComponentIds.CollectCheckpoint, new CollectCheckpointComponent { id = newId });
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher CollectCheckpoint { get; } = Entitas.Matcher.AllOf(CoreComponentIds.CollectCheckpoint);
}
