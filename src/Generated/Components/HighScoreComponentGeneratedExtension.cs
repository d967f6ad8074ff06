// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class HighScoreComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public HighScoreComponent highScore => (HighScoreComponent)entity.GetComponent(UiComponentIds.HighScore);
        // A new component holding the value is built on every call. Replace installs it in place
        // of the old instance instead of changing the old value.
        public Entitas.Entity AddHighScore(int newValue) => entity.AddComponent(UiComponentIds.HighScore, new HighScoreComponent { value = newValue });
        public Entitas.Entity ReplaceHighScore(int newValue) => entity.ReplaceComponent(UiComponentIds.HighScore, new HighScoreComponent { value = newValue });
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity highScoreEntity => pool.GetGroup(UiMatcher.HighScore).GetSingleEntity();
        public HighScoreComponent highScore => pool.highScoreEntity.highScore;
        // Reports whether any entity matches UiMatcher.HighScore. This is a safe check before
        // reading highScore, which dereferences the entity directly.
        public bool hasHighScore => pool.highScoreEntity != null;

        // For example, ReplaceHighScore(120) with no entity creates one holding 120. A following
        // ReplaceHighScore(150) changes that same entity to 150 rather than adding another.
        public Entitas.Entity ReplaceHighScore(int newValue)
        {
            var entity = pool.highScoreEntity;
            return entity == null ? pool.CreateEntity().AddHighScore(newValue) : entity.ReplaceHighScore(newValue);
        }
    }
}

public partial class UiMatcher
{
    public static Entitas.IMatcher HighScore { get; } = Entitas.Matcher.AllOf(UiComponentIds.HighScore);
}
