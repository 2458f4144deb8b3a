using UnityEngine;

/// <summary>
/// Game log: debug lines and errors, to the engine's console.
/// </summary>
public static class LogUtil
{
    public static void debug(string message)
    {
        Debug.Log(message);
    }

    public static void error(string message)
    {
        Debug.LogError(message);
    }
}

namespace FEngine
{
    // ADS.cs and TopOnManager.cs import FEngine but use nothing from it; a namespace exists only
    // through a type, so this placeholder keeps their `using FEngine;` compiling.
    internal static class Placeholder
    {
    }
}
