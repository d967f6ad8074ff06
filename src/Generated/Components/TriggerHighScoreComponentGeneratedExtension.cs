// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class TriggerHighScoreComponentGeneratedExtension
{
    static readonly TriggerHighScoreComponent triggerHighScoreComponent = new TriggerHighScoreComponent();

    extension(Entitas.Entity entity)
    {
        public bool isTriggerHighScore => entity.HasComponent(CoreComponentIds.TriggerHighScore);

        public Entitas.Entity IsTriggerHighScore(bool value)
        {
            if (value && !entity.isTriggerHighScore)
            {
                entity.AddComponent(CoreComponentIds.TriggerHighScore, triggerHighScoreComponent);
            }
            else if (!value && entity.isTriggerHighScore)
            {
                entity.RemoveComponent(CoreComponentIds.TriggerHighScore);
            }
            return entity;
        }
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher TriggerHighScore { get; } = Entitas.Matcher.AllOf(CoreComponentIds.TriggerHighScore);
}
