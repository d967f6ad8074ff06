/// <summary>
/// The achievements the game reports progress on.
/// </summary>
public enum AchievementType
{
    SCORE,
    STAR,
    DAILY_CHALLENGE
}
