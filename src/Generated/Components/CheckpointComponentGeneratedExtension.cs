// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class CheckpointComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public CheckpointComponent checkpoint
        {
            get { return (CheckpointComponent)entity.GetComponent(CoreComponentIds.Checkpoint); }
        }

        public bool hasCheckpoint
        {
            get { return entity.HasComponent(CoreComponentIds.Checkpoint); }
        }

        public Entitas.Entity AddCheckpoint(int newId, int newDistance, int newReward)
        {
            var component = new CheckpointComponent();
            component.id = newId;
            component.distance = newDistance;
            component.reward = newReward;
            return entity.AddComponent(CoreComponentIds.Checkpoint, component);
        }

        public Entitas.Entity ReplaceCheckpoint(int newId, int newDistance, int newReward)
        {
            var component = new CheckpointComponent();
            component.id = newId;
            component.distance = newDistance;
            component.reward = newReward;
            return entity.ReplaceComponent(CoreComponentIds.Checkpoint, component);
        }

        public Entitas.Entity RemoveCheckpoint()
        {
            return entity.RemoveComponent(CoreComponentIds.Checkpoint);
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherCheckpoint;

    public static Entitas.IMatcher Checkpoint
    {
        get
        {
            if (_matcherCheckpoint == null)
            {
                _matcherCheckpoint = Entitas.Matcher.AllOf(CoreComponentIds.Checkpoint);
            }
            return _matcherCheckpoint;
        }
    }
}
