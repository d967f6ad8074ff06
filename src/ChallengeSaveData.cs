using System.Collections.Generic;

/// <summary>
/// Best star count (0 to 3) per challenge, keyed "challenge" + id. Starts empty.
/// </summary>
public class ChallengeSaveData
{
    public Dictionary<string, int> data = new Dictionary<string, int>();
}
