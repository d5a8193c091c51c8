/*
 * A static event bus keyed by EventID. Listeners for an id are combined into one multicast
 * delegate, and a notify calls them all, in the order they were added, with the same array.
 */
using System;
using System.Collections.Generic;

namespace ILGame
{
    public enum EventID
    {
        SDK_EVENT_WEBVIEW,
        Guide_OpenWindow,
    }

    public static class GameEvent
    {
        private static Dictionary<EventID, Action<object[]>> listeners = new Dictionary<EventID, Action<object[]>>();

        public static void gameEventAddListener(this EventID id, Action<object[]> listener)
        {
            Action<object[]> all;
            listeners.TryGetValue(id, out all);
            // Adding a listener to a missing (null) entry gives just that listener. Adding the
            // same listener twice makes it run twice.
            listeners[id] = all + listener;
        }

        public static void gameEventNotifyAll(this EventID id, params object[] args)
        {
            Action<object[]> all;
            if (listeners.TryGetValue(id, out all))
            {
                all(args);
            }
        }
    }
}
