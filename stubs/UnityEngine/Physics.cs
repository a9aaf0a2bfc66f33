// Stand-in for Unity's physics, as little as the game needs: colliders have axis-aligned bounds; CharacterController.Move
// moves, is pushed out of solid colliders and reports OnControllerColliderHit and collision flags; overlapping a trigger
// sends OnTriggerEnter/Stay/Exit, touching a solid collider with a Rigidbody sends OnCollisionEnter/Exit; rays hit bounds.
// As in Unity, a collider that is deactivated loses the pairs IgnoreCollision set for it (pooled objects come back colliding).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, CollidedSides = 1, Above = 2, CollidedAbove = 2, Below = 4, CollidedBelow = 4 }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        protected Bounds WorldBounds(Vector3 center, Vector3 size)
        {
            Vector3 s = transform.lossyScale;
            Vector3 ext = Vector3.Scale(size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))) * 0.5f;
            Quaternion r = transform.rotation;
            Vector3 ax = r * new Vector3(ext.x, 0, 0), ay = r * new Vector3(0, ext.y, 0), az = r * new Vector3(0, 0, ext.z);
            Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(transform.TransformPoint(center), e * 2f);
        }
        internal bool Live { get { return !m_Destroyed && enabled && gameObject.activeInHierarchy; } }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds { get { return WorldBounds(center, size); } }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// A sphere's box here is its diameter, scaled per axis and rotated. An unevenly scaled or
        /// rotated sphere therefore gets a wider box than in Unity, which keeps the sphere round
        /// and scales its radius by the largest scale axis.
        /// </summary>
        public override Bounds bounds { get { return WorldBounds(center, Vector3.one * radius * 2f); } }
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public override Bounds bounds { get { return WorldBounds(center, new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f)); } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Velocity changes at once here, with Force and Acceleration scaled by one fixed step.
            // Unity gathers forces and applies them in the next physics step, so velocity read
            // straight after AddForce is still unchanged there.
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) force *= Time.fixedDeltaTime;
            velocity += mode == ForceMode.Force || mode == ForceMode.Impulse ? force / mass : force;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public ContactPoint[] contacts { get; internal set; }
    }
    public struct ContactPoint { public Vector3 point { get; internal set; } public Collider thisCollider { get; internal set; } public Collider otherCollider { get; internal set; } }
    public class ControllerColliderHit
    {
        public CharacterController controller { get; internal set; }
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Vector3 moveDirection { get; internal set; }
        public float moveLength { get; internal set; }
    }
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
    }

    public class CharacterController : CapsuleCollider
    {
        public CollisionFlags collisionFlags { get; private set; }
        public Vector3 velocity { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            // The controller is placed at the end of the motion at once and then corrected, not
            // swept along the way as in Unity. A fast move can pass through a thin collider with
            // no hit, and there is no step offset or slope limit.
            transform.position = start + motion;
            CollisionFlags flags = CollisionFlags.None;
            var hits = new List<ControllerColliderHit>();
            foreach (Collider c in Physics.Solids())
            {
                if (c == this || c.gameObject == gameObject || Physics.Ignored(this, c)) continue;
                Bounds me = bounds, other = c.bounds;
                if (!Physics.Overlap(me, other)) continue;
                // push out along the axis of least penetration, preferring the axis we moved along
                float up = other.max.y - me.min.y, down = me.max.y - other.min.y;
                float px = Math.Min(other.max.x - me.min.x, me.max.x - other.min.x);
                float pz = Math.Min(other.max.z - me.min.z, me.max.z - other.min.z);
                float py = Math.Min(up, down);
                Vector3 normal;
                if (py <= px && py <= pz)
                {
                    bool below = up <= down;
                    transform.position += new Vector3(0, below ? up : -down, 0);
                    flags |= below ? CollisionFlags.Below : CollisionFlags.Above;
                    normal = below ? Vector3.up : Vector3.down;
                }
                else
                {
                    // A side contact sets Sides and is reported, but the controller stays where
                    // the motion put it, inside the other box. Unity's controller stops or slides
                    // along a wall.
                    flags |= CollisionFlags.Sides;
                    normal = px <= pz ? new Vector3(me.center.x < other.center.x ? -1 : 1, 0, 0) : new Vector3(0, 0, me.center.z < other.center.z ? -1 : 1);
                }
                hits.Add(new ControllerColliderHit { controller = this, collider = c, normal = normal, point = Vector3.Max(other.min, Vector3.Min(other.max, me.center)), moveDirection = motion.normalized, moveLength = motion.magnitude });
            }
            collisionFlags = flags;
            velocity = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
            foreach (ControllerColliderHit h in hits) gameObject.SendMessage("OnControllerColliderHit", h, SendMessageOptions.DontRequireReceiver);
            return flags;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = -5;
        static readonly HashSet<(Collider, Collider)> s_Ignored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        internal static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y && a.min.z < b.max.z && a.max.z > b.min.z;
        }
        internal static IEnumerable<Collider> All() { return Engine.AllGameObjects().SelectMany(g => g.GetComponents<Collider>()).Where(c => c.Live); }
        internal static IEnumerable<Collider> Solids() { return All().Where(c => !c.isTrigger); }
        internal static bool Ignored(Collider a, Collider b) { return s_Ignored.Contains((a, b)) || s_Ignored.Contains((b, a)); }
        internal static void Forget(Collider c) { if (s_Ignored.Count > 0) s_Ignored.RemoveWhere(p => p.Item1 == c || p.Item2 == c); }

        public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
        public static void IgnoreCollision(Collider a, Collider b, bool ignore)
        {
            if (ignore) s_Ignored.Add((a, b)); else { s_Ignored.Remove((a, b)); s_Ignored.Remove((b, a)); }
        }

        /// <summary>One physics step: non-kinematic rigidbodies move (gravity, velocity), then trigger and collision messages for the bodies (Rigidbody or CharacterController) that overlap colliders.</summary>
        internal static void Step()
        {
            foreach (Rigidbody r in Engine.AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToArray())
            {
                // Bodies fall and move here but are never stopped or pushed by solid colliders as
                // they would be in Unity. Touching a solid collider only brings collision
                // messages.
                if (r.isKinematic) continue;
                if (r.useGravity) r.velocity += gravity * Time.deltaTime;
                r.transform.position += r.velocity * Time.deltaTime;
            }
            Collider[] all = All().ToArray();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider body in all)
            {
                if (!(body is CharacterController) && body.attachedRigidbody == null) continue;
                Bounds bb = body.bounds;
                foreach (Collider other in all)
                {
                    if (other == body || other.gameObject == body.gameObject || Ignored(body, other)) continue;
                    if (body is CharacterController && !other.isTrigger && !body.isTrigger) continue; // reported by Move
                    if (!Overlap(bb, other.bounds) || now.Contains((other, body))) continue;
                    now.Add((body, other));
                }
            }
            foreach (var pair in now)
            {
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                bool fresh = !s_Touching.Contains(pair);
                Send(pair.Item1, pair.Item2, trigger, fresh ? "Enter" : "Stay");
            }
            foreach (var pair in s_Touching)
                if (!now.Contains(pair) && pair.Item1 && pair.Item2)
                    Send(pair.Item1, pair.Item2, pair.Item1.isTrigger || pair.Item2.isTrigger, "Exit");
            s_Touching = now;
        }
        static void Send(Collider a, Collider b, bool trigger, string phase)
        {
            // Trigger pairs get Enter, Stay and Exit, but solid pairs only get Enter and Exit. No
            // OnCollisionStay is sent here, while Unity sends it every step two colliders touch.
            if (trigger)
            {
                if (a) a.gameObject.SendMessage("OnTrigger" + phase, b, SendMessageOptions.DontRequireReceiver);
                if (b && a) b.gameObject.SendMessage("OnTrigger" + phase, a, SendMessageOptions.DontRequireReceiver);
            }
            else if (phase != "Stay")
            {
                Bounds ba = a.bounds, bb = b.bounds;
                Vector3 p = (Vector3.Max(ba.min, bb.min) + Vector3.Min(ba.max, bb.max)) * 0.5f; // centre of the overlap
                if (a) a.gameObject.SendMessage("OnCollision" + phase, new Collision { collider = b, contacts = new[] { new ContactPoint { point = p, thisCollider = a, otherCollider = b } } }, SendMessageOptions.DontRequireReceiver);
                if (b && a) b.gameObject.SendMessage("OnCollision" + phase, new Collision { collider = a, contacts = new[] { new ContactPoint { point = p, thisCollider = b, otherCollider = a } } }, SendMessageOptions.DontRequireReceiver);
            }
        }

        public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray, distance, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in All())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d;
                Vector3 n;
                if (Hit(c.bounds, ray, out d, out n) && d <= distance)
                    hits.Add(new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d, normal = n });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
            hit = hits.FirstOrDefault();
            return hits.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) { return Raycast(new Ray(origin, direction), out hit, distance, layerMask); }

        static float At(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
        static bool Hit(Bounds b, Ray r, out float dist, out Vector3 normal)
        {
            // tmin starts at 0, so a ray whose origin lies inside a collider's box hits it at
            // distance 0 with a zero normal. Unity's raycasts do not report colliders the ray
            // starts inside. Every collider is tested as its axis-aligned bounds, so spheres,
            // capsules and rotated boxes are hit at their box.
            float tmin = 0f, tmax = float.PositiveInfinity;
            normal = Vector3.zero;
            Vector3 n = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float o = At(r.origin, i), d = At(r.direction, i), lo = At(b.min, i), hi = At(b.max, i);
                if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) { dist = 0; return false; } continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                float sign = -1f;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; sign = 1f; }
                if (t1 > tmin) { tmin = t1; n = new Vector3(i == 0 ? sign : 0f, i == 1 ? sign : 0f, i == 2 ? sign : 0f); }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) { dist = 0; return false; }
            }
            dist = tmin; normal = n;
            return true;
        }
    }
}
