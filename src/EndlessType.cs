/// <summary>
/// Endless mode. HARD, NORMAL and SPEED are the mode-selector pages 0 to 2; NONE lies outside them.
/// </summary>
public enum EndlessType
{
    HARD = 0,
    NORMAL = 1,
    SPEED = 2,
    NONE = 3
}
