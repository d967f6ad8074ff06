// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class DailyChallengeBonusComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public DailyChallengeBonusComponent dailyChallengeBonus
        {
            get { return (DailyChallengeBonusComponent)entity.GetComponent(UiComponentIds.DailyChallengeBonus); }
        }

        public bool hasDailyChallengeBonus
        {
            get { return entity.HasComponent(UiComponentIds.DailyChallengeBonus); }
        }

        public Entitas.Entity AddDailyChallengeBonus(int newLevel)
        {
            var component = new DailyChallengeBonusComponent();
            component.level = newLevel;
            return entity.AddComponent(UiComponentIds.DailyChallengeBonus, component);
        }

        public Entitas.Entity ReplaceDailyChallengeBonus(int newLevel)
        {
            var component = new DailyChallengeBonusComponent();
            component.level = newLevel;
            return entity.ReplaceComponent(UiComponentIds.DailyChallengeBonus, component);
        }

        public Entitas.Entity RemoveDailyChallengeBonus()
        {
            return entity.RemoveComponent(UiComponentIds.DailyChallengeBonus);
        }
    }
}

public partial class UiMatcher
{
    static Entitas.IMatcher _matcherDailyChallengeBonus;

    public static Entitas.IMatcher DailyChallengeBonus
    {
        get
        {
            if (_matcherDailyChallengeBonus == null)
            {
                _matcherDailyChallengeBonus = Entitas.Matcher.AllOf(UiComponentIds.DailyChallengeBonus);
            }
            return _matcherDailyChallengeBonus;
        }
    }
}
