/// <summary>
/// Kind of challenge level; NORMAL is the default and the first grid of the challenge menu.
/// </summary>
public enum ChallengeType
{
    NORMAL = 0,
    HARD,
    DAILY
}
