/*
 * Translates settings keys into their stored keys before reads, writes and listener calls, so a
 * SettingsType and its stored string reach the same value. Other keys pass through unchanged.
 */
using System;
using BrataRen.Framework.Services.Settings;

namespace BrataRen.Framework.Services.Database
{
    /// <summary>
    /// The persistency service with the IDataStore additions. A SettingsType key is stored under
    /// the key SettingsConfig gives it, or else under its name in lower case
    /// (NOTIFICATIONS_ENABLED as "notifications_enabled").
    /// </summary>
    public class DataStore : PersistencyService, IDataStore
    {
        public DataStore(IDataStoreAdapter[] backEndDBs) : base(backEndDBs)
        {
        }

        public static object StoredKey(object key)
        {
            // Keys that are not settings, strings among them, are used as given.
            if (!(key is SettingsType))
            {
                return key;
            }

            ISettingsValue setting;
            if (SettingsConfig.SettingsDict.TryGetValue((SettingsType)key, out setting))
            {
                return setting.GetDBKey();
            }
            // Lowering with the invariant culture keeps the stored key the same on every device
            // locale.
            return key.ToString().ToLowerInvariant();
        }

        public int GetInt(object key)
        {
            return GetInt(key, 0);
        }

        public bool GetBool(object key)
        {
            return GetBool(key, false);
        }

        public bool GetBool(SettingsType key, bool def)
        {
            // StoredKey returns object, so this call goes to the object-keyed overload and does
            // not recurse.
            return GetBool(StoredKey(key), def);
        }

        public void SetBool(SettingsType key, bool valueToSet, bool flush = false)
        {
            SetBool(StoredKey(key), valueToSet, flush);
        }

        public void AddListener(object key, Action<object, object> listener)
        {
            AddListener<object>(key, listener);
        }

        public void AddListener<T>(object key, Action<object, T> listener)
        {
            // Keys are translated here as in reads, so adding and removing with the same
            // SettingsType reach the same listener entry.
            Broadcaster.AddListener(StoredKey(key), listener);
        }

        public void RemoveListener(object key, Action<object, object> listener)
        {
            RemoveListener<object>(key, listener);
        }

        public void RemoveListener<T>(object key, Action<object, T> listener)
        {
            Broadcaster.RemoveListener(StoredKey(key), listener);
        }
    }
}
