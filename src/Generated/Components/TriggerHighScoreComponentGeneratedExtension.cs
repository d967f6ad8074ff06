// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class TriggerHighScoreComponentGeneratedExtension
{
    static readonly TriggerHighScoreComponent triggerHighScoreComponent = new TriggerHighScoreComponent();

    extension(Entitas.Entity entity)
    {
        public bool isTriggerHighScore
        {
            get { return entity.HasComponent(CoreComponentIds.TriggerHighScore); }
        }

        public Entitas.Entity IsTriggerHighScore(bool value)
        {
            if (value != entity.isTriggerHighScore)
            {
                if (value)
                {
                    entity.AddComponent(CoreComponentIds.TriggerHighScore, triggerHighScoreComponent);
                }
                else
                {
                    entity.RemoveComponent(CoreComponentIds.TriggerHighScore);
                }
            }
            return entity;
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherTriggerHighScore;

    public static Entitas.IMatcher TriggerHighScore
    {
        get
        {
            if (_matcherTriggerHighScore == null)
            {
                _matcherTriggerHighScore = Entitas.Matcher.AllOf(CoreComponentIds.TriggerHighScore);
            }
            return _matcherTriggerHighScore;
        }
    }
}
