using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Utils
{
    /// <summary>
    /// Listeners per key. Each listener gets the key and the new value. The same listener added
    /// twice is called twice; removal matches by delegate equality and takes one entry.
    /// </summary>
    public class EventBroadcaster<T>
    {
        private readonly Dictionary<object, List<Delegate>> _listeners = new Dictionary<object, List<Delegate>>();

        public void AddListener<TValue>(object key, Action<object, TValue> listener)
        {
            List<Delegate> listeners;
            if (!_listeners.TryGetValue(key, out listeners))
            {
                listeners = new List<Delegate>();
                _listeners[key] = listeners;
            }
            listeners.Add(listener);
        }

        public void RemoveListener<TValue>(object key, Action<object, TValue> listener)
        {
            List<Delegate> listeners;
            if (_listeners.TryGetValue(key, out listeners))
            {
                listeners.Remove(listener);
            }
        }

        /// <summary>
        /// Calls a copy of the key's listeners, so a listener may add or remove listeners while it
        /// runs.
        /// </summary>
        public void Broadcast(object key, T value)
        {
            List<Delegate> listeners;
            if (!_listeners.TryGetValue(key, out listeners))
            {
                return;
            }

            foreach (Delegate listener in listeners.ToArray())
            {
                ((Action<object, T>)listener)(key, value);
            }
        }
    }
}
