// Stand-in for Unity's engine (not Unity itself): plain 2D physics. Bodies move by their velocity
// each fixed step and stop at solid boxes, which stay axis-aligned; trigger overlaps honour a box's
// z rotation; there is no engine gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual Bounds WorldBounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>The corners in turn, turned with the offset about the position by the z rotation.</summary>
        internal Vector2[] Corners
        {
            get
            {
                Bounds b = WorldBounds;
                Vector2 pivot = transform.position;
                float angle = transform.eulerAngles.z * Mathf.Deg2Rad, cos = Mathf.Cos(angle), sin = Mathf.Sin(angle);
                return new[] { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(1, 1), new Vector2(-1, 1) }.Select(k =>
                {
                    Vector2 p = (Vector2)b.center - pivot + new Vector2(k.x * b.extents.x, k.y * b.extents.y);
                    return pivot + new Vector2(p.x * cos - p.y * sin, p.x * sin + p.y * cos);
                }).ToArray();
            }
        }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal override Bounds WorldBounds
        {
            get
            {
                Vector3 scale = Vector3.one;
                for (Transform t = transform; t != null; t = t.parent)
                    scale = new Vector3(scale.x * Math.Abs(t.localScale.x), scale.y * Math.Abs(t.localScale.y), 1);
                return new Bounds(transform.position + new Vector3(offset.x * scale.x, offset.y * scale.y, 0),
                    new Vector3(size.x * scale.x, size.y * scale.y, 0));
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    /// <summary>
    /// Unlike Unity's, this struct has no implicit conversion to bool, so a cast that hits nothing
    /// is told apart only by its null collider and a distance of zero.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        /// <summary>Each name gets a fixed number (user layers from 8, in the order first asked for).</summary>
        public static int NameToLayer(string layerName)
        {
            // A name that is not one of the built-in layers gets the next number here (8 for the
            // first, since Count starts at 5, then 9), whereas Unity returns -1 for a layer not
            // defined in its settings; as a result, GetMask sets a bit for any name it is given.
            if (!layers.TryGetValue(layerName, out int layer)) layers[layerName] = layer = layers.Count + 3;
            return layer;
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
        }
    }

    public static class Physics2D
    {
        const float Contact = 0.01f;
        public const int DefaultRaycastLayers = ~(1 << 2);

        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore) { ignored.Add((collider1, collider2)); ignored.Add((collider2, collider1)); }
            else { ignored.Remove((collider1, collider2)); ignored.Remove((collider2, collider1)); }
        }

        static List<Collider2D> Colliders()
        {
            return Host.Live.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<Collider2D>())
                .Where(c => c.enabled && !c.destroyed).ToList();
        }

        static bool Overlap(Bounds a, Bounds b, float margin)
        {
            return a.min.x < b.max.x + margin && b.min.x < a.max.x + margin && a.min.y < b.max.y + margin && b.min.y < a.max.y + margin;
        }

        /// <summary>Separating-axis test of two turned boxes, given by their corners in turn; touching edges do not overlap.</summary>
        static bool Overlap(Vector2[] a, Vector2[] b)
        {
            foreach (Vector2[] box in new[] { a, b })
                for (int i = 0; i < 2; i++)
                {
                    Vector2 axis = box[i + 1] - box[i];
                    Func<Vector2, float> along = p => p.x * axis.x + p.y * axis.y;
                    if (a.Max(along) <= b.Min(along) || b.Max(along) <= a.Min(along)) return false;
                }
            return true;
        }

        internal static void Forget(Component c)
        {
            if (c is Collider2D col)
            {
                touching.RemoveWhere(p => p.Item1 == col || p.Item2 == col);
                ignored.RemoveWhere(p => p.Item1 == col || p.Item2 == col);
            }
        }

        /// <summary>One fixed step: move the bodies, then send contact messages.</summary>
        internal static void Step()
        {
            List<Collider2D> colliders = Colliders();
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody2D body in Host.Live.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Rigidbody2D>()).ToList())
            {
                if (body.destroyed) continue;
                Collider2D own = body.gameObject.components.OfType<Collider2D>().FirstOrDefault(c => c.enabled && !c.isTrigger && !c.destroyed);
                List<Collider2D> solids = colliders.Where(c => !c.isTrigger && c.attachedRigidbody != body && (own == null || !ignored.Contains((own, c)))).ToList();
                PushOut(body, own, solids);
                MoveAxis(body, own, solids, body.velocity.x * dt, 0);
                MoveAxis(body, own, solids, body.velocity.y * dt, 1);
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            Dictionary<Collider2D, Vector2[]> corners = colliders.ToDictionary(c => c, c => c.Corners);
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || ignored.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger ? Overlap(corners[a], corners[b]) : Overlap(a.WorldBounds, b.WorldBounds, Contact * 2)) now.Add((a, b));
                }
            var previous = touching;
            touching = now;
            // Only Enter and Exit messages are sent here; Unity also sends OnCollisionStay2D and
            // OnTriggerStay2D on each step that a pair stays in contact.
            foreach (var pair in now.Where(p => !previous.Contains(p) && !previous.Contains((p.Item2, p.Item1))).ToList())
                Notify(pair.Item1, pair.Item2, "Enter");
            foreach (var pair in previous.Where(p => !now.Contains(p) && !now.Contains((p.Item2, p.Item1))).ToList())
                Notify(pair.Item1, pair.Item2, "Exit");
        }

        /// <summary>A body found inside a solid box is pushed out along the smallest overlap.</summary>
        static void PushOut(Rigidbody2D body, Collider2D own, List<Collider2D> solids)
        {
            if (own == null) return;
            foreach (Collider2D solid in solids)
            {
                Bounds me = own.WorldBounds, other = solid.WorldBounds;
                float left = other.min.x - me.max.x, right = other.max.x - me.min.x, down = other.min.y - me.max.y, up = other.max.y - me.min.y;
                if (left > -Contact || right < Contact || down > -Contact || up < Contact) continue;
                float x = -left < right ? left : right, y = -down < up ? down : up;
                body.transform.position += Math.Abs(x) < Math.Abs(y) ? new Vector3(x, 0, 0) : new Vector3(0, y, 0);
            }
        }

        static void MoveAxis(Rigidbody2D body, Collider2D own, List<Collider2D> solids, float delta, int axis)
        {
            if (delta == 0) return;
            Vector3 pos = body.transform.position;
            if (axis == 0) pos.x += delta; else pos.y += delta;
            body.transform.position = pos;
            if (own == null) return;
            foreach (Collider2D solid in solids)
            {
                Bounds me = own.WorldBounds, other = solid.WorldBounds;
                // The other axis is narrowed so that sliding along a surface is not a hit.
                bool hit = axis == 0
                    ? me.min.x < other.max.x && other.min.x < me.max.x && me.min.y < other.max.y - Contact && other.min.y + Contact < me.max.y
                    : me.min.y < other.max.y && other.min.y < me.max.y && me.min.x < other.max.x - Contact && other.min.x + Contact < me.max.x;
                if (!hit) continue;
                float push = axis == 0
                    ? (delta > 0 ? other.min.x - me.max.x : other.max.x - me.min.x)
                    : (delta > 0 ? other.min.y - me.max.y : other.max.y - me.min.y);
                if (axis == 0) { pos.x += push; body.velocity.x = 0; }
                else { pos.y += push; body.velocity.y = 0; }
                body.transform.position = pos;
            }
        }

        static void Notify(Collider2D a, Collider2D b, string phase)
        {
            if (a.destroyed || b.destroyed) return;
            if (a.isTrigger || b.isTrigger)
            {
                Host.SendToObject(a.gameObject, "OnTrigger" + phase + "2D", b);
                Host.SendToObject(b.gameObject, "OnTrigger" + phase + "2D", a);
            }
            else
            {
                // The Collision2D given carries only the other collider; Unity's also holds the
                // contact points, the relative velocity and the rigidbodies.
                Host.SendToObject(a.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = b });
                Host.SendToObject(b.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = a });
            }
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, 0, direction, distance, layerMask);
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, radius, direction, distance, layerMask);
        }

        /// <summary>Nearest box on the mask's layers along the ray; boxes grow by the radius.</summary>
        static RaycastHit2D Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            var best = new RaycastHit2D();
            float bestT = float.PositiveInfinity;
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
                Bounds b = c.WorldBounds;
                // The box grows by the radius as a square, so near a corner a CircleCast hits here
                // where Unity's round circle would pass by; a Raycast uses radius 0 and gets the
                // bare box.
                Vector2 min = (Vector2)b.min - new Vector2(radius, radius), max = (Vector2)b.max + new Vector2(radius, radius);
                float tMin = 0, tMax = distance;
                Vector2 normal = -d;
                bool miss = false;
                for (int axis = 0; axis < 2 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, v = axis == 0 ? d.x : d.y;
                    float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                    if (Math.Abs(v) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                    if (t1 > tMin)
                    {
                        tMin = t1;
                        normal = axis == 0 ? new Vector2(-Math.Sign(v), 0) : new Vector2(0, -Math.Sign(v));
                    }
                    tMax = Math.Min(tMax, t2);
                    miss = tMin > tMax;
                }
                if (miss || tMin >= bestT) continue;
                bestT = tMin;
                best = new RaycastHit2D { collider = c, distance = tMin, point = origin + d * tMin - normal * radius, normal = normal };
            }
            return best;
        }
    }
}
