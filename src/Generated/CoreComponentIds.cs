// Entitas generated layer for the components in src/, in the shape of the code generator's output.

/// <summary>
/// Component indices of the Core pool.
/// </summary>
public static class CoreComponentIds
{
    public const int Challenge = 0;
    public const int ChallengeCompleted = 1;
    public const int ChallengeStarRuler = 2;
    public const int Checkpoint = 3;
    public const int Clickable = 4;
    public const int CollectCheckpoint = 5;
    public const int CollectStar = 6;
    public const int Color = 7;
    public const int Explosion = 8;
    public const int Fallen = 9;
    public const int GameOver = 10;
    public const int GameState = 11;
    public const int Gravity = 12;
    public const int Loseable = 13;
    public const int Prefab = 14;
    public const int Rigidbody = 15;
    public const int Skin = 16;
    public const int SpeedMode = 17;
    public const int StarRuler = 18;
    public const int StartBooster = 19;
    public const int StrokeColor = 20;
    public const int StrokeTransform = 21;
    public const int Target = 22;
    public const int TargetCamera = 23;
    public const int Transform = 24;
    public const int Tutorial = 25;
    public const int TutorialPiece = 26;
    public const int View = 27;

    public const int TotalComponents = 28;
}
