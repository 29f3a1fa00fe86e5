// Stand-in for Unity's 2D physics: Collider2D, BoxCollider2D, Rigidbody2D, Collision2D, raycasts and a plain per-fixed-step simulation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        /// <summary>
        /// Colliders other than boxes get an empty box at the transform's position, with offset
        /// ignored. Unity gives the box around the collider's real shape.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal bool Live => !destroyed && enabledValue && gameObject != null && gameObject.activeInHierarchy;
        void Awake() => Physics2D.Hook();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds
        {
            get
            {
                var t = transform; Vector2 h = size * 0.5f;
                var b = new Bounds(t.TransformPoint(offset + new Vector2(-h.x, -h.y)), Vector3.zero);
                b.Encapsulate(t.TransformPoint(offset + new Vector2(h.x, -h.y)));
                b.Encapsulate(t.TransformPoint(offset + new Vector2(-h.x, h.y)));
                b.Encapsulate(t.TransformPoint(offset + new Vector2(h.x, h.y)));
                var c = b.center; c.z = t.position.z; var e = b.extents; e.z = 0;
                return new Bounds(c, e * 2f);
            }
        }
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f, drag;
        public bool isKinematic;
        /// <summary>
        /// Bodies have no mass here, so both modes act as if the mass were 1. Unity divides the
        /// force by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        public const int DefaultRaycastLayers = ~(1 << 2);
        static Dictionary<(int, int), (Collider2D, Collider2D)> triggerPairs = new Dictionary<(int, int), (Collider2D, Collider2D)>();
        internal static void Reset() => triggerPairs.Clear();

        internal static void Hook() { Engine.AfterFixedUpdate -= Step; Engine.AfterFixedUpdate += Step; }

        static List<Collider2D> Colliders() => Object.FindObjectsOfType<Collider2D>().Where(c => c.Live).ToList();
        static bool InMask(Collider2D c, int mask) => ((1 << c.gameObject.layer) & mask) != 0;
        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y;

        /// <summary>
        /// Each collider is tested as its axis-aligned bounds. A rotated or non-box shape is
        /// therefore hit where its box is, not where Unity's shape test would hit it.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var best = new RaycastHit2D();
            Vector2 d = direction.normalized;
            float bestT = distance;
            foreach (var c in Colliders())
            {
                if (!InMask(c, layerMask)) continue;
                var b = c.bounds;
                float t0 = 0f, t1 = bestT; bool ok = true;
                for (int axis = 0; axis < 2 && ok; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, dv = axis == 0 ? d.x : d.y;
                    float lo = axis == 0 ? b.min.x : b.min.y, hi = axis == 0 ? b.max.x : b.max.y;
                    if (Math.Abs(dv) < 1e-8f) { ok = o >= lo && o <= hi; continue; }
                    float a = (lo - o) / dv, e = (hi - o) / dv;
                    float near = Math.Min(a, e), far = Math.Max(a, e);
                    t0 = Math.Max(t0, near);
                    t1 = Math.Min(t1, far);
                    ok = t0 <= t1;
                }
                if (!ok || (best.collider != null && t0 >= bestT)) continue;
                bestT = t0;
                best = new RaycastHit2D { collider = c, distance = t0, point = origin + d * t0 };
            }
            return best;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers) =>
            Raycast(start, end - start, (end - start).magnitude, layerMask);

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers)
        {
            int n = 0;
            foreach (var c in Colliders())
            {
                if (n >= results.Length) break;
                if (!InMask(c, layerMask)) continue;
                var b = c.bounds;
                float dx = point.x - Mathf.Clamp(point.x, b.min.x, b.max.x), dy = point.y - Mathf.Clamp(point.y, b.min.y, b.max.y);
                if (dx * dx + dy * dy <= radius * radius) results[n++] = c;
            }
            return n;
        }

        // ---- the simulation, run after each FixedUpdate ----
        static void Step()
        {
            float dt = Time.deltaTime;
            var contacts = new List<(Collider2D a, Collider2D b)>();
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                // Kinematic bodies never move here. In Unity a kinematic Rigidbody2D still moves
                // by its velocity, only without gravity and without being pushed by contacts.
                if (body.isKinematic) continue;
                body.velocity += gravity * body.gravityScale * dt;
                if (body.drag > 0) body.velocity *= 1f / (1f + body.drag * dt);
                var t = body.transform;
                var own = body.gameObject.GetComponents<Collider2D>().Where(c => c.Live && !c.isTrigger).ToList();
                var before = own.Select(c => c.bounds).ToList();
                t.position += (Vector3)(body.velocity * dt);
                foreach (var other in Colliders())
                {
                    if (other.isTrigger || other.attachedRigidbody == body) continue;
                    for (int i = 0; i < own.Count; i++)
                    {
                        Bounds ob = other.bounds, nb = own[i].bounds, pb = before[i];
                        if (!Overlap(nb, ob)) continue;
                        const float eps = 0.05f;
                        if (pb.min.y >= ob.max.y - eps && body.velocity.y <= 0)
                        { t.position += new Vector3(0, ob.max.y - nb.min.y); body.velocity = new Vector2(body.velocity.x, 0); }
                        else if (pb.max.y <= ob.min.y + eps && body.velocity.y > 0)
                        { t.position += new Vector3(0, ob.min.y - nb.max.y); body.velocity = new Vector2(body.velocity.x, 0); }
                        else
                        {
                            float push = nb.center.x < ob.center.x ? ob.min.x - nb.max.x : ob.max.x - nb.min.x;
                            t.position += new Vector3(push, 0); body.velocity = new Vector2(0, body.velocity.y);
                        }
                        contacts.Add((own[i], other));
                    }
                }
            }

            // Only OnCollisionStay2D is sent, and it is sent on the first touching step as well.
            // Unity sends OnCollisionEnter2D first and OnCollisionExit2D when contact ends.
            var seen = new HashSet<(int, int)>();
            foreach (var (a, b) in contacts)
            {
                if (!seen.Add(Key(a, b)) || !a.Live || !b.Live) continue;
                Deliver(a, "OnCollisionStay2D", new Collision2D { collider = b });
                Deliver(b, "OnCollisionStay2D", new Collision2D { collider = a });
            }

            // Triggers get only OnTriggerEnter2D here. Unity also sends OnTriggerStay2D each step
            // and OnTriggerExit2D on leaving.
            var all = Colliders();
            var now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    var ra = a.attachedRigidbody;
                    if (ra == b.attachedRigidbody) continue;   // parts of one body never touch; without a body, nothing does
                    if (!a.Live || !b.Live || !Overlap(a.bounds, b.bounds)) continue;
                    var key = Key(a, b);
                    now[key] = (a, b);
                    if (triggerPairs.ContainsKey(key)) continue;
                    Deliver(a, "OnTriggerEnter2D", b);
                    if (b.Live) Deliver(b, "OnTriggerEnter2D", a);
                }
            triggerPairs = now;
        }

        static (int, int) Key(Collider2D a, Collider2D b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        // Sent to the collider's object and to its Rigidbody2D's object when that differs; disabled
        // scripts get them too, as in the engine.
        static void Deliver(Collider2D c, string msg, object arg)
        {
            var targets = new List<GameObject> { c.gameObject };
            var rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) targets.Add(rb.gameObject);
            foreach (var go in targets)
                if (go != null && go.activeInHierarchy)
                    foreach (var b in go.GetComponents<Behaviour>())
                        if (b.awoken) Engine.Send(b, msg, arg);
        }
    }
}
