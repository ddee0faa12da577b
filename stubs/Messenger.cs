// Stand-in for the messenger that src/Callback.cs comes with: listeners by event name, with no argument
// or one. A broadcast that no one listens to does nothing. Its handlers are Actions, since the stand-ins
// build before the game's own Callback type; the scripts pass method groups, which fit either.
using System;
using System.Collections.Generic;

public static class Messenger
{
    static readonly Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

    static void Add(string eventType, Delegate handler)
    {
        Delegate d;
        listeners.TryGetValue(eventType, out d);
        listeners[eventType] = Delegate.Combine(d, handler);
    }

    static void Remove(string eventType, Delegate handler)
    {
        Delegate d;
        if (listeners.TryGetValue(eventType, out d)) listeners[eventType] = Delegate.Remove(d, handler);
    }

    public static void AddListener<T>(string eventType, Action<T> handler) { Add(eventType, handler); }

    public static void RemoveListener<T>(string eventType, Action<T> handler) { Remove(eventType, handler); }

    public static void Broadcast(string eventType)
    {
        Delegate d;
        if (listeners.TryGetValue(eventType, out d) && d is Action callback) callback();
    }

    public static void Broadcast<T>(string eventType, T arg1)
    {
        Delegate d;
        if (listeners.TryGetValue(eventType, out d) && d is Action<T> callback) callback(arg1);
    }
}
