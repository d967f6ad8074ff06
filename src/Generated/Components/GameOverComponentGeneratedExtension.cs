// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class GameOverComponentGeneratedExtension
{
    /// <summary>
    /// One shared instance marks game over on any entity, so flagging allocates nothing.
    /// </summary>
    static readonly GameOverComponent gameOverComponent = new GameOverComponent();

    extension(Entitas.Entity entity)
    {
        public bool isGameOver => entity.HasComponent(CoreComponentIds.GameOver);

        // The flag is added only if absent and removed only if present, so repeated
        // IsGameOver(true) calls attach it once. The entity is returned for chaining.
        public Entitas.Entity IsGameOver(bool value)
        {
            if (value && !entity.isGameOver)
            {
                entity.AddComponent(CoreComponentIds.GameOver, gameOverComponent);
            }
            else if (!value && entity.isGameOver)
            {
                entity.RemoveComponent(CoreComponentIds.GameOver);
            }
            return entity;
        }
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity gameOverEntity => pool.GetGroup(CoreMatcher.GameOver).GetSingleEntity();
        // The pool counts as game over whenever any single entity carries the flag. It becomes
        // false again only after that flag is removed.
        public bool isGameOver => pool.gameOverEntity != null;
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher GameOver { get; } = Entitas.Matcher.AllOf(CoreComponentIds.GameOver);
}
