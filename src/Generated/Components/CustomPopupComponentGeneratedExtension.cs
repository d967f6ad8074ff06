// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class CustomPopupComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public CustomPopupComponent customPopup => (CustomPopupComponent)entity.GetComponent(UiComponentIds.CustomPopup);
        // Both methods store the header and context in a new component instance. Replace does not
        // modify the attached object, so earlier references keep the old text.
        public Entitas.Entity AddCustomPopup(string newHeader, string newContext) => entity.AddComponent(UiComponentIds.CustomPopup, new CustomPopupComponent { header = newHeader, context = newContext });
        public Entitas.Entity ReplaceCustomPopup(string newHeader, string newContext) => entity.ReplaceComponent(UiComponentIds.CustomPopup, new CustomPopupComponent { header = newHeader, context = newContext });
    }

    extension(Entitas.Pool pool)
    {
        // The popup is looked up as the single entity matching UiMatcher.CustomPopup. A null
        // result means no popup entity exists yet, which ReplaceCustomPopup depends on.
        public Entitas.Entity customPopupEntity => pool.GetGroup(UiMatcher.CustomPopup).GetSingleEntity();
        // Dereferences customPopupEntity directly, so callers must know the popup entity exists.
        public CustomPopupComponent customPopup => pool.customPopupEntity.customPopup;

        // The first call with no popup entity creates one and adds the header and context. Every
        // later call rewrites that same entity, so the pool never gains a second popup entity this
        // way.
        public Entitas.Entity ReplaceCustomPopup(string newHeader, string newContext)
        {
            var entity = pool.customPopupEntity;
            return entity == null ? pool.CreateEntity().AddCustomPopup(newHeader, newContext) : entity.ReplaceCustomPopup(newHeader, newContext);
        }
    }
}

public partial class UiMatcher
{
    public static Entitas.IMatcher CustomPopup { get; } = Entitas.Matcher.AllOf(UiComponentIds.CustomPopup);
}
