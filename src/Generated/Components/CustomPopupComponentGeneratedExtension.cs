// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class CustomPopupComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public CustomPopupComponent customPopup
        {
            get { return (CustomPopupComponent)entity.GetComponent(UiComponentIds.CustomPopup); }
        }

        public bool hasCustomPopup
        {
            get { return entity.HasComponent(UiComponentIds.CustomPopup); }
        }

        public Entitas.Entity AddCustomPopup(string newHeader, string newContext)
        {
            var component = new CustomPopupComponent();
            component.header = newHeader;
            component.context = newContext;
            return entity.AddComponent(UiComponentIds.CustomPopup, component);
        }

        public Entitas.Entity ReplaceCustomPopup(string newHeader, string newContext)
        {
            var component = new CustomPopupComponent();
            component.header = newHeader;
            component.context = newContext;
            return entity.ReplaceComponent(UiComponentIds.CustomPopup, component);
        }

        public Entitas.Entity RemoveCustomPopup()
        {
            return entity.RemoveComponent(UiComponentIds.CustomPopup);
        }
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity customPopupEntity
        {
            get { return pool.GetGroup(UiMatcher.CustomPopup).GetSingleEntity(); }
        }

        public CustomPopupComponent customPopup
        {
            get { return pool.customPopupEntity.customPopup; }
        }

        public bool hasCustomPopup
        {
            get { return pool.customPopupEntity != null; }
        }

        public Entitas.Entity ReplaceCustomPopup(string newHeader, string newContext)
        {
            var entity = pool.customPopupEntity;
            if (entity == null)
            {
                return pool.CreateEntity().AddCustomPopup(newHeader, newContext);
            }
            return entity.ReplaceCustomPopup(newHeader, newContext);
        }
    }
}

public partial class UiMatcher
{
    static Entitas.IMatcher _matcherCustomPopup;

    public static Entitas.IMatcher CustomPopup
    {
        get
        {
            if (_matcherCustomPopup == null)
            {
                _matcherCustomPopup = Entitas.Matcher.AllOf(UiComponentIds.CustomPopup);
            }
            return _matcherCustomPopup;
        }
    }
}
