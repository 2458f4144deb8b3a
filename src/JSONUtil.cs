using System;
using System.Collections.Generic;

/// <summary>
/// Reading values out of fastJSON's plain objects (List&lt;object&gt;, Dictionary&lt;string, object&gt;).
/// </summary>
public static class JSONUtil
{
    /// <summary>The object at index, or null when it is not one.</summary>
    public static Dictionary<string, object> readDictionary(List<object> array, int index)
    {
        return array[index] as Dictionary<string, object>;
    }

    /// <summary>The number under key as an int; 0 when missing.</summary>
    public static int readInt(Dictionary<string, object> item, string key)
    {
        object value;
        if (item.TryGetValue(key, out value) && value != null)
        {
            return Convert.ToInt32(value);
        }
        return 0;
    }

    /// <summary>The value under key as text; null when missing.</summary>
    public static string readString(Dictionary<string, object> item, string key)
    {
        object value;
        if (item.TryGetValue(key, out value) && value != null)
        {
            return value.ToString();
        }
        return null;
    }
}
