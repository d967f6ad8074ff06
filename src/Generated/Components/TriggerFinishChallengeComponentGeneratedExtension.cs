// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class TriggerFinishChallengeComponentGeneratedExtension
{
    /// <summary>
    /// One instance is added to every entity that gets the flag, so any state in it is shared by
    /// all of them.
    /// </summary>
    static readonly TriggerFinishChallengeComponent triggerFinishChallengeComponent = new TriggerFinishChallengeComponent();

    extension(Entitas.Entity entity)
    {
        public bool isTriggerFinishChallenge => entity.HasComponent(UiComponentIds.TriggerFinishChallenge);

        // Adds only when absent and removes only when present, so setting the current value
        // changes nothing; it returns the entity for chaining.
        public Entitas.Entity IsTriggerFinishChallenge(bool value)
        {
            if (value && !entity.isTriggerFinishChallenge)
            {
                entity.AddComponent(UiComponentIds.TriggerFinishChallenge, triggerFinishChallengeComponent);
            }
            else if (!value && entity.isTriggerFinishChallenge)
            {
                entity.RemoveComponent(UiComponentIds.TriggerFinishChallenge);
            }
            return entity;
        }
    }
}

public partial class UiMatcher
{
    /// <summary>
    /// Matches entities carrying the flag, for groups and reactive triggers.
    /// </summary>
    public static Entitas.IMatcher TriggerFinishChallenge { get; } = Entitas.Matcher.AllOf(UiComponentIds.TriggerFinishChallenge);
}
