// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class ChallengeInfoComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public ChallengeInfoComponent challengeInfo => (ChallengeInfoComponent)entity.GetComponent(UiComponentIds.ChallengeInfo);
        // Each call builds a new component from the three values. ReplaceChallengeInfo swaps in a
        // fresh instance rather than editing the attached one, so a reference to the old component
        // keeps its old values.
        public Entitas.Entity AddChallengeInfo(int newLevel, ChallengeType newType, int newStarCount) => entity.AddComponent(UiComponentIds.ChallengeInfo, new ChallengeInfoComponent { level = newLevel, type = newType, starCount = newStarCount });
        public Entitas.Entity ReplaceChallengeInfo(int newLevel, ChallengeType newType, int newStarCount) => entity.ReplaceComponent(UiComponentIds.ChallengeInfo, new ChallengeInfoComponent { level = newLevel, type = newType, starCount = newStarCount });
    }

    extension(Entitas.Pool pool)
    {
        // ChallengeInfo is treated as a single entity per pool, found through the UiMatcher group.
        // The null check in ReplaceChallengeInfo relies on GetSingleEntity returning null when
        // nothing matches.
        public Entitas.Entity challengeInfoEntity => pool.GetGroup(UiMatcher.ChallengeInfo).GetSingleEntity();
        // Reads straight off challengeInfoEntity, so the entity must already exist.
        public ChallengeInfoComponent challengeInfo => pool.challengeInfoEntity.challengeInfo;

        // With no match, ReplaceChallengeInfo(3, type, 2) creates an entity holding level 3 and 2
        // stars. A later call with level 4 updates that same entity instead of making a second
        // one.
        public Entitas.Entity ReplaceChallengeInfo(int newLevel, ChallengeType newType, int newStarCount)
        {
            var entity = pool.challengeInfoEntity;
            return entity == null ? pool.CreateEntity().AddChallengeInfo(newLevel, newType, newStarCount) : entity.ReplaceChallengeInfo(newLevel, newType, newStarCount);
        }
    }
}

public partial class UiMatcher
{
    public static Entitas.IMatcher ChallengeInfo { get; } = Entitas.Matcher.AllOf(UiComponentIds.ChallengeInfo);
}
