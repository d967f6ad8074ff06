// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class ChallengeComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public ChallengeComponent challenge
        {
            get { return (ChallengeComponent)entity.GetComponent(CoreComponentIds.Challenge); }
        }

        public bool hasChallenge
        {
            get { return entity.HasComponent(CoreComponentIds.Challenge); }
        }

        public Entitas.Entity AddChallenge(ChallengeData newData, ChallengeType newType)
        {
            var component = new ChallengeComponent();
            component.data = newData;
            component.type = newType;
            return entity.AddComponent(CoreComponentIds.Challenge, component);
        }

        public Entitas.Entity ReplaceChallenge(ChallengeData newData, ChallengeType newType)
        {
            var component = new ChallengeComponent();
            component.data = newData;
            component.type = newType;
            return entity.ReplaceComponent(CoreComponentIds.Challenge, component);
        }

        public Entitas.Entity RemoveChallenge()
        {
            return entity.RemoveComponent(CoreComponentIds.Challenge);
        }
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity challengeEntity
        {
            get { return pool.GetGroup(CoreMatcher.Challenge).GetSingleEntity(); }
        }

        public ChallengeComponent challenge
        {
            get { return pool.challengeEntity.challenge; }
        }

        public bool hasChallenge
        {
            get { return pool.challengeEntity != null; }
        }

        public Entitas.Entity ReplaceChallenge(ChallengeData newData, ChallengeType newType)
        {
            var entity = pool.challengeEntity;
            if (entity == null)
            {
                return pool.CreateEntity().AddChallenge(newData, newType);
            }
            return entity.ReplaceChallenge(newData, newType);
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherChallenge;

    public static Entitas.IMatcher Challenge
    {
        get
        {
            if (_matcherChallenge == null)
            {
                _matcherChallenge = Entitas.Matcher.AllOf(CoreComponentIds.Challenge);
            }
            return _matcherChallenge;
        }
    }
}
