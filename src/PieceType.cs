/// <summary>
/// A plain block, or an objective (the target) that must not be lost.
/// </summary>
public enum PieceType
{
    PIECE,
    OBJECTIVE
}
