using System;

namespace BrataRen.Framework.Services.Database
{
    /// <summary>
    /// The game's database: the persistency service plus settings keys (SettingsType values, kept
    /// under the same stored keys as their strings), one-argument reads and key listeners.
    /// </summary>
    public interface IDataStore : IPersistencyService
    {
        /// <summary>
        /// 0 when the key is missing.
        /// </summary>
        int GetInt(object key);

        /// <summary>
        /// false when the key is missing.
        /// </summary>
        bool GetBool(object key);

        bool GetBool(SettingsType key, bool def);
        void SetBool(SettingsType key, bool valueToSet, bool flush = false);

        /// <summary>
        /// The listener is called after every write of key with (stored key, new value).
        /// </summary>
        void AddListener(object key, Action<object, object> listener);
        void AddListener<T>(object key, Action<object, T> listener);
        void RemoveListener(object key, Action<object, object> listener);
        void RemoveListener<T>(object key, Action<object, T> listener);
    }
}
