/// <summary>
/// One piece of a level or a saved run. pieceID indexes the prefabs of its pieceType; color and
/// velocity may be absent (null).
/// </summary>
public class PieceData
{
    public int pieceID;
    public PieceType pieceType;
    public CustomVector3 position;
    public CustomVector3 scale;
    public CustomVector3 eulerAngles;
    public CustomVector3 color;
    public CustomVector3 velocity;
    public float angularVelocity;
}
