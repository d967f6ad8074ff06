/*
 * Contract for one stored setting: its value, database key, setting type, listener list and
 * clearing.
 */
using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.Settings
{
    public interface ISettingsValue
    {
        List<Action> GetListeners();
        void SetValue(object value);
        Object GetValue();
        String GetDBKey();
        SettingsValue.Type GetSettingType();
        void Clear();
    }
}
