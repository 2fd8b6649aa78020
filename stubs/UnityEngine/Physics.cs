// Stand-in for the Unity engine's physics (UnityEngine): plain sphere physics written from how the
// game's scripts call it, not Unity's code. Every collider counts as a sphere (a box as the sphere
// that holds it); bodies are pushed out of colliders that have no Rigidbody, and the contacts of
// each step send the collision and trigger messages.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1;
        public bool useGravity = true, isKinematic;
        public Vector3 velocity;
        internal Vector3 force;
        internal Vector3? moveTo;

        public Vector3 position => transform.position;
        public void AddForce(Vector3 f) => force += f;
        public void MovePosition(Vector3 p) => moveTo = p;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual float Radius => 0;
        internal virtual Vector3 Center => Vector3.zero;
        internal Vector3 WorldCenter => transform.position + transform.rotation * Center;
        internal Rigidbody Body => GetComponentInParent<Rigidbody>();
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
        internal override float Radius => radius;
        internal override Vector3 Center => center;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public Vector3 center;
        internal override float Radius => size.magnitude / 2;
        internal override Vector3 Center => center;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
    }

    /// <summary>
    /// Collision here holds only the other collider; Unity's also gives contact points, impulse and
    /// relative velocity.
    /// </summary>
    public class Collision
    {
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;

        internal Collision(Collider other) { collider = other; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();

        /// <summary>
        /// Only this five-argument Raycast exists here; Unity also has overloads without hit info,
        /// distance or mask.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 dir = direction.normalized;
            foreach (Collider c in Colliders().Where(c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector3 oc = origin - c.WorldCenter;
                float r = c.Radius, b = Vector3.Dot(oc, dir), disc = b * b - Vector3.Dot(oc, oc) + r * r;
                if (oc.magnitude <= r || disc < 0) continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0 || t > maxDistance || t >= hitInfo.distance) continue;
                Vector3 point = origin + dir * t;
                hitInfo = new RaycastHit { collider = c, point = point, normal = (point - c.WorldCenter).normalized, distance = t };
            }
            if (hitInfo.collider is null) hitInfo.distance = 0;
            return hitInfo.collider is not null;
        }

        // One fixed step: forces, gravity and velocity move the bodies, static colliders push them
        // out, then every new, lasting or ended contact sends its messages.
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                Vector3 p = rb.moveTo ?? rb.transform.position;
                if (!rb.isKinematic)
                {
                    rb.velocity += rb.force / rb.mass * dt + (rb.useGravity ? gravity * dt : Vector3.zero);
                    p += rb.velocity * dt;
                }
                rb.force = Vector3.zero;
                rb.moveTo = null;
                rb.transform.position = p;
            }
            List<Collider> all = Colliders();
            List<Collider> statics = all.Where(s => !s.isTrigger && s.Body == null).ToList();
            foreach (Collider c in all.Where(c => !c.isTrigger && c.Body != null && !c.Body.isKinematic))
            {
                Rigidbody rb = c.Body;
                foreach (Collider s in statics)
                {
                    Vector3 d = c.WorldCenter - s.WorldCenter;
                    float depth = c.Radius + s.Radius - d.magnitude;
                    if (depth <= 0) continue;
                    Vector3 n = d.normalized;
                    rb.transform.position += n * depth;
                    // It loses its speed into the collider, and friction slows its sliding along it.
                    float along = Vector3.Dot(rb.velocity, n);
                    rb.velocity = n * Math.Max(along, 0) + (rb.velocity - n * along) * 0.8f;
                }
            }
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.Body, rb = b.Body;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (ReferenceEquals(ra, rb) && ra is not null || a.gameObject == b.gameObject) continue;
                    if (trigger ? ra is null && rb is null : (ra is null || ra.isKinematic) && (rb is null || rb.isKinematic)) continue;
                    // A collider that an earlier message of this step disabled gets no more.
                    if (!a.enabled || !b.enabled || Vector3.Distance(a.WorldCenter, b.WorldCenter) > a.Radius + b.Radius + 0.01f) continue;
                    touching.Add((a, b));
                    bool fresh = !contacts.Contains((a, b));
                    if (trigger)
                    {
                        if (fresh) Send(a, b, "OnTriggerEnter");
                        Send(a, b, "OnTriggerStay");
                    }
                    else
                    {
                        if (fresh) Send(a, b, "OnCollisionEnter");
                        Send(a, b, "OnCollisionStay");
                    }
                }
            }
            // Only trigger pairs get an exit message here: a collision that ends sends no
            // OnCollisionExit, which Unity does send.
            foreach ((Collider a, Collider b) in contacts)
            {
                if (!touching.Contains((a, b)) && (a.isTrigger || b.isTrigger) && a.enabled && b.enabled && a.gameObject.live && b.gameObject.live)
                    Send(a, b, "OnTriggerExit");
            }
            contacts = touching;
        }

        static void Send(Collider a, Collider b, string message)
        {
            bool collision = message.StartsWith("OnCollision");
            a.gameObject.SendMessage(message, collision ? new Collision(b) : b);
            b.gameObject.SendMessage(message, collision ? new Collision(a) : a);
        }
    }
}
