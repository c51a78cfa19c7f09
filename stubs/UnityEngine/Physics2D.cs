// Stand-in for Unity's 2D physics: bodies move by velocity (and fall by gravity unless kinematic) and turn
// by angular velocity each fixed step; colliders are boxes (polygons by their bounds for overlaps); when
// two start to overlap, OnTriggerEnter2D or OnCollisionEnter2D goes to both objects' scripts, and a
// colliding dynamic body bounces back. RaycastAll with a zero direction returns the colliders at a point.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        [field: SerializeField] public Vector2 velocity { get; set; }
        [field: SerializeField] public float angularVelocity { get; set; }
        [field: SerializeField] public bool isKinematic { get; set; }
    }

    public abstract class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Vector2 m_Offset;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }

        protected abstract Rect LocalBounds { get; }

        internal Rect WorldBounds
        {
            get
            {
                Rect b = LocalBounds;
                Vector3 min = transform.TransformPoint(new Vector2(b.xMin, b.yMin) + m_Offset);
                Vector3 max = transform.TransformPoint(new Vector2(b.xMax, b.yMax) + m_Offset);
                return new Rect(Math.Min(min.x, max.x), Math.Min(min.y, max.y), Math.Abs(max.x - min.x), Math.Abs(max.y - min.y));
            }
        }

        internal virtual bool OverlapPoint(Vector2 point) { return WorldBounds.Contains(point); }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 size { get { return m_Size; } set { m_Size = value; } }
        protected override Rect LocalBounds { get { return new Rect(-m_Size.x / 2, -m_Size.y / 2, m_Size.x, m_Size.y); } }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        [SerializeField] Vector2[] m_Points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        public Vector2[] points { get { return m_Points; } set { m_Points = value; } }

        protected override Rect LocalBounds
        {
            get
            {
                float x0 = m_Points.Min(p => p.x), y0 = m_Points.Min(p => p.y);
                return new Rect(x0, y0, m_Points.Max(p => p.x) - x0, m_Points.Max(p => p.y) - y0);
            }
        }

        internal override bool OverlapPoint(Vector2 point)
        {
            Vector2[] w = m_Points.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray();
            bool inside = false;
            for (int i = 0, j = w.Length - 1; i < w.Length; j = i++)
            {
                if ((w[i].y > point.y) != (w[j].y > point.y) && point.x < (w[j].x - w[i].x) * (point.y - w[i].y) / (w[j].y - w[i].y) + w[i].x)
                    inside = !inside;
            }
            return inside;
        }
    }

    public class Collision2D
    {
        internal Collider2D collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        static readonly Vector2 s_Gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Colliders()
        {
            return Engine.All().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Collider2D>()).Where(c => c.enabled);
        }

        /// <summary>
        /// The direction is ignored in this stub. The result holds only the colliders that contain
        /// the origin, in scene order. Unity instead casts a ray along the direction and orders the
        /// hits by distance.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            return Colliders().Where(c => c.OverlapPoint(origin)).Select(c => new RaycastHit2D { collider = c }).ToArray();
        }

        internal static void Simulate(float dt)
        {
            var bodies = Engine.All().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList();
            foreach (Rigidbody2D body in bodies)
            {
                if (!body.isKinematic) body.velocity += s_Gravity * dt;
                if (body.velocity != Vector2.zero) body.transform.position += (Vector3)(body.velocity * dt);
                if (body.angularVelocity != 0)
                {
                    Vector3 e = body.transform.eulerAngles;
                    body.transform.rotation = Quaternion.Euler(e.x, e.y, e.z + body.angularVelocity * dt);
                }
            }
            List<Collider2D> colliders = Colliders().ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            foreach (Rigidbody2D body in bodies)
            {
                foreach (Collider2D mine in body.GetComponents<Collider2D>().Where(c => c.enabled))
                {
                    foreach (Collider2D other in colliders)
                    {
                        if (other.gameObject == body.gameObject || !mine.WorldBounds.Overlaps(other.WorldBounds)) continue;
                        var pair = mine.GetHashCode() < other.GetHashCode() ? (mine, other) : (other, mine);
                        // This stub reports only the start of an overlap. Unity also sends
                        // OnTriggerStay2D, OnTriggerExit2D and the matching stay and exit
                        // collision messages, which this stub never sends.
                        if (touching.Add(pair) && !s_Touching.Contains(pair)) Enter(mine, other);
                    }
                }
            }
            s_Touching = touching;
        }

        static void Enter(Collider2D a, Collider2D b)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Send(a.gameObject, "OnTriggerEnter2D", b);
                Send(b.gameObject, "OnTriggerEnter2D", a);
                return;
            }
            foreach (Collider2D c in new[] { a, b })
            {
                var body = c.GetComponent<Rigidbody2D>();
                // This stub does not resolve contacts. A dynamic body's velocity is simply
                // reversed and halved, so (2, -4) becomes (-1, 2), and the bodies can stay
                // overlapped. Unity separates the bodies and applies friction and bounciness.
                if (body != null && !body.isKinematic) body.velocity = body.velocity * -0.5f;
            }
            Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
            Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
        }

        static void Send(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Messages.Send(mb, message, arg);
        }
    }
}
