// Stand-in of Unity's 2D physics: box colliders, rigidbodies moved each fixed step, solid bodies
// kept out of static ones, and trigger and collision messages for touching pairs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool freezeRotation;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
        public bool isTrigger;

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                var scale = new Vector3(Math.Abs(s.x), Math.Abs(s.y), 1);
                return new Bounds(transform.position + Vector3.Scale(offset, scale), Vector3.Scale(size, scale));
            }
        }

        /// <summary>
        /// Only the collider's own GameObject is searched here, unlike Unity, where a Rigidbody2D
        /// on a parent GameObject also counts as attached.
        /// </summary>
        public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics2D
    {
        public const float Gravity = -9.81f;
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(float dt)
        {
            var moved = new Dictionary<Rigidbody2D, Vector3>();
            foreach (Rigidbody2D rb in Live<Rigidbody2D>())
            {
                rb.velocity.y += Gravity * rb.gravityScale * dt;
                Vector3 delta = rb.velocity * dt;
                rb.transform.position += delta;
                moved[rb] = delta;
            }
            List<Collider2D> colliders = Live<Collider2D>().Where(c => c.enabled).ToList();
            foreach (Collider2D body in colliders.Where(c => !c.isTrigger && c.attachedRigidbody))
            {
                // Solid bodies are pushed out only of colliders without a rigidbody, and only
                // their position moves; in Unity two bodies with rigidbodies also collide, and the
                // solver changes their velocities.
                foreach (Collider2D wall in colliders.Where(c => !c.isTrigger && !c.attachedRigidbody)) PushOut(body, wall);
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || (!a.attachedRigidbody && !b.attachedRigidbody)) continue;
                    if (Touching(a, b, Delta(a, moved), Delta(b, moved))) now.Add((a, b));
                }
            }
            foreach (var (a, b) in now)
            {
                string phase = contacts.Contains((a, b)) ? "Stay2D" : "Enter2D";
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.Send(a.gameObject, "OnTrigger" + phase, b);
                    Engine.Send(b.gameObject, "OnTrigger" + phase, a);
                }
                else
                {
                    Engine.Send(a.gameObject, "OnCollision" + phase, new Collision2D { collider = b });
                    Engine.Send(b.gameObject, "OnCollision" + phase, new Collision2D { collider = a });
                }
            }
            // A pair that stops touching just drops out here, with no Exit2D message, unlike
            // Unity, which sends OnTriggerExit2D or OnCollisionExit2D.
            contacts = now;
        }

        static IEnumerable<T> Live<T>()
        {
            return Engine.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();
        }

        static Vector3 Delta(Collider2D c, Dictionary<Rigidbody2D, Vector3> moved)
        {
            Rigidbody2D rb = c.attachedRigidbody;
            return rb != null && moved.TryGetValue(rb, out Vector3 d) ? d : Vector3.zero;
        }

        /// <summary>
        /// Tests the pair along the step's path too, so that a fast body does not pass through.
        /// </summary>
        static bool Touching(Collider2D a, Collider2D b, Vector3 da, Vector3 db)
        {
            Bounds ba = a.bounds, bb = b.bounds;
            int n = Math.Max(1, (int)Math.Ceiling(Math.Max(da.magnitude, db.magnitude) / 0.25f));
            for (int k = 0; k <= n; k++)
            {
                float back = 1 - (float)k / n;
                var pa = new Bounds(ba.center - da * back, ba.size);
                var pb = new Bounds(bb.center - db * back, bb.size);
                if (pa.Intersects(pb)) return true;
            }
            return false;
        }

        static void PushOut(Collider2D body, Collider2D wall)
        {
            Bounds a = body.bounds, w = wall.bounds;
            float dx = Math.Min(a.max.x - w.min.x, w.max.x - a.min.x);
            float dy = Math.Min(a.max.y - w.min.y, w.max.y - a.min.y);
            if (dx <= 0 || dy <= 0) return;
            Vector3 p = body.transform.position;
            if (dx < dy) p.x += a.center.x < w.center.x ? -dx : dx;
            else p.y += a.center.y < w.center.y ? -dy : dy;
            body.transform.position = p;
        }
    }
}
