// Stand-in for the engine's 2D physics components. There is no solver: bodies hold their state, forces change
// velocity at once, and collisions are made by the host (Host.CollisionEnter/CollisionExit) and handed to
// OnCollisionEnter2D/OnCollisionExit2D.
namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Static = 2
    }

    public enum ForceMode2D
    {
        Force = 0
    }

    public sealed class Rigidbody2D : Component
    {
        [SerializeField] private RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
        [SerializeField] private bool m_Simulated = true;
        // Runtime state, as the engine's body keeps it: a clone starts at rest.
        [System.NonSerialized] private Vector2 m_Velocity;
        [System.NonSerialized] private float m_Rotation;

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        /// <summary>Degrees, not wrapped; setting it also turns the transform about z.</summary>
        public float rotation
        {
            get { return m_Rotation; }
            set
            {
                m_Rotation = value;
                Vector3 euler = transform.eulerAngles;
                transform.eulerAngles = new Vector3(euler.x, euler.y, value);
            }
        }

        /// <summary>A body not simulated takes no forces.</summary>
        public bool simulated
        {
            get { return m_Simulated; }
            set { m_Simulated = value; }
        }

        public RigidbodyType2D bodyType
        {
            get { return m_BodyType; }
            set { m_BodyType = value; }
        }

        /// <summary>
        /// Changes the velocity of a simulated dynamic body by force * Time.fixedDeltaTime: one physics step of
        /// the force on a body of mass 1.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!m_Simulated || m_BodyType != RigidbodyType2D.Dynamic)
                return;
            m_Velocity += force * Time.fixedDeltaTime;
        }

        private void Awake()
        {
            // The body starts at the transform's angle.
            m_Rotation = transform.eulerAngles.z;
        }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] private bool m_IsTrigger;

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        [SerializeField] private Vector2[] m_Points = new Vector2[0];

        /// <summary>The outline in local space; read and written as copies.</summary>
        public Vector2[] points
        {
            get { return (Vector2[])m_Points.Clone(); }
            set { m_Points = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }
    }

    /// <summary>Keeps its anchor; nothing holds the body to it.</summary>
    public sealed class DistanceJoint2D : Behaviour
    {
        [SerializeField] private Vector2 m_ConnectedAnchor;

        /// <summary>A point in the world: there is no connected body.</summary>
        public Vector2 connectedAnchor
        {
            get { return m_ConnectedAnchor; }
            set { m_ConnectedAnchor = value; }
        }
    }

    public struct ContactPoint2D
    {
        private Vector2 m_Point;

        /// <summary>No normal is kept.</summary>
        public ContactPoint2D(Vector2 point, Vector2 normal = default)
        {
            m_Point = point;
        }

        /// <summary>World position of the contact.</summary>
        public Vector2 point
        {
            get { return m_Point; }
        }
    }

    /// <summary>One side's view of a contact: "other" is what it hit, "self" is the object receiving it.</summary>
    public class Collision2D
    {
        private readonly GameObject m_Other;
        private readonly ContactPoint2D[] m_Contacts;

        public Collision2D(GameObject self, GameObject other, params ContactPoint2D[] contacts)
        {
            m_Other = other;
            m_Contacts = contacts;
        }

        /// <summary>The object hit.</summary>
        public GameObject gameObject
        {
            get { return m_Other; }
        }

        /// <summary>Fills contacts from the start, as many as fit, and returns how many were written.</summary>
        public int GetContacts(ContactPoint2D[] contacts)
        {
            int count = System.Math.Min(contacts.Length, m_Contacts.Length);
            System.Array.Copy(m_Contacts, contacts, count);
            return count;
        }
    }
}
