using System;
using System.Collections.Generic;

/// <summary>
/// Callbacks waiting for a resource, by resource id.
/// </summary>
public class Caller
{
    private Dictionary<string, List<Action<ResourceInfo>>> calls = new Dictionary<string, List<Action<ResourceInfo>>>();

    /// <summary>Adds a callback for id; a null one is skipped.</summary>
    public void addCall(string id, Action<ResourceInfo> callback)
    {
        if (callback == null)
        {
            return;
        }
        List<Action<ResourceInfo>> list;
        if (!calls.TryGetValue(id, out list))
        {
            list = new List<Action<ResourceInfo>>();
            calls.Add(id, list);
        }
        list.Add(callback);
    }

    /// <summary>Calls id's callbacks in the order they were added; they stay until removeAllCall.</summary>
    public void call(string id, ResourceInfo info)
    {
        List<Action<ResourceInfo>> list;
        if (calls.TryGetValue(id, out list))
        {
            // A copy: a callback may ask for more resources while this runs.
            foreach (Action<ResourceInfo> callback in list.ToArray())
            {
                callback(info);
            }
        }
    }

    public void removeAllCall(string id)
    {
        calls.Remove(id);
    }
}
