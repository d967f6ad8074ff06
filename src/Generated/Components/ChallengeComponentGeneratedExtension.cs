// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class ChallengeComponentGeneratedExtension
{
    /// <summary>
    /// Entity-side accessors for the Challenge component, stored at index
    /// CoreComponentIds.Challenge (0) of the core pool.
    /// </summary>
    extension(Entitas.Entity entity)
    {
        public ChallengeComponent challenge => (ChallengeComponent)entity.GetComponent(CoreComponentIds.Challenge);
        // Each call builds a new ChallengeComponent from the given data and type, and the entity
        // is passed back so further calls can be chained.
        public Entitas.Entity AddChallenge(ChallengeData newData, ChallengeType newType) => entity.AddComponent(CoreComponentIds.Challenge, new ChallengeComponent { data = newData, type = newType });
    }

    extension(Entitas.Pool pool)
    {
        // Takes the single entity of the Challenge group, so the core pool is expected to hold
        // only one challenge entity.
        public Entitas.Entity challengeEntity => pool.GetGroup(CoreMatcher.Challenge).GetSingleEntity();
        public ChallengeComponent challenge => pool.challengeEntity.challenge;
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher Challenge { get; } = Entitas.Matcher.AllOf(CoreComponentIds.Challenge);
}
