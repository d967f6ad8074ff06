/*
 * Keeps a table of setting values keyed by a struct type, writes each change to an IDataStore once
 * one is registered, and calls that setting's listeners. The constructor takes the table,
 * RegisterProvider attaches the store and replaces in-memory defaults with any stored values, and
 * SetSetting updates a value, then writes and persists it, then notifies. The typed getters check
 * each value's declared Type and throw on a missing key or a mismatch. Until a store is
 * registered, changes stay in memory only.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework.Services.Database;


namespace BrataRen.Framework.Services.Settings
{
	/// <summary>
	/// The true flag makes any reference to this class a compile error, not just a warning.
	/// </summary>
	[Obsolete("THIS CLASS IS DEPRECATED, PLEASE DO NOT USE IT. Use a databse with enums, instead. All functionality of this class has been absorbed by the IDataStore interface.", true)]
	internal class SettingsProvider<TSettingsType> : IProvider, IHasOPDependency<IDataStore>, ISettings<TSettingsType> where TSettingsType : struct //what a horrible shame that we can't do enum constraint in any language
	{
		private Dictionary<TSettingsType, ISettingsValue> settingsObjects;
		private IDataStore _db;

		//public constructor
		public SettingsProvider(Dictionary<TSettingsType, ISettingsValue> settingsDict)
		{
			// A null dictionary becomes an empty table, so later lookups miss instead of throwing.
			settingsObjects = settingsDict ?? new Dictionary<TSettingsType, ISettingsValue>();
		}

		//listeners
		public void AddSettingsListener(TSettingsType type, Action listener)
		{
			// Keys not in the table are silently ignored here, in removal, and in SetSetting.
			if(settingsObjects.ContainsKey(type))
			{
				settingsObjects[type].GetListeners().Add(listener);
			}
		}
		public void RemoveSettingsListener(TSettingsType type, Action listener)
		{
			if(settingsObjects.ContainsKey(type))
			{
				settingsObjects[type].GetListeners().Remove(listener);
			}
		}

		/// <summary>
		/// Listeners run after the write and PersistData, so they see the stored value.
		/// </summary>
		public void SetSetting(TSettingsType type, System.Object value)
		{
			if(settingsObjects.ContainsKey(type))
			{
				settingsObjects[type].SetValue(value);
				SetDBData(settingsObjects[type]);
				List<Action> list = settingsObjects[type].GetListeners();
				NotifyListeners(list);
			}
		}

		/// <summary>
		/// The getters throw for an unknown key or a wrong Type; for example, GetSettingInt on a
		/// BOOL setting throws.
		/// </summary>
		public T GetSettingEnum<T>(TSettingsType type)
		{
			if(settingsObjects.ContainsKey(type))
			{
				if(settingsObjects[type].GetSettingType() != SettingsValue.Type.ENUM)
				{
					throw new Exception("No Settings of type : "+type+"does not hold ENUM value");
				}
				return (T)settingsObjects[type].GetValue();
			}
			throw new Exception("No Settings of type : "+type);
		}
		public int GetSettingInt(TSettingsType type)
		{
			if(settingsObjects.ContainsKey(type))
			{
				if(settingsObjects[type].GetSettingType() != SettingsValue.Type.INT)
				{
					throw new Exception("No Settings of type : "+type+"does not hold INT value");
				}
				return Convert.ToInt32(settingsObjects[type].GetValue());
			}
			throw new Exception("No Settings of type : "+type);
		}
		public bool GetSettingBool(TSettingsType type)
		{
			if(settingsObjects.ContainsKey(type))
			{
				if(settingsObjects[type].GetSettingType() != SettingsValue.Type.BOOL)
				{
					throw new Exception("No Settings of type : "+type+"does not hold BOOL value");
				}
				return Convert.ToBoolean(settingsObjects[type].GetValue());
			}
			throw new Exception("No Settings of type : "+type);
		}

		/// <summary>
		/// ENUM values are stored as ints, and each write is followed by PersistData.
		/// </summary>
		private void SetDBData(ISettingsValue settingValue)
		{
			if(_db == null)
			{
				return;
			}
			switch(settingValue.GetSettingType())
			{
				case SettingsValue.Type.BOOL:
				_db.SetBool(settingValue.GetDBKey(), Convert.ToBoolean(settingValue.GetValue()), true);
				_db.PersistData();
				break;

				case SettingsValue.Type.INT:
				_db.SetInt(settingValue.GetDBKey(), Convert.ToInt32(settingValue.GetValue()), true);
				_db.PersistData();
				break;

				case SettingsValue.Type.ENUM:
				_db.SetInt(settingValue.GetDBKey(), (int)settingValue.GetValue(), true);
				_db.PersistData();
				break;
			}
			
		}
		private void NotifyListeners(List<Action> listeners)
		{
			// Listeners run from a copy so one can add or remove listeners during notification;
			// null entries are skipped.
			Action[] listenerArray = new Action[listeners.Count];
			listeners.CopyTo(listenerArray);
			for(int i = 0; i < listenerArray.Length; i++)
			{
				if (listenerArray[i] != null) {
					listenerArray [i] ();
				}
		
			}
		}
		#region IHasOPDependency implementation

		public void RegisterProvider (IDataStore database)
		{
			_db = database;
			string key;
			foreach(ISettingsValue value in settingsObjects.Values)
			{
				key = value.GetDBKey();
				// Only keys already in the store override the in-memory value, which also serves
				// as the read default.
				if(_db.HasKey(key))
				{
					switch(value.GetSettingType())
					{
						case SettingsValue.Type.BOOL:
						value.SetValue(_db.GetBool(key, Convert.ToBoolean(value.GetValue())));
						break;

						case SettingsValue.Type.INT:
						value.SetValue(_db.GetInt(key, Convert.ToInt32(value.GetValue())));
						break;

						case SettingsValue.Type.ENUM:
						value.SetValue(_db.GetInt(key, (int)value.GetValue()));
						break;
					}
				}
			}
		}

		#endregion

		#region IProvider implementation

		public void Awake ()
		{
			//do nothing lol
		}

		public void Start ()
		{
			//do nothing lol
		}

		public void Destroy ()
		{
			// Each value's listeners are cleared before the table itself is emptied.
			foreach(var kvp in settingsObjects)
			{
				kvp.Value.Clear();
			}
			settingsObjects.Clear();
		}

		#endregion
	}
}
