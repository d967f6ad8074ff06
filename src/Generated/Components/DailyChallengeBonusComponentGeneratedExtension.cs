// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class DailyChallengeBonusComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public DailyChallengeBonusComponent dailyChallengeBonus => (DailyChallengeBonusComponent)entity.GetComponent(UiComponentIds.DailyChallengeBonus);
        public Entitas.Entity AddDailyChallengeBonus(int newLevel) => entity.AddComponent(UiComponentIds.DailyChallengeBonus, new DailyChallengeBonusComponent { level = newLevel });
    }
}

public partial class UiMatcher
{
    public static Entitas.IMatcher DailyChallengeBonus { get; } = Entitas.Matcher.AllOf(UiComponentIds.DailyChallengeBonus);
}
