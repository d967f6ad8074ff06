using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Bridge
{
    /// <summary>
    /// Publishes events of type T to the handlers added for them. A handler added twice runs twice
    /// per event; RemoveListener takes one entry equal to the given delegate.
    /// </summary>
    public static class EventBridge<T>
    {
        private static readonly Dictionary<T, List<Action<Dictionary<string, object>>>> _handlers =
            new Dictionary<T, List<Action<Dictionary<string, object>>>>();

        public static void AddListener(T evt, Action<Dictionary<string, object>> handler)
        {
            List<Action<Dictionary<string, object>>> handlers;
            if (!_handlers.TryGetValue(evt, out handlers))
            {
                handlers = new List<Action<Dictionary<string, object>>>();
                _handlers[evt] = handlers;
            }
            handlers.Add(handler);
        }

        public static void RemoveListener(T evt, Action<Dictionary<string, object>> handler)
        {
            List<Action<Dictionary<string, object>>> handlers;
            if (_handlers.TryGetValue(evt, out handlers))
            {
                handlers.Remove(handler);
            }
        }

        /// <summary>
        /// Runs a copy of the event's handlers, so a handler may add or remove handlers.
        /// </summary>
        public static void PublishEvent(T evt, Dictionary<string, object> parameters = null)
        {
            List<Action<Dictionary<string, object>>> handlers;
            if (!_handlers.TryGetValue(evt, out handlers))
            {
                return;
            }

            foreach (Action<Dictionary<string, object>> handler in handlers.ToArray())
            {
                handler(parameters);
            }
        }
    }
}
