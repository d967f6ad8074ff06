// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class ExplosionComponentGeneratedExtension
{
    static readonly ExplosionComponent explosionComponent = new ExplosionComponent();

    extension(Entitas.Entity entity)
    {
        public bool isExplosion
        {
            get { return entity.HasComponent(CoreComponentIds.Explosion); }
        }

        public Entitas.Entity IsExplosion(bool value)
        {
            if (value != entity.isExplosion)
            {
                if (value)
                {
                    entity.AddComponent(CoreComponentIds.Explosion, explosionComponent);
                }
                else
                {
                    entity.RemoveComponent(CoreComponentIds.Explosion);
                }
            }
            return entity;
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherExplosion;

    public static Entitas.IMatcher Explosion
    {
        get
        {
            if (_matcherExplosion == null)
            {
                _matcherExplosion = Entitas.Matcher.AllOf(CoreComponentIds.Explosion);
            }
            return _matcherExplosion;
        }
    }
}
