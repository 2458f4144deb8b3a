// Stand-in for the engine's 2D physics components. There is no solver: bodies hold their state, forces change
// velocity at once, and collisions are made by the host (Host.CollisionEnter/CollisionExit) and handed to
// OnCollisionEnter2D/OnCollisionExit2D.
namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public sealed class Rigidbody2D : Component
    {
        [SerializeField] private RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
        [SerializeField] private bool m_Simulated = true;
        [SerializeField] private float m_GravityScale = 1f;
        [SerializeField] private float m_Mass = 1f;
        // Runtime state, as the engine's body keeps it: a clone starts at rest.
        [System.NonSerialized] private Vector2 m_Velocity;
        [System.NonSerialized] private float m_AngularVelocity;
        [System.NonSerialized] private float m_Rotation;

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        /// <summary>Degrees per second.</summary>
        public float angularVelocity
        {
            get { return m_AngularVelocity; }
            set { m_AngularVelocity = value; }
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

        public bool isKinematic
        {
            get { return m_BodyType == RigidbodyType2D.Kinematic; }
            set { m_BodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public float gravityScale
        {
            get { return m_GravityScale; }
            set { m_GravityScale = value; }
        }

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = value; }
        }

        /// <summary>
        /// Changes the velocity of a simulated dynamic body: by force / mass * Time.fixedDeltaTime (one physics
        /// step of the force) or, for an impulse, by force / mass.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!m_Simulated || m_BodyType != RigidbodyType2D.Dynamic)
                return;
            Vector2 change = force / m_Mass;
            if (mode == ForceMode2D.Force)
                change *= Time.fixedDeltaTime;
            m_Velocity += change;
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

        /// <summary>The Rigidbody2D on this GameObject or the nearest ancestor, or null.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                        return body;
                }
                return null;
            }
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

    public class Joint2D : Behaviour
    {
        [SerializeField] private Rigidbody2D m_ConnectedBody;

        /// <summary>Null joins the body to a fixed point in the world.</summary>
        public Rigidbody2D connectedBody
        {
            get { return m_ConnectedBody; }
            set { m_ConnectedBody = value; }
        }
    }

    /// <summary>Keeps the settings; nothing holds the bodies at the distance.</summary>
    public sealed class DistanceJoint2D : Joint2D
    {
        [SerializeField] private Vector2 m_ConnectedAnchor;
        [SerializeField] private float m_Distance = 1f;

        /// <summary>Local to connectedBody, or a world point when there is none.</summary>
        public Vector2 connectedAnchor
        {
            get { return m_ConnectedAnchor; }
            set { m_ConnectedAnchor = value; }
        }

        public float distance
        {
            get { return m_Distance; }
            set { m_Distance = value; }
        }
    }

    public struct ContactPoint2D
    {
        private Vector2 m_Point;
        private Vector2 m_Normal;

        public ContactPoint2D(Vector2 point, Vector2 normal = default)
        {
            m_Point = point;
            m_Normal = normal;
        }

        /// <summary>World position of the contact.</summary>
        public Vector2 point
        {
            get { return m_Point; }
        }

        /// <summary>Surface normal at the contact, pointing toward this collision's own collider.</summary>
        public Vector2 normal
        {
            get { return m_Normal; }
        }
    }

    /// <summary>One side's view of a contact: "other" is what it hit, "self" is the object receiving it.</summary>
    public class Collision2D
    {
        private readonly GameObject m_Self;
        private readonly GameObject m_Other;
        private readonly ContactPoint2D[] m_Contacts;

        public Collision2D(GameObject self, GameObject other, params ContactPoint2D[] contacts)
        {
            m_Self = self;
            m_Other = other;
            m_Contacts = contacts == null ? new ContactPoint2D[0] : (ContactPoint2D[])contacts.Clone();
        }

        /// <summary>The object hit.</summary>
        public GameObject gameObject
        {
            get { return m_Other; }
        }

        public Transform transform
        {
            get { return m_Other != null ? m_Other.transform : null; }
        }

        /// <summary>The collider hit.</summary>
        public Collider2D collider
        {
            get { return m_Other != null ? m_Other.GetComponent<Collider2D>() : null; }
        }

        /// <summary>The receiving object's own collider.</summary>
        public Collider2D otherCollider
        {
            get { return m_Self != null ? m_Self.GetComponent<Collider2D>() : null; }
        }

        /// <summary>The body of the object hit.</summary>
        public Rigidbody2D rigidbody
        {
            get
            {
                Collider2D c = collider;
                if (c != null)
                    return c.attachedRigidbody;
                return m_Other != null ? m_Other.GetComponent<Rigidbody2D>() : null;
            }
        }

        public int contactCount
        {
            get { return m_Contacts.Length; }
        }

        /// <summary>A copy of the contacts.</summary>
        public ContactPoint2D[] contacts
        {
            get { return (ContactPoint2D[])m_Contacts.Clone(); }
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
