using System.Collections.Generic;

/// <summary>
/// One challenge level of the catalog (or of the daily set): its id, its star count and the
/// patterns it is built from, in order.
/// </summary>
public class ChallengeData
{
    public int id;
    public int star;
    public List<ChallengePatternData> challengePatternData;
}
