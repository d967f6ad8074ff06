// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class SkinComponentGeneratedExtension
{
    static readonly SkinComponent skinComponent = new SkinComponent();

    extension(Entitas.Entity entity)
    {
        public bool isSkin => entity.HasComponent(CoreComponentIds.Skin);

        public Entitas.Entity IsSkin(bool value)
        {
            if (value && !entity.isSkin)
            {
                entity.AddComponent(CoreComponentIds.Skin, skinComponent);
            }
            else if (!value && entity.isSkin)
            {
                entity.RemoveComponent(CoreComponentIds.Skin);
            }
            return entity;
        }
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher Skin { get; } = Entitas.Matcher.AllOf(CoreComponentIds.Skin);
}
