using System.Collections.Generic;

/// <summary>
/// One level layout, as the level editor writes it and "EndlessLevels/level_N" holds it.
/// </summary>
public class LevelData
{
    public List<PieceData> pieces = new List<PieceData>();
}
