/// <summary>
/// The build's version, as shown to the player (the contact mail).
/// </summary>
public static class AppSettings
{
    public const string version = "1.0.0";
    public const int buildNumber = 1;
}
