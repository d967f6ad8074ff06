// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class SkinComponentGeneratedExtension
{
    static readonly SkinComponent skinComponent = new SkinComponent();

    extension(Entitas.Entity entity)
    {
        public bool isSkin
        {
            get { return entity.HasComponent(CoreComponentIds.Skin); }
        }

        public Entitas.Entity IsSkin(bool value)
        {
            if (value != entity.isSkin)
            {
                if (value)
                {
                    entity.AddComponent(CoreComponentIds.Skin, skinComponent);
                }
                else
                {
                    entity.RemoveComponent(CoreComponentIds.Skin);
                }
            }
            return entity;
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherSkin;

    public static Entitas.IMatcher Skin
    {
        get
        {
            if (_matcherSkin == null)
            {
                _matcherSkin = Entitas.Matcher.AllOf(CoreComponentIds.Skin);
            }
            return _matcherSkin;
        }
    }
}
