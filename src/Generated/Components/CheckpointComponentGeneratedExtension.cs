// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class CheckpointComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public CheckpointComponent checkpoint => (CheckpointComponent)entity.GetComponent(CoreComponentIds.Checkpoint);
        public bool hasCheckpoint => entity.HasComponent(CoreComponentIds.Checkpoint);
        public Entitas.Entity AddCheckpoint(int newId, int newDistance, int newReward) => entity.AddComponent(CoreComponentIds.Checkpoint, new CheckpointComponent { id = newId, distance = newDistance, reward = newReward });
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher Checkpoint { get; } = Entitas.Matcher.AllOf(CoreComponentIds.Checkpoint);
}
