// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class HighScoreComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public HighScoreComponent highScore
        {
            get { return (HighScoreComponent)entity.GetComponent(UiComponentIds.HighScore); }
        }

        public bool hasHighScore
        {
            get { return entity.HasComponent(UiComponentIds.HighScore); }
        }

        public Entitas.Entity AddHighScore(int newValue)
        {
            var component = new HighScoreComponent();
            component.value = newValue;
            return entity.AddComponent(UiComponentIds.HighScore, component);
        }

        public Entitas.Entity ReplaceHighScore(int newValue)
        {
            var component = new HighScoreComponent();
            component.value = newValue;
            return entity.ReplaceComponent(UiComponentIds.HighScore, component);
        }

        public Entitas.Entity RemoveHighScore()
        {
            return entity.RemoveComponent(UiComponentIds.HighScore);
        }
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity highScoreEntity
        {
            get { return pool.GetGroup(UiMatcher.HighScore).GetSingleEntity(); }
        }

        public HighScoreComponent highScore
        {
            get { return pool.highScoreEntity.highScore; }
        }

        public bool hasHighScore
        {
            get { return pool.highScoreEntity != null; }
        }

        public Entitas.Entity ReplaceHighScore(int newValue)
        {
            var entity = pool.highScoreEntity;
            if (entity == null)
            {
                return pool.CreateEntity().AddHighScore(newValue);
            }
            return entity.ReplaceHighScore(newValue);
        }
    }
}

public partial class UiMatcher
{
    static Entitas.IMatcher _matcherHighScore;

    public static Entitas.IMatcher HighScore
    {
        get
        {
            if (_matcherHighScore == null)
            {
                _matcherHighScore = Entitas.Matcher.AllOf(UiComponentIds.HighScore);
            }
            return _matcherHighScore;
        }
    }
}
