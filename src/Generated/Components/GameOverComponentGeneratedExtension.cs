// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class GameOverComponentGeneratedExtension
{
    static readonly GameOverComponent gameOverComponent = new GameOverComponent();

    extension(Entitas.Entity entity)
    {
        public bool isGameOver
        {
            get { return entity.HasComponent(CoreComponentIds.GameOver); }
        }

        public Entitas.Entity IsGameOver(bool value)
        {
            if (value != entity.isGameOver)
            {
                if (value)
                {
                    entity.AddComponent(CoreComponentIds.GameOver, gameOverComponent);
                }
                else
                {
                    entity.RemoveComponent(CoreComponentIds.GameOver);
                }
            }
            return entity;
        }
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity gameOverEntity
        {
            get { return pool.GetGroup(CoreMatcher.GameOver).GetSingleEntity(); }
        }

        public bool isGameOver
        {
            get { return pool.gameOverEntity != null; }
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherGameOver;

    public static Entitas.IMatcher GameOver
    {
        get
        {
            if (_matcherGameOver == null)
            {
                _matcherGameOver = Entitas.Matcher.AllOf(CoreComponentIds.GameOver);
            }
            return _matcherGameOver;
        }
    }
}
