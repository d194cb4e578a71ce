// Stand-in for the engine's 2D physics (UnityEngine): circles only. Each step applies forces and drag,
// moves bodies, reports new overlaps as collisions (pushed apart, momentum shared) or triggers (passing
// through), and answers the circle and ray queries. See README.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// The center ignores any collider offset, and radius is never scaled by the transform,
        /// whereas Unity applies both.
        /// </summary>
        internal Vector2 center => transform.position;
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1f, drag;
        internal Vector2 force, v;
        public Vector2 velocity
        {
            get => v;
            set { v = value; sleeping = false; }
        }
        internal bool sleeping;

        public void AddForce(Vector2 f)
        {
            force += f;
            sleeping = false;
        }
        public void Sleep()
        {
            sleeping = true;
            v = Vector2.zero;
        }
        public bool IsSleeping() => sleeping;
        /// <summary>
        /// The point is ignored and the body's whole velocity is returned, whereas Unity adds the
        /// rotation's share at that point.
        /// </summary>
        public Vector2 GetRelativePointVelocity(Vector2 relativePoint) => velocity;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        const float ContactOffset = 0.01f; // the engine's default: bodies this close stay in contact
        internal static readonly HashSet<(CircleCollider2D, CircleCollider2D)> contacts = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignoredLayers.Add((layer1, layer2));
            ignoredLayers.Add((layer2, layer1));
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Engine.Live<CircleCollider2D>().Where(c => Vector2.Distance(c.center, point) < radius + c.radius).ToArray<Collider2D>();

        /// <summary>The nearest circle along the ray within distance; a zero direction gives the circle holding the origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity)
        {
            var best = new RaycastHit2D { distance = float.MaxValue };
            Vector2 d = direction.normalized;
            foreach (CircleCollider2D c in Engine.Live<CircleCollider2D>())
            {
                Vector2 m = origin - c.center;
                float t;
                if (m.sqrMagnitude <= c.radius * c.radius) t = 0;
                else
                {
                    float b = m.x * d.x + m.y * d.y, disc = b * b - (m.sqrMagnitude - c.radius * c.radius);
                    if (d.sqrMagnitude == 0 || b > 0 || disc < 0) continue;
                    t = -b - (float)Math.Sqrt(disc);
                }
                if (t <= distance && t < best.distance) best = new RaycastHit2D { collider = c, distance = t };
            }
            return best.collider == null ? default : best;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D rb in Engine.Live<Rigidbody2D>())
            {
                if (rb.sleeping) continue;
                rb.velocity = (rb.velocity + rb.force / rb.mass * dt) / (1 + rb.drag * dt);
                rb.force = Vector2.zero;
                rb.transform.position += (Vector3)(rb.velocity * dt);
            }
            List<CircleCollider2D> all = Engine.Live<CircleCollider2D>();
            var events = new List<Action>();
            contacts.RemoveWhere(p => !all.Contains(p.Item1) || !all.Contains(p.Item2));
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    Pair(all[i], all[j], events);
            foreach (Action e in events) e();
        }

        static void Pair(CircleCollider2D a, CircleCollider2D b, List<Action> events)
        {
            Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            if (a.gameObject == b.gameObject || ra == null && rb == null) return;
            if (ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) return;
            Vector2 delta = b.center - a.center;
            float dist = delta.magnitude, overlap = a.radius + b.radius - dist;
            if (overlap <= -ContactOffset)
            {
                contacts.Remove((a, b));
                return;
            }
            if (overlap <= 0) return; // touching within the offset: the contact lasts, nothing to push
            // Only enter messages are ever sent; Unity also sends stay and exit messages for
            // collisions and triggers.
            if (contacts.Add((a, b)))
            {
                if (a.isTrigger || b.isTrigger)
                {
                    events.Add(() => Send(a.gameObject, "OnTriggerEnter2D", b));
                    events.Add(() => Send(b.gameObject, "OnTriggerEnter2D", a));
                }
                else
                {
                    var point = new ContactPoint2D { point = a.center + delta.normalized * (a.radius - overlap / 2) };
                    events.Add(() => Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b, contacts = new[] { point } }));
                    events.Add(() => Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a, contacts = new[] { point } }));
                }
            }
            if (a.isTrigger || b.isTrigger) return;

            // Push apart by the inverse masses, and give both the shared velocity along the normal.
            Vector2 n = dist > 1e-5f ? delta / dist : new Vector2(1, 0);
            float ia = ra == null ? 0 : 1 / ra.mass, ib = rb == null ? 0 : 1 / rb.mass;
            a.transform.position -= (Vector3)(n * (overlap * ia / (ia + ib)));
            b.transform.position += (Vector3)(n * (overlap * ib / (ia + ib)));
            float va = ra == null ? 0 : Dot(ra.velocity, n), vb = rb == null ? 0 : Dot(rb.velocity, n);
            if (va - vb <= 0) return;
            float shared = ra == null || rb == null ? 0 : (va * ra.mass + vb * rb.mass) / (ra.mass + rb.mass);
            if (ra != null) { ra.velocity += n * (shared - va); ra.sleeping = false; }
            if (rb != null) { rb.velocity += n * (shared - vb); rb.sleeping = false; }
        }

        static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;

        static void Send(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour && !c.destroyed && go.Live) Engine.Call(c, message, arg);
        }
    }
}
