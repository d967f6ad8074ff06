// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class ChallengeStarRulerComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public ChallengeStarRulerComponent challengeStarRuler
        {
            get { return (ChallengeStarRulerComponent)entity.GetComponent(CoreComponentIds.ChallengeStarRuler); }
        }

        public bool hasChallengeStarRuler
        {
            get { return entity.HasComponent(CoreComponentIds.ChallengeStarRuler); }
        }

        public Entitas.Entity AddChallengeStarRuler(int newDepth, bool newIsEnabled, int newCount)
        {
            var component = new ChallengeStarRulerComponent();
            component.depth = newDepth;
            component.isEnabled = newIsEnabled;
            component.count = newCount;
            return entity.AddComponent(CoreComponentIds.ChallengeStarRuler, component);
        }

        public Entitas.Entity ReplaceChallengeStarRuler(int newDepth, bool newIsEnabled, int newCount)
        {
            var component = new ChallengeStarRulerComponent();
            component.depth = newDepth;
            component.isEnabled = newIsEnabled;
            component.count = newCount;
            return entity.ReplaceComponent(CoreComponentIds.ChallengeStarRuler, component);
        }

        public Entitas.Entity RemoveChallengeStarRuler()
        {
            return entity.RemoveComponent(CoreComponentIds.ChallengeStarRuler);
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherChallengeStarRuler;

    public static Entitas.IMatcher ChallengeStarRuler
    {
        get
        {
            if (_matcherChallengeStarRuler == null)
            {
                _matcherChallengeStarRuler = Entitas.Matcher.AllOf(CoreComponentIds.ChallengeStarRuler);
            }
            return _matcherChallengeStarRuler;
        }
    }
}
