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
        // Playback is runtime state: a clone starts silent.
        [System.NonSerialized] private bool m_Playing;
        // Time.time when the clip stops unless looping.
        [System.NonSerialized] private float m_ClipEnd;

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

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled)
                    return false;
                if (m_Playing && !loop && Time.time >= m_ClipEnd)
                    m_Playing = false;
                return m_Playing;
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

        public void Stop()
        {
            m_Playing = false;
        }

        /// <summary>
        /// Plays the clip on a new GameObject "One shot audio" at position, destroyed once the clip is over.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject gameObject = new GameObject("One shot audio");
            gameObject.transform.position = position;
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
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

        public bool GetBool(string name)
        {
            bool value;
            return m_Bools.TryGetValue(name, out value) && value;
        }
    }

    public sealed class SpriteRenderer : Component
    {
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private Sprite m_Sprite;

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }

    /// <summary>
    /// An orthographic camera looking down +z from its transform position (rotation ignored): it sees
    /// 5 world units above and below its centre and Screen.width / Screen.height times that to either side.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        // Enabled cameras in enabling order.
        private static readonly List<Camera> s_Enabled = new List<Camera>();

        // The view's height and width in world units.
        private const float height = 2f * 5f;
        private static float width => height * Screen.width / Screen.height;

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

        /// <summary>(0,0) is the view's bottom left, (1,1) its top right; z is the distance in front.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(
                (position.x - centre.x) / width + 0.5f,
                (position.y - centre.y) / height + 0.5f,
                position.z - centre.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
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
