// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class DailyChallengeBonusComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public DailyChallengeBonusComponent dailyChallengeBonus => (DailyChallengeBonusComponent)entity.GetComponent(UiComponentIds.DailyChallengeBonus);
        public bool hasDailyChallengeBonus => entity.HasComponent(UiComponentIds.DailyChallengeBonus);
        public Entitas.Entity AddDailyChallengeBonus(int newLevel) => entity.AddComponent(UiComponentIds.DailyChallengeBonus, new DailyChallengeBonusComponent { level = newLevel });
        public Entitas.Entity ReplaceDailyChallengeBonus(int newLevel) => entity.ReplaceComponent(UiComponentIds.DailyChallengeBonus, new DailyChallengeBonusComponent { level = newLevel });
        public Entitas.Entity RemoveDailyChallengeBonus() => entity.RemoveComponent(UiComponentIds.DailyChallengeBonus);
    }
}

public partial class UiMatcher
{
    public static Entitas.IMatcher DailyChallengeBonus { get; } = Entitas.Matcher.AllOf(UiComponentIds.DailyChallengeBonus);
}
