// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class ChallengeStarRulerComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public ChallengeStarRulerComponent challengeStarRuler => (ChallengeStarRulerComponent)entity.GetComponent(CoreComponentIds.ChallengeStarRuler);
        public Entitas.Entity AddChallengeStarRuler(int newDepth, bool newIsEnabled, int newCount) => entity.AddComponent(CoreComponentIds.ChallengeStarRuler, new ChallengeStarRulerComponent { depth = newDepth, isEnabled = newIsEnabled, count = newCount });
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher ChallengeStarRuler { get; } = Entitas.Matcher.AllOf(CoreComponentIds.ChallengeStarRuler);
}
