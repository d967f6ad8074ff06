// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class CollectCheckpointComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public CollectCheckpointComponent collectCheckpoint
        {
            get { return (CollectCheckpointComponent)entity.GetComponent(CoreComponentIds.CollectCheckpoint); }
        }

        public bool hasCollectCheckpoint
        {
            get { return entity.HasComponent(CoreComponentIds.CollectCheckpoint); }
        }

        public Entitas.Entity AddCollectCheckpoint(int newId)
        {
            var component = new CollectCheckpointComponent();
            component.id = newId;
            return entity.AddComponent(CoreComponentIds.CollectCheckpoint, component);
        }

        public Entitas.Entity ReplaceCollectCheckpoint(int newId)
        {
            var component = new CollectCheckpointComponent();
            component.id = newId;
            return entity.ReplaceComponent(CoreComponentIds.CollectCheckpoint, component);
        }

        public Entitas.Entity RemoveCollectCheckpoint()
        {
            return entity.RemoveComponent(CoreComponentIds.CollectCheckpoint);
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherCollectCheckpoint;

    public static Entitas.IMatcher CollectCheckpoint
    {
        get
        {
            if (_matcherCollectCheckpoint == null)
            {
                _matcherCollectCheckpoint = Entitas.Matcher.AllOf(CoreComponentIds.CollectCheckpoint);
            }
            return _matcherCollectCheckpoint;
        }
    }
}
