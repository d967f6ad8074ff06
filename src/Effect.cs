/// <summary>
/// The sound effects the game plays by enum (the others it plays by their string key). Each name is
/// also the name of its clip under Resources/Sounds.
/// </summary>
public enum Effect
{
    UI_TAP
}
