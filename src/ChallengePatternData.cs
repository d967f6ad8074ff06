/// <summary>
/// One part of a challenge level: an endless level number and which of its two patterns to use.
/// </summary>
public class ChallengePatternData
{
    public int challenge;
    public int challengePattern;
}
