// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class ExplosionComponentGeneratedExtension
{
    /// <summary>
    /// Every entity marked as an explosion shares this one instance, so marking costs no
    /// allocation. isExplosion tests presence only.
    /// </summary>
    static readonly ExplosionComponent explosionComponent = new ExplosionComponent();

    extension(Entitas.Entity entity)
    {
        public bool isExplosion => entity.HasComponent(CoreComponentIds.Explosion);

        // The method acts only on a change of state: setting true twice adds once, and clearing an
        // unmarked entity is a no-op. It returns the entity for chaining.
        public Entitas.Entity IsExplosion(bool value)
        {
            if (value && !entity.isExplosion)
            {
                entity.AddComponent(CoreComponentIds.Explosion, explosionComponent);
            }
            else if (!value && entity.isExplosion)
            {
                entity.RemoveComponent(CoreComponentIds.Explosion);
            }
            return entity;
        }
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher Explosion { get; } = Entitas.Matcher.AllOf(CoreComponentIds.Explosion);
}
