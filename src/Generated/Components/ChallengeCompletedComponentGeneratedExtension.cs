// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class ChallengeCompletedComponentGeneratedExtension
{
    /// <summary>
    /// One shared instance is attached to every entity flagged as challenge-completed, so setting
    /// the flag allocates nothing and isChallengeCompleted reports only whether the component is
    /// present.
    /// </summary>
    static readonly ChallengeCompletedComponent challengeCompletedComponent = new ChallengeCompletedComponent();

    extension(Entitas.Entity entity)
    {
        public bool isChallengeCompleted => entity.HasComponent(CoreComponentIds.ChallengeCompleted);

        // The component is added or removed only when the state actually changes: calling
        // IsChallengeCompleted(true) twice attaches it once, and false on an unflagged entity does
        // nothing. The entity is returned so calls can be chained.
        public Entitas.Entity IsChallengeCompleted(bool value)
        {
            if (value && !entity.isChallengeCompleted)
            {
                entity.AddComponent(CoreComponentIds.ChallengeCompleted, challengeCompletedComponent);
            }
            else if (!value && entity.isChallengeCompleted)
            {
                entity.RemoveComponent(CoreComponentIds.ChallengeCompleted);
            }
            return entity;
        }
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher ChallengeCompleted { get; } = Entitas.Matcher.AllOf(CoreComponentIds.ChallengeCompleted);
}
