// Stand-in for UnityEngine's Application, Screen, LayerMask and AndroidJavaClass, and placeholders that let
// `using UnityEngine.SceneManagement;` and `using UnityEngine.Rendering;` compile.

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Where the host keeps the shipped data (Host.streamingAssetsPath).</summary>
        public static string streamingAssetsPath => Host.streamingAssetsPath;

        /// <summary>Where the game may write (Host.persistentDataPath).</summary>
        public static string persistentDataPath => Host.persistentDataPath;

        /// <summary>NotReachable: these machines have no network.</summary>
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;

        /// <summary>The version of this stand-in engine.</summary>
        public static string unityVersion => "stand-in " + typeof(Application).Assembly.GetName().Version;
    }

    public enum NetworkReachability
    {
        NotReachable,
    }

    /// <summary>A fixed portrait phone screen.</summary>
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    /// <summary>Layer numbers by name, from the table the host fills (Host.SetLayer).</summary>
    public struct LayerMask
    {
        /// <summary>The layer's number; -1 when no layer has that name.</summary>
        public static int NameToLayer(string layerName)
        {
            return Host.layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }

    /// <summary>A Java class on Android; declared only, nothing calls into it.</summary>
    public class AndroidJavaClass
    {
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Placeholder so the namespace exists; the scripts import it but call nothing in it.</summary>
    public static class SceneManager
    {
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>Placeholder so the namespace exists; the scripts import it but call nothing in it.</summary>
    public static class GraphicsSettings
    {
    }
}
