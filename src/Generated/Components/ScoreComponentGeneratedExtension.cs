// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class ScoreComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public ScoreComponent score
        {
            get { return (ScoreComponent)entity.GetComponent(UiComponentIds.Score); }
        }

        public bool hasScore
        {
            get { return entity.HasComponent(UiComponentIds.Score); }
        }

        public Entitas.Entity AddScore(int newValue)
        {
            var component = new ScoreComponent();
            component.value = newValue;
            return entity.AddComponent(UiComponentIds.Score, component);
        }

        public Entitas.Entity ReplaceScore(int newValue)
        {
            var component = new ScoreComponent();
            component.value = newValue;
            return entity.ReplaceComponent(UiComponentIds.Score, component);
        }

        public Entitas.Entity RemoveScore()
        {
            return entity.RemoveComponent(UiComponentIds.Score);
        }
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity scoreEntity
        {
            get { return pool.GetGroup(UiMatcher.Score).GetSingleEntity(); }
        }

        public ScoreComponent score
        {
            get { return pool.scoreEntity.score; }
        }

        public bool hasScore
        {
            get { return pool.scoreEntity != null; }
        }

        public Entitas.Entity ReplaceScore(int newValue)
        {
            var entity = pool.scoreEntity;
            if (entity == null)
            {
                return pool.CreateEntity().AddScore(newValue);
            }
            return entity.ReplaceScore(newValue);
        }
    }
}

public partial class UiMatcher
{
    static Entitas.IMatcher _matcherScore;

    public static Entitas.IMatcher Score
    {
        get
        {
            if (_matcherScore == null)
            {
                _matcherScore = Entitas.Matcher.AllOf(UiComponentIds.Score);
            }
            return _matcherScore;
        }
    }
}
