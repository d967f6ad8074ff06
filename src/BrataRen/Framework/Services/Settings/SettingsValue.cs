/*
 * Holds one setting's store key, declared Type, boxed value and a list of change listeners.
 * SetValue stores whatever it is given without checking it against Type, and Clear empties the
 * listener list and then sets it to null.
 */
using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.Settings
{
	public class SettingsValue : ISettingsValue
	{
		public enum Type{INT, BOOL, ENUM}
		public string dbKey;
		public System.Object value;
		public List<Action> listeners;
		public Type type;

		public SettingsValue(string dbKey, Type settingType, System.Object value)
		{
			this.dbKey = dbKey;
			this.value = value;
			this.type = settingType;
			this.listeners = new List<Action>();
		}

		#region ISettingsValue implementation
		public List<Action> GetListeners ()
		{
			return listeners;
		}
		public void SetValue (object value)
		{
			this.value = value;
		}
		public object GetValue ()
		{
			return value;
		}
		public string GetDBKey ()
		{
			return dbKey;
		}
		public SettingsValue.Type GetSettingType ()
		{
			return type;
		}
		public void Clear()
		{
			listeners.Clear();
			listeners = null;
		}
		#endregion
	}
}
