using System.Collections.Generic;

/// <summary>
/// Named events: Subscribe returns a handle for RemoveLitener, Publish calls every handler of the event.
/// </summary>
public class CSPublicSubscribeSystem
{
    /// <summary>One subscription; this object is the handle handed back by Subscribe.</summary>
    private class Listener
    {
        public string eventName;
        public System.Action<object[]> invoke;
        public bool removed;
    }

    private Dictionary<string, List<Listener>> listeners = new Dictionary<string, List<Listener>>();

    /// <summary>Subscribes a handler that ignores the published args.</summary>
    public object Subscribe(string eventName, MyAction handler)
    {
        return Add(eventName, args => handler());
    }

    /// <summary>Subscribes a handler that gets the first published arg (default(T) when none).</summary>
    public object Subscribe<T>(string eventName, MyAction<T> handler)
    {
        return Add(eventName, args => handler(args.Length > 0 ? (T)args[0] : default(T)));
    }

    /// <summary>Removes the subscription whose handle Subscribe returned; other values are ignored.</summary>
    public void RemoveLitener(object handle)
    {
        Listener listener = handle as Listener;
        List<Listener> list;
        if (listener != null && listeners.TryGetValue(listener.eventName, out list))
        {
            listener.removed = true;
            list.Remove(listener);
        }
    }

    public void Publish(string eventName, params object[] args)
    {
        List<Listener> list;
        if (!listeners.TryGetValue(eventName, out list))
        {
            return;
        }
        // A copy, so handlers may subscribe or remove while the event runs; a handler removed
        // meanwhile is not called.
        foreach (Listener listener in list.ToArray())
        {
            if (!listener.removed)
            {
                listener.invoke(args ?? new object[0]);
            }
        }
    }

    private object Add(string eventName, System.Action<object[]> invoke)
    {
        List<Listener> list;
        if (!listeners.TryGetValue(eventName, out list))
        {
            list = new List<Listener>();
            listeners.Add(eventName, list);
        }
        Listener listener = new Listener { eventName = eventName, invoke = invoke };
        list.Add(listener);
        return listener;
    }
}
