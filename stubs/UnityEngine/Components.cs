// Stand-in for the engine's audio, animation, sprite and camera components. Nothing is heard or drawn:
// playing, parameters, sprites and view conversions are kept as state.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Plays by state. A non-looping clip stops once its length has passed in Time.time; disabling the
    /// source or its GameObject stops it.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        [SerializeField] private float m_Volume = 1f;
        // Playback is runtime state: a clone starts silent.
        [System.NonSerialized] private bool m_Playing;
        // Time.time when the clip stops unless looping, and when the last one-shot stops.
        [System.NonSerialized] private float m_ClipEnd;
        [System.NonSerialized] private float m_OneShotEnd = float.NegativeInfinity;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        /// <summary>Kept within 0..1.</summary>
        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled)
                    return false;
                if (m_Playing && !loop && Time.time >= m_ClipEnd)
                    m_Playing = false;
                return m_Playing || Time.time < m_OneShotEnd;
            }
        }

        /// <summary>Plays clip from its start; a disabled source or a missing clip plays nothing.</summary>
        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (clip == null)
                return;
            m_Playing = true;
            m_ClipEnd = Time.time + clip.length;
        }

        /// <summary>Stops the clip and every one-shot.</summary>
        public void Stop()
        {
            m_Playing = false;
            m_OneShotEnd = float.NegativeInfinity;
        }

        /// <summary>Stops the clip; there is no UnPause, and Play starts it over.</summary>
        public void Pause()
        {
            m_Playing = false;
        }

        /// <summary>Plays a clip over whatever is playing, leaving clip unchanged.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null || !isActiveAndEnabled)
                return;
            m_OneShotEnd = Mathf.Max(m_OneShotEnd, Time.time + clip.length);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            PlayClipAtPoint(clip, position, 1f);
        }

        /// <summary>
        /// Plays the clip on a new GameObject "One shot audio" at position, destroyed once the clip is over.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            GameObject gameObject = new GameObject("One shot audio");
            gameObject.transform.position = position;
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Object.Destroy(gameObject, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
        }

        private void OnDisable()
        {
            Stop();
        }
    }

    /// <summary>Holds the parameters the scripts set; no states or clips are run.</summary>
    public sealed class Animator : Behaviour
    {
        // Runtime state, not serialized: a clone starts with no parameters set.
        private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        /// <summary>False for a parameter never set.</summary>
        public bool GetBool(string name)
        {
            bool value;
            return m_Bools.TryGetValue(name, out value) && value;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private int m_SortingOrder;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    /// <summary>
    /// An orthographic camera looking down +z from its transform position (rotation ignored): it sees
    /// orthographicSize world units above and below its centre and aspect times that to either side.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        // Enabled cameras in enabling order.
        private static readonly List<Camera> s_Enabled = new List<Camera>();

        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_Aspect;
        [SerializeField] private bool m_AspectSet;

        /// <summary>The first enabled camera whose GameObject is tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in s_Enabled)
                {
                    if (camera && camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                        return camera;
                }
                return null;
            }
        }

        /// <summary>Half the view's height in world units.</summary>
        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        /// <summary>Width over height: Screen.width / Screen.height until set.</summary>
        public float aspect
        {
            get { return m_AspectSet ? m_Aspect : (float)Screen.width / Screen.height; }
            set { m_Aspect = value; m_AspectSet = true; }
        }

        /// <summary>(0,0) is the view's bottom left, (1,1) its top right; z is the distance in front.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            float height = 2f * orthographicSize;
            float width = height * aspect;
            return new Vector3(
                (position.x - centre.x) / width + 0.5f,
                (position.y - centre.y) / height + 0.5f,
                position.z - centre.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            float height = 2f * orthographicSize;
            float width = height * aspect;
            return new Vector3(
                centre.x + (position.x - 0.5f) * width,
                centre.y + (position.y - 0.5f) * height,
                centre.z + position.z);
        }

        private void OnEnable()
        {
            s_Enabled.Add(this);
        }

        private void OnDisable()
        {
            s_Enabled.Remove(this);
        }
    }
}
