using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace BrataRen.Framework.Services.GameConfigService
{
    /// <summary>
    /// The game's settings, read from Resources "GameConfig" (a JSON object of names and values).
    /// With no remote configuration to be had, the file's values are the persisted ones and the
    /// service is ready once they are read in Start. A missing key reads as 0 or null.
    /// </summary>
    public class GameConfigProvider : IGameConfig
    {
        private const string SETTINGS_RESOURCE = "GameConfig";

        private Dictionary<string, object> _values = new Dictionary<string, object>();
        private readonly List<Action> _readyListeners = new List<Action>();
        private bool _isReady;

        public void Awake()
        {
        }

        public void Start()
        {
            GetPersistedABTestValues();
            OnABTestReady();
        }

        public void Destroy()
        {
            _readyListeners.Clear();
        }

        public int GetInt(string key)
        {
            object value;
            return _values.TryGetValue(key, out value) && value != null ? Convert.ToInt32(value) : 0;
        }

        public string GetString(string key)
        {
            object value;
            return _values.TryGetValue(key, out value) && value != null ? value.ToString() : null;
        }

        public bool IsReady()
        {
            return _isReady;
        }

        /// <summary>
        /// A listener added once the values are ready is called at once.
        /// </summary>
        public void AddReadyListener(Action callback)
        {
            if (_isReady)
            {
                callback();
                return;
            }
            _readyListeners.Add(callback);
        }

        public void RemoveReadyListener(Action callback)
        {
            _readyListeners.Remove(callback);
        }

        public void OnABTestReady()
        {
            _isReady = true;
            Action[] listeners = _readyListeners.ToArray();
            _readyListeners.Clear();
            foreach (Action listener in listeners)
            {
                listener();
            }
        }

        public void GetPersistedABTestValues()
        {
            TextAsset settings = Resources.Load<TextAsset>(SETTINGS_RESOURCE);
            if (settings == null)
            {
                Debug.LogWarning("[GameConfigProvider] No settings file in Resources/" + SETTINGS_RESOURCE + ", every key reads as missing.");
                return;
            }
            _values = JsonConvert.DeserializeObject<Dictionary<string, object>>(settings.text) ?? new Dictionary<string, object>();
        }
    }
}
