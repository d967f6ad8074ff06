/// <summary>
/// Keys of the settings kept in the data store; SettingsConfig maps each to its stored key.
/// </summary>
public enum SettingsType
{
    SFX,
    ADS_ENABLED,
    NOTIFICATIONS_ENABLED
}
