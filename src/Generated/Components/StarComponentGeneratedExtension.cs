// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class StarComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public StarComponent star
        {
            get { return (StarComponent)entity.GetComponent(UiComponentIds.Star); }
        }

        public bool hasStar
        {
            get { return entity.HasComponent(UiComponentIds.Star); }
        }

        public Entitas.Entity AddStar(int newValue)
        {
            var component = new StarComponent();
            component.value = newValue;
            return entity.AddComponent(UiComponentIds.Star, component);
        }

        public Entitas.Entity ReplaceStar(int newValue)
        {
            var component = new StarComponent();
            component.value = newValue;
            return entity.ReplaceComponent(UiComponentIds.Star, component);
        }

        public Entitas.Entity RemoveStar()
        {
            return entity.RemoveComponent(UiComponentIds.Star);
        }
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity starEntity
        {
            get { return pool.GetGroup(UiMatcher.Star).GetSingleEntity(); }
        }

        public StarComponent star
        {
            get { return pool.starEntity.star; }
        }

        public bool hasStar
        {
            get { return pool.starEntity != null; }
        }

        public Entitas.Entity ReplaceStar(int newValue)
        {
            var entity = pool.starEntity;
            if (entity == null)
            {
                return pool.CreateEntity().AddStar(newValue);
            }
            return entity.ReplaceStar(newValue);
        }
    }
}

public partial class UiMatcher
{
    static Entitas.IMatcher _matcherStar;

    public static Entitas.IMatcher Star
    {
        get
        {
            if (_matcherStar == null)
            {
                _matcherStar = Entitas.Matcher.AllOf(UiComponentIds.Star);
            }
            return _matcherStar;
        }
    }
}
