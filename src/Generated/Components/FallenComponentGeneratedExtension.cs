// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class FallenComponentGeneratedExtension
{
    static readonly FallenComponent fallenComponent = new FallenComponent();

    extension(Entitas.Entity entity)
    {
        public bool isFallen
        {
            get { return entity.HasComponent(CoreComponentIds.Fallen); }
        }

        public Entitas.Entity IsFallen(bool value)
        {
            if (value != entity.isFallen)
            {
                if (value)
                {
                    entity.AddComponent(CoreComponentIds.Fallen, fallenComponent);
                }
                else
                {
                    entity.RemoveComponent(CoreComponentIds.Fallen);
                }
            }
            return entity;
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherFallen;

    public static Entitas.IMatcher Fallen
    {
        get
        {
            if (_matcherFallen == null)
            {
                _matcherFallen = Entitas.Matcher.AllOf(CoreComponentIds.Fallen);
            }
            return _matcherFallen;
        }
    }
}
