// Stand-in for the game engine's player loop: Time and Input, and Host, the one class for what a host does that the
// engine API lacks (step frames, set input, register assets, layer names and paths).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        /// <summary>
        /// Advances only by the dt given to Host.Step, not with the wall clock as Unity's does.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Only stored in this stub: Host.Step sends no FixedUpdate, while Unity calls FixedUpdate
        /// at this interval.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Input
    {
        internal static readonly Dictionary<int, (int down, int up)> buttons = new Dictionary<int, (int, int)>();
        internal static readonly Dictionary<KeyCode, (int down, int up)> keys = new Dictionary<KeyCode, (int, int)>();

        public static Vector3 mousePosition { get { return Host.mousePosition; } }

        public static bool GetMouseButtonDown(int button) { return Edge(buttons, button).down == Time.frameCount; }
        public static bool GetMouseButtonUp(int button) { return Edge(buttons, button).up == Time.frameCount; }
        public static bool GetKeyDown(KeyCode key) { return Edge(keys, key).down == Time.frameCount; }

        static (int down, int up) Edge<T>(Dictionary<T, (int, int)> table, T key)
        {
            (int, int) edge;
            return table.TryGetValue(key, out edge) ? edge : (-1, -1);
        }
    }

    public static partial class Host
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, int> layers = new Dictionary<string, int>();

        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-persistent");
        public static Vector3 mousePosition;
        /// <summary>The UI object under the pointer, if any (EventSystem reads it).</summary>
        public static GameObject pointerOverUI;

        /// <summary>Once a frame, after LateUpdate: tweens and SDK stand-ins advance here.</summary>
        public static event Action Frame;

        /// <summary>One frame: time, Start, Update, coroutines and Invoke, LateUpdate, Frame, then destroys.</summary>
        public static void Step(float dt = 1f / 60f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += dt;

            RunStarts();
            Call("Update");
            foreach (var c in coroutines.ToList())
                if (c.Ready) c.Advance();
            foreach (var invoke in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.owner) Messages.Send(invoke.owner, invoke.method);
            }
            Call("LateUpdate");
            if (Frame != null)
                foreach (Action handler in Frame.GetInvocationList())
                {
                    try { handler(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
            {
                destroys.Remove(d);
                Object.DestroyNow(d.obj);
            }
        }

        public static void Frames(int count, float dt = 1f / 60f)
        {
            for (int i = 0; i < count; i++) Step(dt);
        }

        public static void Seconds(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0; t < seconds; t += dt) Step(dt);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var pending = Component.all.OfType<MonoBehaviour>().Where(m => !m.started && m.awoken && m.isActiveAndEnabled).ToList();
                if (pending.Count == 0) return;
                foreach (var m in pending)
                {
                    if (m.started || !m.isActiveAndEnabled) continue;
                    m.started = true;
                    Messages.Send(m, "Start");
                }
            }
        }

        static void Call(string message)
        {
            foreach (var c in Component.all.ToList())
                if (c is Behaviour b && Started(b) && b.isActiveAndEnabled && Messages.Has(c, message)) Messages.Send(c, message);
        }

        static bool Started(Behaviour b) { return !(b is MonoBehaviour m) || m.started; }

        internal static void ScheduleDestroy(Object obj, float at) { destroys.Add((obj, at)); }

        internal static void ScheduleInvoke(MonoBehaviour owner, string method, float at) { invokes.Add((owner, method, at)); }

        internal static void CancelInvokes(MonoBehaviour owner) { invokes.RemoveAll(i => i.owner == owner); }

        /// <summary>The key goes down in the next frame stepped.</summary>
        public static void PressKey(KeyCode key) { Input.keys[key] = (Time.frameCount + 1, -1); }

        /// <summary>Mouse button 0 goes down in the next frame and up in the one after.</summary>
        public static void Tap()
        {
            Input.buttons[0] = (Time.frameCount + 1, Time.frameCount + 2);
        }

        // Assets that Resources and asset bundles serve, by name or path.
        public static void RegisterAsset(Object asset) { RegisterAsset(asset.name, asset); }

        public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }

        internal static Object FindAsset(string name)
        {
            Object asset;
            return assets.TryGetValue(name, out asset) ? asset : null;
        }

        public static void SetLayer(string name, int layer) { layers[name] = layer; }

        /// <summary>Destroys every object now and clears prefs, input, assets and pending work (for tests).</summary>
        public static void Reset()
        {
            foreach (var root in GameObject.Roots.ToList())
            {
                try { Object.DestroyNow(root); }
                catch (Exception e) { Debug.LogException(e); }
            }
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            assets.Clear();
            Input.buttons.Clear();
            Input.keys.Clear();
            pointerOverUI = null;
            Time.timeScale = 1f;
            PlayerPrefs.DeleteAll();
        }
    }
}
