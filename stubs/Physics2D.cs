// Stand-in for Unity's 2D physics, in a plain, small form: bodies fall with gravity and are pushed
// out of solid colliders one axis at a time, colliders are axis-aligned boxes, and touching pairs
// send the collision and trigger messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 linearVelocity;
        public float gravityScale = 1f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        // The collider's own box, before the transform.
        internal virtual void Local(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(-0.5f, -0.5f);
            max = new Vector2(0.5f, 0.5f);
        }

        public Bounds bounds
        {
            get
            {
                Local(out Vector2 lo, out Vector2 hi);
                Vector3 a = transform.TransformPoint(lo + offset), b = transform.TransformPoint(hi + offset);
                var min = new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y));
                var max = new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override void Local(out Vector2 min, out Vector2 max)
        {
            min = size * -0.5f;
            max = size * 0.5f;
        }
    }

    /// <summary>A line, as the ground's top is: a box with no height.</summary>
    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        internal override void Local(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(points.Min(p => p.x), points.Min(p => p.y));
            max = new Vector2(points.Max(p => p.x), points.Max(p => p.y));
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        const float contactTolerance = 0.01f;
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<T> Live<T>() where T : Component =>
            Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>())
                .Where(c => !(c is Behaviour b) || b.enabled).ToList();

        internal static void Simulate(float step)
        {
            List<Collider2D> colliders = Live<Collider2D>();
            List<Rigidbody2D> bodies = Live<Rigidbody2D>();
            foreach (Rigidbody2D body in bodies.Where(b => b.bodyType == RigidbodyType2D.Kinematic))
            {
                body.transform.position += (Vector3)(body.linearVelocity * step);
            }
            foreach (Rigidbody2D body in bodies.Where(b => b.bodyType == RigidbodyType2D.Dynamic))
            {
                body.linearVelocity += gravity * body.gravityScale * step;
                Move(body, colliders, true, body.linearVelocity.x * step);
                Move(body, colliders, false, body.linearVelocity.y * step);
            }
            Contacts(colliders);
        }

        // Moves a body along one axis, then pushes it back out of every solid collider it now overlaps,
        // against the way it moved; along x only where it meets the collider's side.
        static void Move(Rigidbody2D body, List<Collider2D> colliders, bool alongX, float delta)
        {
            body.transform.position += alongX ? new Vector3(delta, 0f) : new Vector3(0f, delta);
            if (delta == 0f) return;
            foreach (Collider2D own in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body))
            {
                foreach (Collider2D other in colliders.Where(c => !c.isTrigger && c.attachedRigidbody != body))
                {
                    Bounds a = own.bounds, b = other.bounds;
                    float depthX = Mathf.Min(a.max.x - b.min.x, b.max.x - a.min.x), depthY = Mathf.Min(a.max.y - b.min.y, b.max.y - a.min.y);
                    if (!Overlap(a, b, -1e-4f) || (alongX && depthX > depthY)) continue;
                    Vector3 push = alongX
                        ? new Vector3(delta > 0f ? b.min.x - a.max.x : b.max.x - a.min.x, 0f)
                        : new Vector3(0f, delta > 0f ? b.min.y - a.max.y : b.max.y - a.min.y);
                    body.transform.position += push;
                    body.linearVelocity = alongX ? new Vector2(0f, body.linearVelocity.y) : new Vector2(body.linearVelocity.x, 0f);
                }
            }
        }

        // Boxes overlap, or come within a margin of each other; a negative margin asks for a real overlap.
        static bool Overlap(Bounds a, Bounds b, float margin) =>
            a.min.x < b.max.x + margin && b.min.x < a.max.x + margin && a.min.y < b.max.y + margin && b.min.y < a.max.y + margin;

        static void Contacts(List<Collider2D> colliders)
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || !Overlap(a.bounds, b.bounds, contactTolerance)) continue;
                    now.Add((a, b));
                    bool trigger = a.isTrigger || b.isTrigger;
                    // A pair is reported whenever the two colliders have different bodies and at
                    // least one body is present, so a kinematic body touching a static collider
                    // gets collision messages here, which Unity does not send by default. Only
                    // triggers get a Stay message here, while Unity also sends OnCollisionStay2D.
                    if (!contacts.Contains((a, b))) Notify(a, b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger);
                    else if (trigger) Notify(a, b, "OnTriggerStay2D", true);
                }
            }
            foreach ((Collider2D a, Collider2D b) in contacts.Where(p => !now.Contains(p)).ToList())
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Notify(a, b, trigger ? "OnTriggerExit2D" : "OnCollisionExit2D", trigger);
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Notify(Collider2D a, Collider2D b, string message, bool trigger)
        {
            Send(a, b, message, trigger);
            Send(b, a, message, trigger);
        }

        static void Send(Collider2D to, Collider2D other, string message, bool trigger)
        {
            if (!to.gameObject.activeInHierarchy) return;
            object arg = trigger ? other : new Collision2D { collider = other };
            foreach (Component c in to.gameObject.components.ToList()) Engine.Send(c, message, arg);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Live<Collider2D>().Where(c =>
            {
                Bounds b = c.bounds;
                var nearest = new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y));
                return Vector2.Distance(point, nearest) <= radius;
            }).ToArray();
    }
}
