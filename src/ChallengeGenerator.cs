using System.Collections.Generic;

/// <summary>
/// A catalog of challenges, as stored in "ChallengeLevels/Challenges" and under the daily key.
/// Starts empty, so a new catalog can be filled with challengeData.Add.
/// </summary>
public class ChallengeGenerator
{
    public List<ChallengeData> challengeData = new List<ChallengeData>();
}
