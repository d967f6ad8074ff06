// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class ChallengeInfoComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public ChallengeInfoComponent challengeInfo
        {
            get { return (ChallengeInfoComponent)entity.GetComponent(UiComponentIds.ChallengeInfo); }
        }

        public bool hasChallengeInfo
        {
            get { return entity.HasComponent(UiComponentIds.ChallengeInfo); }
        }

        public Entitas.Entity AddChallengeInfo(int newLevel, ChallengeType newType, int newStarCount)
        {
            var component = new ChallengeInfoComponent();
            component.level = newLevel;
            component.type = newType;
            component.starCount = newStarCount;
            return entity.AddComponent(UiComponentIds.ChallengeInfo, component);
        }

        public Entitas.Entity ReplaceChallengeInfo(int newLevel, ChallengeType newType, int newStarCount)
        {
            var component = new ChallengeInfoComponent();
            component.level = newLevel;
            component.type = newType;
            component.starCount = newStarCount;
            return entity.ReplaceComponent(UiComponentIds.ChallengeInfo, component);
        }

        public Entitas.Entity RemoveChallengeInfo()
        {
            return entity.RemoveComponent(UiComponentIds.ChallengeInfo);
        }
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity challengeInfoEntity
        {
            get { return pool.GetGroup(UiMatcher.ChallengeInfo).GetSingleEntity(); }
        }

        public ChallengeInfoComponent challengeInfo
        {
            get { return pool.challengeInfoEntity.challengeInfo; }
        }

        public bool hasChallengeInfo
        {
            get { return pool.challengeInfoEntity != null; }
        }

        public Entitas.Entity ReplaceChallengeInfo(int newLevel, ChallengeType newType, int newStarCount)
        {
            var entity = pool.challengeInfoEntity;
            if (entity == null)
            {
                return pool.CreateEntity().AddChallengeInfo(newLevel, newType, newStarCount);
            }
            return entity.ReplaceChallengeInfo(newLevel, newType, newStarCount);
        }
    }
}

public partial class UiMatcher
{
    static Entitas.IMatcher _matcherChallengeInfo;

    public static Entitas.IMatcher ChallengeInfo
    {
        get
        {
            if (_matcherChallengeInfo == null)
            {
                _matcherChallengeInfo = Entitas.Matcher.AllOf(UiComponentIds.ChallengeInfo);
            }
            return _matcherChallengeInfo;
        }
    }
}
