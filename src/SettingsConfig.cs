/*
 * Supplies the default settings: sound effects and ads both start enabled as booleans under their
 * storage keys. The getter builds a new dictionary on each access, so changing one copy does not
 * affect later reads.
 */
using System.Collections.Generic;
using BrataRen.Framework.Services.Settings;
using UnityEngine;

public static class SettingsConfig
{
    public static Dictionary<SettingsType, ISettingsValue> SettingsDict
    {
        get
        {
            return new Dictionary<SettingsType, ISettingsValue>
            {
                { SettingsType.SFX, new SettingsValue("key_sndEnabled", SettingsValue.Type.BOOL, true) },
                { SettingsType.ADS_ENABLED, new SettingsValue("ads_enabled", SettingsValue.Type.BOOL, true) }
            };
        }
    }
}
