using UnityEngine;

/// <summary>
/// Paths of the game's resources.
/// </summary>
public static class ResourceUtil
{
    /// <summary>The streaming assets folder as a file:// URL ending in "/".</summary>
    public static string GetStreamingAssetsPath()
    {
        return "file://" + Application.streamingAssetsPath + "/";
    }
}
