// Stand-in of the Unity engine: plain 2D physics — bodies under gravity, axis-aligned boxes, triggers and queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        [NonSerialized] internal Vector2 force;

        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;

        /// <summary>A force (mass 1) applied over the next physics step.</summary>
        public void AddForce(Vector2 force) => this.force += force;
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }

        internal abstract Vector2 Size { get; }

        /// <summary>The body that moves this collider: on its object or a parent.</summary>
        internal Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        /// <summary>The world box (rotation ignored, scale applied).</summary>
        internal void GetBox(out Vector2 min, out Vector2 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector2 center = (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
            Vector2 half = new Vector2(Math.Abs(Size.x * scale.x) / 2f, Math.Abs(Size.y * scale.y) / 2f);
            min = center - half;
            max = center + half;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override Vector2 Size => size;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        const float skin = 1e-4f;          // overlap below this is touching, for solids
        const float contactOffset = 0.01f; // touching within this counts, for triggers
        static readonly Vector2 defaultGravity = new Vector2(0f, -9.81f);
        static readonly Dictionary<long, (Collider2D a, Collider2D b)> touching = new Dictionary<long, (Collider2D, Collider2D)>();

        public static Vector2 gravity { get; set; } = defaultGravity;

        /// <summary>Every collider the ray meets within distance, nearest first (triggers too).</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity)
        {
            List<(float, Collider2D)> hits = new List<(float, Collider2D)>();
            float length = direction.magnitude;
            if (length == 0f) return new RaycastHit2D[0];
            Vector2 dir = direction / length;
            // Colliders on every layer are hit here, Ignore Raycast included, whereas Unity's
            // RaycastAll without a mask skips that layer.
            foreach (Collider2D c in Colliders())
            {
                c.GetBox(out Vector2 min, out Vector2 max);
                if (RayMeetsBox(origin, dir, min, max, out float at) && at <= distance) hits.Add((at, c));
            }
            hits.Sort((p, q) => p.Item1.CompareTo(q.Item1));
            return hits.ConvertAll(h => new RaycastHit2D { collider = h.Item2 }).ToArray();
        }

        /// <summary>The first collider within radius of point whose object's layer is in layerMask.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1)
        {
            foreach (Collider2D c in Colliders())
            {
                // The default mask of -1 takes every layer here, while Unity's default mask leaves
                // out Ignore Raycast.
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.GetBox(out Vector2 min, out Vector2 max);
                float dx = point.x - Math.Clamp(point.x, min.x, max.x), dy = point.y - Math.Clamp(point.y, min.y, max.y);
                if (dx * dx + dy * dy <= radius * radius) return c;
            }
            return null;
        }

        static bool RayMeetsBox(Vector2 origin, Vector2 dir, Vector2 min, Vector2 max, out float at)
        {
            float near = 0f, far = float.PositiveInfinity;
            at = 0f;
            if (!Slab(origin.x, dir.x, min.x, max.x, ref near, ref far)) return false;
            if (!Slab(origin.y, dir.y, min.y, max.y, ref near, ref far)) return false;
            at = near;
            return true;
        }

        static bool Slab(float origin, float dir, float min, float max, ref float near, ref float far)
        {
            if (dir == 0f) return origin >= min && origin <= max;
            float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        /// <summary>Enabled colliders on active objects of the loaded scenes, in creation order.</summary>
        static List<Collider2D> Colliders()
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (GameObject go in World.LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider2D collider && collider.enabled) found.Add(collider);
            return found;
        }

        /// <summary>A collider as the step sees it: its body and its world box.</summary>
        sealed class Shape
        {
            internal Collider2D collider;
            internal Rigidbody2D body;
            internal Vector2 min, max;
        }

        /// <summary>One physics step: bodies move under gravity and forces, stopped by solid colliders; then trigger messages.</summary>
        internal static void Step()
        {
            List<Shape> shapes = new List<Shape>();
            foreach (Collider2D c in Colliders())
            {
                Shape shape = new Shape { collider = c, body = c.attachedRigidbody };
                c.GetBox(out shape.min, out shape.max);
                shapes.Add(shape);
            }
            foreach (GameObject go in World.LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is Rigidbody2D body) Move(body, shapes);
            // Only trigger messages follow; solid contacts send no OnCollisionEnter2D or
            // OnCollisionExit2D in this stub, unlike Unity.
            UpdateTriggers(shapes);
        }

        static void Move(Rigidbody2D body, List<Shape> shapes)
        {
            // The step uses the frame's delta time, where Unity's physics advances by a fixed
            // timestep.
            float dt = Time.deltaTime;
            Vector2 v = body.velocity + gravity * (body.gravityScale * dt) + body.force * dt;
            body.force = Vector2.zero;
            List<Shape> mine = shapes.FindAll(s => s.body == body);
            // Every other solid acts as an immovable wall, even one with its own body, so bodies
            // stop at each other instead of pushing as Unity's dynamic bodies do.
            List<Shape> others = shapes.FindAll(s => !s.collider.isTrigger && s.body != body);
            List<Shape> solid = mine.FindAll(s => !s.collider.isTrigger);
            float dx = Sweep(solid, others, v.x * dt, 0);
            // A blocked axis loses its whole speed and the other axis keeps all of its speed:
            // there is no friction or bounce here, unlike Unity's default physics material, which
            // has friction.
            if (dx != v.x * dt) v.x = 0f;
            Shift(mine, new Vector2(dx, 0f));
            float dy = Sweep(solid, others, v.y * dt, 1);
            if (dy != v.y * dt) v.y = 0f;
            Shift(mine, new Vector2(0f, dy));
            body.velocity = v;
            body.transform.position += new Vector3(dx, dy, 0f);
        }

        static void Shift(List<Shape> shapes, Vector2 by)
        {
            foreach (Shape s in shapes)
            {
                s.min += by;
                s.max += by;
            }
        }

        /// <summary>How far the boxes may go along the axis (0: x, 1: y) before a solid box stops them.</summary>
        static float Sweep(List<Shape> mine, List<Shape> others, float delta, int axis)
        {
            if (delta == 0f) return 0f;
            int across = 1 - axis;
            foreach (Shape m in mine)
                foreach (Shape o in others)
                {
                    if (Get(m.min, across) >= Get(o.max, across) - skin || Get(m.max, across) <= Get(o.min, across) + skin) continue;
                    if (delta > 0f && Get(m.max, axis) <= Get(o.min, axis) + skin)
                        delta = Math.Min(delta, Math.Max(0f, Get(o.min, axis) - Get(m.max, axis)));
                    else if (delta < 0f && Get(m.min, axis) >= Get(o.max, axis) - skin)
                        delta = Math.Max(delta, Math.Min(0f, Get(o.max, axis) - Get(m.min, axis)));
                }
            return delta;
        }

        static float Get(Vector2 v, int axis) => axis == 0 ? v.x : v.y;

        /// <summary>Sends OnTriggerEnter2D / OnTriggerExit2D for pairs with a trigger that began or stopped touching.</summary>
        static void UpdateTriggers(List<Shape> shapes)
        {
            Dictionary<long, (Collider2D a, Collider2D b)> now = new Dictionary<long, (Collider2D, Collider2D)>();
            for (int i = 0; i < shapes.Count; i++)
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape a = shapes[i], b = shapes[j];
                    // One trigger is enough for a pair in this stub, whereas Unity also needs a
                    // Rigidbody2D on at least one side, so two colliders without bodies never
                    // trigger there.
                    if (!a.collider.isTrigger && !b.collider.isTrigger) continue;
                    if (a.collider.gameObject == b.collider.gameObject || (a.body != null && a.body == b.body)) continue;
                    if (Touch(a, b)) now[Key(a.collider, b.collider)] = (a.collider, b.collider);
                }
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>(), left = new List<(Collider2D, Collider2D)>();
            foreach (var pair in now)
                if (!touching.ContainsKey(pair.Key)) entered.Add(pair.Value);
            foreach (var pair in touching)
                if (!now.ContainsKey(pair.Key)) left.Add(pair.Value);
            touching.Clear();
            foreach (var pair in now) touching.Add(pair.Key, pair.Value);
            // Only enter and exit are sent; this stub sends no OnTriggerStay2D, unlike Unity.
            foreach (var (a, b) in left) Notify("OnTriggerExit2D", a, b);
            foreach (var (a, b) in entered) Notify("OnTriggerEnter2D", a, b);
        }

        static long Key(Collider2D a, Collider2D b) => ((long)a.id << 32) | (uint)b.id;

        static bool Touch(Shape a, Shape b) =>
            a.min.x <= b.max.x + contactOffset && a.max.x >= b.min.x - contactOffset
            && a.min.y <= b.max.y + contactOffset && a.max.y >= b.min.y - contactOffset;

        static void Notify(string message, Collider2D a, Collider2D b)
        {
            Deliver(message, a, b);
            Deliver(message, b, a);
        }

        /// <summary>The message reaches the collider's object and, when elsewhere, its body's object.</summary>
        static void Deliver(string message, Collider2D to, Collider2D other)
        {
            if (!Object.IsAlive(to) || !to.gameObject.InWorld || !to.gameObject.activeInHierarchy) return;
            World.SendToAll(to.gameObject, message, other);
            Rigidbody2D body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject) World.SendToAll(body.gameObject, message, other);
        }

        internal static void Reset()
        {
            touching.Clear();
            gravity = defaultGravity;
        }
    }
}
