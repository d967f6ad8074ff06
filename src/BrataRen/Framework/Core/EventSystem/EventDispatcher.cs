/*
 * Keeps one handler list per event name in a static dictionary that every caller shares.
 * AddEventListener appends to the list, RemoveEventListener drops one matching entry, and
 * DispatchEvent calls each handler with the event's name and payload. Names match exactly, case
 * included.
 */
using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Core.EventSystem
{
    /// <summary>
    /// Events by name, for example "gdpr-boot-complete". A handler gets the event's name and its
    /// payload.
    /// </summary>
    public static class EventDispatcher
    {
        private static readonly Dictionary<string, List<Action<string, Dictionary<string, object>>>> _listeners =
            new Dictionary<string, List<Action<string, Dictionary<string, object>>>>();

        /// <summary>
        /// The persistent flag is not read: a listener stays until it is removed, whatever its value.
        /// </summary>
        public static void AddEventListener(string eventType, Action<string, Dictionary<string, object>> handler, bool persistent)
        {
            List<Action<string, Dictionary<string, object>>> handlers;
            if (!_listeners.TryGetValue(eventType, out handlers))
            {
                handlers = new List<Action<string, Dictionary<string, object>>>();
                // The list is made on the first add and is never taken out of the dictionary, even
                // once it is empty.
                _listeners[eventType] = handlers;
            }
            // Duplicates are kept: a handler added twice runs twice on each dispatch.
            handlers.Add(handler);
        }

        public static void RemoveEventListener(string eventType, Action<string, Dictionary<string, object>> handler)
        {
            List<Action<string, Dictionary<string, object>>> handlers;
            if (_listeners.TryGetValue(eventType, out handlers))
            {
                // This removes only the first equal delegate. If the handler is not in the list,
                // nothing happens.
                handlers.Remove(handler);
            }
        }

        public static void DispatchEvent(string eventType, Dictionary<string, object> payload = null)
        {
            List<Action<string, Dictionary<string, object>>> handlers;
            if (!_listeners.TryGetValue(eventType, out handlers))
            {
                // A name that was never listened to is a silent no-op.
                return;
            }

            // Handlers run from a snapshot. One added during a dispatch first runs on the next
            // dispatch, and one removed during a dispatch still runs this time.
            foreach (Action<string, Dictionary<string, object>> handler in handlers.ToArray())
            {
                // An exception thrown here stops the handlers after this one.
                handler(eventType, payload);
            }
        }
    }
}
