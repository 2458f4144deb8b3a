// Stand-in for UnityEngine's asset types and loading: TextAsset, Sprite, AudioClip, AssetBundle, Resources and WWW.
// No asset data is decoded: Resources and bundles serve the objects the host registered (Host.RegisterAsset), a
// bundle file being UTF-8 text that names its assets one a line; WWW reads file:// URLs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>A text file asset.</summary>
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    /// <summary>A sprite: a name and a size in pixels, no image.</summary>
    public class Sprite : Object
    {
        private Sprite()
        {
        }

        public Rect rect { get; private set; }

        /// <summary>
        /// Stand-in helper for the host (Unity makes sprites from a Texture2D, which this engine does not have):
        /// a sprite named name whose rect is (0, 0, size.x, size.y).
        /// </summary>
        public static Sprite Create(string name, Vector2 size)
        {
            return new Sprite { name = name, rect = new Rect(0f, 0f, size.x, size.y) };
        }
    }

    /// <summary>An audio clip: its length, no samples.</summary>
    public class AudioClip : Object
    {
        private AudioClip()
        {
        }

        /// <summary>Length in seconds.</summary>
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = lengthSamples / (float)frequency };
        }
    }

    /// <summary>A bundle of assets: the names it holds, served from the host's registered assets.</summary>
    public class AssetBundle : Object
    {
        private readonly HashSet<string> assetNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        private AssetBundle()
        {
        }

        /// <summary>A bundle from its file's bytes (UTF-8 text, one asset name a line); null when they are not that.</summary>
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            string text;
            try
            {
                if (Array.IndexOf(binary, (byte)0) >= 0)
                {
                    throw new InvalidDataException();
                }
                text = new UTF8Encoding(false, true).GetString(binary).TrimStart('\uFEFF');
            }
            catch (Exception)
            {
                Debug.LogError("Failed to read data for the AssetBundle 'Memory'.");
                return null;
            }
            var bundle = new AssetBundle();
            foreach (string line in text.Split('\n'))
            {
                string assetName = line.Trim();
                if (assetName.Length > 0)
                {
                    bundle.assetNames.Add(assetName);
                }
            }
            return bundle;
        }

        /// <summary>The named asset when this bundle holds it (names compare ignoring case), else null.</summary>
        public Object LoadAsset(string name)
        {
            if (!assetNames.Contains(name))
            {
                return null;
            }
            return Host.FindAsset(name);
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name) as T;
        }
    }

    /// <summary>Assets by path, as the host registered them.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Host.FindAsset(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            return Host.FindAsset(path) as T;
        }
    }

    /// <summary>
    /// A download over a file:// URL: the file is read when made and, as in the engine, the download is done
    /// in the next frame; error is set when the file cannot be read or the URL is not file://.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private byte[] data;
        private readonly int frame = Time.frameCount;

        public WWW(string url)
        {
            const string scheme = "file://";
            if (!url.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
            {
                error = "Cannot connect to destination host: only file:// URLs are served (" + url + ")";
            }
            else
            {
                string path = url.Substring(scheme.Length);
                // file:///C:/dir -> C:/dir
                if (path.Length > 2 && path[0] == '/' && path[2] == ':')
                {
                    path = path.Substring(1);
                }
                try
                {
                    data = File.ReadAllBytes(path);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException
                    || e is NotSupportedException)
                {
                    error = "Cannot read " + path + ": " + e.Message;
                }
            }
        }

        public bool isDone => Time.frameCount > frame;

        /// <summary>1 once done.</summary>
        public float progress => isDone ? 1f : 0f;

        /// <summary>null when the file was read.</summary>
        public string error { get; private set; }

        /// <summary>A fresh copy of the file's bytes on each read; null when it could not be read.</summary>
        public byte[] bytes => (byte[])data?.Clone();

        public override bool keepWaiting => !isDone;

        public void Dispose()
        {
            data = null;
        }
    }
}
