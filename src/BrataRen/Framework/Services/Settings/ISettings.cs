using System;

namespace BrataRen.Framework.Services.Settings
{
    /// <summary>
    /// Settings keyed by an enum, each with change listeners.
    /// </summary>
    public interface ISettings<TSettingsType>
    {
        void AddSettingsListener(TSettingsType type, Action listener);
        void RemoveSettingsListener(TSettingsType type, Action listener);
        void SetSetting(TSettingsType type, object value);
        T GetSettingEnum<T>(TSettingsType type);
        int GetSettingInt(TSettingsType type);
        bool GetSettingBool(TSettingsType type);
    }
}
