using System.Collections.Generic;

/// <summary>
/// Directory of the subscribe systems, by owner name (the class name) and kind ("CS" or "Lua").
/// </summary>
public class AdapterPublicSubscribeSystem
{
    private Dictionary<string, object> systems = new Dictionary<string, object>();

    /// <summary>Registers a system; a later one of the same name and kind replaces it.</summary>
    public void Add(string name, string kind, object system)
    {
        systems[Key(name, kind)] = system;
    }

    /// <summary>The registered system, or null when nobody registered one.</summary>
    public object Get(string name, string kind)
    {
        object system;
        systems.TryGetValue(Key(name, kind), out system);
        return system;
    }

    public void Remove(string name, string kind)
    {
        systems.Remove(Key(name, kind));
    }

    private static string Key(string name, string kind)
    {
        return kind + ":" + name;
    }
}
