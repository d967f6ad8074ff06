/// <summary>
/// The game's fixed configuration. Durations are in seconds.
/// </summary>
public class Configuration
{
    public static readonly Configuration DefaultConfiguration = new Configuration();

    public bool isAdOn = true;
    /// <summary>
    /// The daily challenge window: 86400 gives 24 hours.
    /// </summary>
    public int daily_duration = 86400;
    /// <summary>
    /// The rewarded video's multiplier time: 1800 gives 30 minutes.
    /// </summary>
    public int rewarded_duration = 1800;
}
