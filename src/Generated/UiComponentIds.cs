// Entitas generated layer for the components in src/, in the shape of the code generator's output.

/// <summary>
/// Component indices of the Ui pool.
/// </summary>
public static class UiComponentIds
{
    public const int ChallengeInfo = 0;
    public const int CustomPopup = 1;
    public const int DailyChallengeBonus = 2;
    public const int EndlessInfo = 3;
    public const int HighScore = 4;
    public const int Score = 5;
    public const int Star = 6;
    public const int TriggerFinishChallenge = 7;
    public const int TriggerLastCall = 8;

    public const int TotalComponents = 9;
}
