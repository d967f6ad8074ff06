namespace BrataRen.Framework.Services.Settings
{
    /// <summary>
    /// Marks a provider of settings keyed by an enum; nothing is asked through it.
    /// </summary>
    public interface ISettings<TSettingsType>
    {
    }
}
