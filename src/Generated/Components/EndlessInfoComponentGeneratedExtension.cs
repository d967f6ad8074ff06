// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class EndlessInfoComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public EndlessInfoComponent endlessInfo
        {
            get { return (EndlessInfoComponent)entity.GetComponent(UiComponentIds.EndlessInfo); }
        }

        public bool hasEndlessInfo
        {
            get { return entity.HasComponent(UiComponentIds.EndlessInfo); }
        }

        public Entitas.Entity AddEndlessInfo(EndlessType newType)
        {
            var component = new EndlessInfoComponent();
            component.type = newType;
            return entity.AddComponent(UiComponentIds.EndlessInfo, component);
        }

        public Entitas.Entity ReplaceEndlessInfo(EndlessType newType)
        {
            var component = new EndlessInfoComponent();
            component.type = newType;
            return entity.ReplaceComponent(UiComponentIds.EndlessInfo, component);
        }

        public Entitas.Entity RemoveEndlessInfo()
        {
            return entity.RemoveComponent(UiComponentIds.EndlessInfo);
        }
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity endlessInfoEntity
        {
            get { return pool.GetGroup(UiMatcher.EndlessInfo).GetSingleEntity(); }
        }

        public EndlessInfoComponent endlessInfo
        {
            get { return pool.endlessInfoEntity.endlessInfo; }
        }

        public bool hasEndlessInfo
        {
            get { return pool.endlessInfoEntity != null; }
        }

        public Entitas.Entity ReplaceEndlessInfo(EndlessType newType)
        {
            var entity = pool.endlessInfoEntity;
            if (entity == null)
            {
                return pool.CreateEntity().AddEndlessInfo(newType);
            }
            return entity.ReplaceEndlessInfo(newType);
        }
    }
}

public partial class UiMatcher
{
    static Entitas.IMatcher _matcherEndlessInfo;

    public static Entitas.IMatcher EndlessInfo
    {
        get
        {
            if (_matcherEndlessInfo == null)
            {
                _matcherEndlessInfo = Entitas.Matcher.AllOf(UiComponentIds.EndlessInfo);
            }
            return _matcherEndlessInfo;
        }
    }
}
