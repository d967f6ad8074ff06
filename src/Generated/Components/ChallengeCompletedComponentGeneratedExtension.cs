// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class ChallengeCompletedComponentGeneratedExtension
{
    static readonly ChallengeCompletedComponent challengeCompletedComponent = new ChallengeCompletedComponent();

    extension(Entitas.Entity entity)
    {
        public bool isChallengeCompleted
        {
            get { return entity.HasComponent(CoreComponentIds.ChallengeCompleted); }
        }

        public Entitas.Entity IsChallengeCompleted(bool value)
        {
            if (value != entity.isChallengeCompleted)
            {
                if (value)
                {
                    entity.AddComponent(CoreComponentIds.ChallengeCompleted, challengeCompletedComponent);
                }
                else
                {
                    entity.RemoveComponent(CoreComponentIds.ChallengeCompleted);
                }
            }
            return entity;
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherChallengeCompleted;

    public static Entitas.IMatcher ChallengeCompleted
    {
        get
        {
            if (_matcherChallengeCompleted == null)
            {
                _matcherChallengeCompleted = Entitas.Matcher.AllOf(CoreComponentIds.ChallengeCompleted);
            }
            return _matcherChallengeCompleted;
        }
    }
}
