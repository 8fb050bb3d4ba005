// Hands a named event with its value to the handlers registered under that name.
using System;
using System.Collections.Generic;

/// <summary>
/// One shared dispatcher, made on the first Instance() call; all handlers of a name are chained
/// into one multicast delegate.
/// </summary>
public class EventDispatcher
{
    static EventDispatcher instance;
    Dictionary<string, Delegate> handlers = new Dictionary<string, Delegate>();

    public static EventDispatcher Instance()
    {
        if (instance == null)
            instance = new EventDispatcher();
        return instance;
    }

    public void AddEventListener<T>(string name, Action<T> handler)
    {
        Delegate old;
        handlers.TryGetValue(name, out old);
        // With no earlier handler Combine just returns the new one; adding an Action of another
        // value type under the same name makes Combine throw.
        handlers[name] = Delegate.Combine(old, handler);
    }

    public void DispatchEvent<T>(string name, T value)
    {
        Delegate handler;
        // Nothing happens for an unknown name or when the stored delegate is not an Action of
        // exactly this T, e.g. dispatching an int to string handlers.
        if (handlers.TryGetValue(name, out handler) && handler is Action<T>)
            ((Action<T>)handler)(value);
    }
}
