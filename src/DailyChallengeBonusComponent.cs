/*
 * UI-pool component recording the level of a daily challenge bonus.
 */
using Entitas;

[Ui]
public class DailyChallengeBonusComponent : IComponent
{
    public int level;
}
