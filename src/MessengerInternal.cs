using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The store behind Messenger: one combined delegate per event name.
/// </summary>
internal static class MessengerInternal {
    static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
    public static readonly MessengerMode DEFAULT_MODE = MessengerMode.REQUIRE_LISTENER;

    /// <summary>
    /// Appends the handler; it runs after the handlers already added for this event.
    /// </summary>
    public static void AddListener(string eventType, Delegate handler) {
        Delegate d;
        eventTable.TryGetValue(eventType, out d);
        eventTable[eventType] = Delegate.Combine(d, handler);
    }

    /// <summary>
    /// Removes the last matching handler; the event name is dropped once none is left.
    /// </summary>
    public static void RemoveListener(string eventType, Delegate handler) {
        Delegate d;
        if (!eventTable.TryGetValue(eventType, out d)) {
            return;
        }
        d = Delegate.Remove(d, handler);
        if (d == null) {
            eventTable.Remove(eventType);
        } else {
            eventTable[eventType] = d;
        }
    }

    /// <summary>
    /// The handlers of the event in the order they were added, or an empty array when there are none.
    /// </summary>
    public static T[] GetInvocationList<T>(string eventType) {
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d)) {
            return d.GetInvocationList().Cast<T>().ToArray();
        }
        return new T[0];
    }

    /// <summary>
    /// Throws a BroadcastException when the mode requires a listener and the event has none.
    /// </summary>
    public static void OnBroadcasting(string eventType, MessengerMode mode) {
        if (mode == MessengerMode.REQUIRE_LISTENER && !eventTable.ContainsKey(eventType)) {
            throw new BroadcastException(string.Format("Broadcasting message {0} but no listener found.", eventType));
        }
    }

    public class BroadcastException : Exception {
        public BroadcastException(string msg)
            : base(msg) {
        }
    }
}
