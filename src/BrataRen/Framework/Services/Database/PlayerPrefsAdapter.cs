using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;

namespace BrataRen.Framework.Services.Database
{
    /// <summary>
    /// The device's local store, over PlayerPrefs. PlayerPrefs keeps ints, floats and strings and
    /// cannot list its keys, so the adapter keeps its own key list with each key's type (under
    /// KEY_TYPES_KEY): bools are stored as 0/1 ints, longs as invariant-culture strings, values of
    /// any other type as their string form. Reads give each value back with its own type.
    /// </summary>
    public class PlayerPrefsAdapter : IDataStoreAdapter
    {
        private const string KEY_TYPES_KEY = "PlayerPrefsAdapter_keyTypes";
        private const string INT = "int";
        private const string FLOAT = "float";
        private const string LONG = "long";
        private const string BOOL = "bool";
        private const string STRING = "string";

        private readonly Dictionary<string, string> _keyTypes;

        public PlayerPrefsAdapter()
        {
            _keyTypes = PlayerPrefs.HasKey(KEY_TYPES_KEY)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(PlayerPrefs.GetString(KEY_TYPES_KEY))
                : new Dictionary<string, string>();
        }

        public void SetInt(object key, int value, bool flush = false)
        {
            PlayerPrefs.SetInt(Remember(key, INT), value);
            Flush(flush);
        }

        public void SetFloat(object key, float value, bool flush = false)
        {
            PlayerPrefs.SetFloat(Remember(key, FLOAT), value);
            Flush(flush);
        }

        public void SetLong(object key, long value, bool flush = false)
        {
            PlayerPrefs.SetString(Remember(key, LONG), value.ToString(CultureInfo.InvariantCulture));
            Flush(flush);
        }

        public void SetBool(object key, bool value, bool flush = false)
        {
            PlayerPrefs.SetInt(Remember(key, BOOL), value ? 1 : 0);
            Flush(flush);
        }

        public void SetString(object key, string value, bool flush = false)
        {
            PlayerPrefs.SetString(Remember(key, STRING), value);
            Flush(flush);
        }

        public object this[object key]
        {
            set
            {
                if (value is int)
                {
                    SetInt(key, (int)value);
                }
                else if (value is float)
                {
                    SetFloat(key, (float)value);
                }
                else if (value is long)
                {
                    SetLong(key, (long)value);
                }
                else if (value is bool)
                {
                    SetBool(key, (bool)value);
                }
                else
                {
                    SetString(key, value.ToString());
                }
            }
        }

        public object this[object key, object defaultValue]
        {
            get
            {
                string name = key.ToString();
                string type;
                if (!_keyTypes.TryGetValue(name, out type))
                {
                    return defaultValue;
                }

                switch (type)
                {
                    case INT:
                        return PlayerPrefs.GetInt(name);
                    case FLOAT:
                        return PlayerPrefs.GetFloat(name);
                    case LONG:
                        return long.Parse(PlayerPrefs.GetString(name), CultureInfo.InvariantCulture);
                    case BOOL:
                        return PlayerPrefs.GetInt(name) != 0;
                    default:
                        return PlayerPrefs.GetString(name);
                }
            }
        }

        /// <summary>
        /// A copy, so the caller may write while going through it.
        /// </summary>
        public IEnumerable<object> GetKeys()
        {
            return new List<object>(_keyTypes.Keys);
        }

        public void PersistData()
        {
            PlayerPrefs.Save();
        }

        public void Remove(object key)
        {
            string name = key.ToString();
            PlayerPrefs.DeleteKey(name);
            if (_keyTypes.Remove(name))
            {
                SaveKeyTypes();
            }
        }

        /// <summary>
        /// Deletes every key this adapter stored; other PlayerPrefs entries stay.
        /// </summary>
        public void DeleteAll()
        {
            foreach (string name in _keyTypes.Keys)
            {
                PlayerPrefs.DeleteKey(name);
            }
            _keyTypes.Clear();
            PlayerPrefs.DeleteKey(KEY_TYPES_KEY);
        }

        /// <summary>
        /// Records key with its type (a key has one value in PlayerPrefs, so the last write's type
        /// wins) and gives back the PlayerPrefs name.
        /// </summary>
        private string Remember(object key, string type)
        {
            string name = key.ToString();
            string knownType;
            if (!_keyTypes.TryGetValue(name, out knownType) || knownType != type)
            {
                _keyTypes[name] = type;
                SaveKeyTypes();
            }
            return name;
        }

        private void SaveKeyTypes()
        {
            PlayerPrefs.SetString(KEY_TYPES_KEY, JsonConvert.SerializeObject(_keyTypes));
        }

        private void Flush(bool flush)
        {
            if (flush)
            {
                PlayerPrefs.Save();
            }
        }
    }
}
