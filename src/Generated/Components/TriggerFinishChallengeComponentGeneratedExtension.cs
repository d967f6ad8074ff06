// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class TriggerFinishChallengeComponentGeneratedExtension
{
    static readonly TriggerFinishChallengeComponent triggerFinishChallengeComponent = new TriggerFinishChallengeComponent();

    extension(Entitas.Entity entity)
    {
        public bool isTriggerFinishChallenge
        {
            get { return entity.HasComponent(UiComponentIds.TriggerFinishChallenge); }
        }

        public Entitas.Entity IsTriggerFinishChallenge(bool value)
        {
            if (value != entity.isTriggerFinishChallenge)
            {
                if (value)
                {
                    entity.AddComponent(UiComponentIds.TriggerFinishChallenge, triggerFinishChallengeComponent);
                }
                else
                {
                    entity.RemoveComponent(UiComponentIds.TriggerFinishChallenge);
                }
            }
            return entity;
        }
    }
}

public partial class UiMatcher
{
    static Entitas.IMatcher _matcherTriggerFinishChallenge;

    public static Entitas.IMatcher TriggerFinishChallenge
    {
        get
        {
            if (_matcherTriggerFinishChallenge == null)
            {
                _matcherTriggerFinishChallenge = Entitas.Matcher.AllOf(UiComponentIds.TriggerFinishChallenge);
            }
            return _matcherTriggerFinishChallenge;
        }
    }
}
