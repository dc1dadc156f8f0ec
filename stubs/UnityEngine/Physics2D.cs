// Stand-in for Unity's 2D physics, kept plain: axis-aligned boxes and circles (rotation ignored),
// gravity, velocities and forces, bodies that stop against solid colliders and push dynamic ones,
// and the collision and trigger messages once per contact.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public sealed class Rigidbody2D : Component
    {
        public bool isKinematic;
        public Vector2 velocity;
        /// <summary>
        /// angularVelocity is stored but never applied in this stub, so a body never turns; in
        /// Unity it rotates the body each physics step.
        /// </summary>
        public float angularVelocity;
        public float gravityScale = 1;
        Vector2 force;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 f)
        {
            if (isKinematic) return;
            force += f;
        }

        /// <summary>
        /// Forces are added to velocity with no mass in this stub, as if every body had mass 1;
        /// Unity divides a force by Rigidbody2D.mass.
        /// </summary>
        internal void Integrate(float dt)
        {
            if (!isKinematic)
                velocity += (Physics2D.gravity * gravityScale + force) * dt;
            force = Vector2.zero;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();

        internal Vector2 Center => transform.position;

        /// <summary>Half the box's width and height, or the circle's radius in x.</summary>
        internal abstract Vector2 Extents { get; }

        internal virtual bool IsCircle => false;

        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 Extents => new Vector2(Math.Abs(size.x * transform.lossyScale.x), Math.Abs(size.y * transform.lossyScale.y)) / 2;
    }

    /// <summary>Taken as a unit box under the transform's scale.</summary>
    public sealed class PolygonCollider2D : Collider2D
    {
        internal override Vector2 Extents => new Vector2(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y)) / 2;
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool IsCircle => true;

        internal override Vector2 Extents
        {
            get
            {
                float r = radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
                return new Vector2(r, r);
            }
        }
    }

    /// <summary>
    /// Only the other collider is filled in here; Unity's Collision2D also carries the contact
    /// points, the relative velocity and the other body.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float ContactGap = 0.01f, Penetration = -1e-4f;

        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> SceneColliders()
        {
            var found = new List<Collider2D>();
            foreach (GameObject go in Engine.objects)
            {
                foreach (Component c in go.components)
                {
                    if (c is Collider2D collider && collider.Live) found.Add(collider);
                }
            }
            return found;
        }

        /// <summary>Whether two shapes overlap, or come within gap of each other.</summary>
        static bool Overlap(Collider2D a, Collider2D b, float gap)
        {
            if (a.IsCircle && b.IsCircle)
                return Vector2.Distance(a.Center, b.Center) < a.Extents.x + b.Extents.x + gap;
            if (a.IsCircle || b.IsCircle)
            {
                Collider2D circle = a.IsCircle ? a : b, box = a.IsCircle ? b : a;
                Vector2 c = circle.Center, bc = box.Center, e = box.Extents;
                var nearest = new Vector2(Mathf.Clamp(c.x, bc.x - e.x, bc.x + e.x), Mathf.Clamp(c.y, bc.y - e.y, bc.y + e.y));
                return Vector2.Distance(c, nearest) < circle.Extents.x + gap;
            }
            Vector2 d = a.Center - b.Center, s = a.Extents + b.Extents;
            return Math.Abs(d.x) < s.x + gap && Math.Abs(d.y) < s.y + gap;
        }

        static bool Contains(Collider2D c, Vector2 point)
        {
            Vector2 d = point - c.Center, e = c.Extents;
            return c.IsCircle ? d.magnitude < e.x : Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y;
        }

        /// <summary>The front collider (lowest z) under a world point, for the mouse.</summary>
        internal static Collider2D Pick(Vector2 point)
        {
            Collider2D front = null;
            foreach (Collider2D c in SceneColliders())
            {
                if (Contains(c, point) && (front == null || c.transform.position.z < front.transform.position.z))
                    front = c;
            }
            return front;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            var found = new List<Collider2D>();
            var probe = new GameObject("probe");
            Engine.objects.Remove(probe);
            var circle = new CircleCollider2D { radius = radius };
            probe.Attach(circle);
            probe.transform.position = point;
            foreach (Collider2D c in SceneColliders())
            {
                if ((layerMask & 1 << c.gameObject.layer) != 0 && Overlap(circle, c, 0)) found.Add(c);
            }
            return found.ToArray();
        }

        /// <summary>One fixed step: bodies move, solid ones stop and push, then contacts are reported.</summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider2D> colliders = SceneColliders();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body == null || !go.activeInHierarchy) continue;
                body.Integrate(dt);
                Move(body, body.velocity.x * dt, true, colliders, touching);
                Move(body, body.velocity.y * dt, false, colliders, touching);
            }
            foreach (Collider2D a in colliders)
            {
                foreach (Collider2D b in colliders)
                {
                    if (a.id < b.id && Pair(a, b) && Overlap(a, b, ContactGap)) touching.Add((a, b));
                }
            }
            // Only enter messages are sent in this stub; Unity also sends OnCollisionStay2D,
            // OnCollisionExit2D and their trigger forms while a pair stays in contact or parts.
            foreach (var (a, b) in touching)
            {
                if (contacts.Contains((a, b)) || !a.Live || !b.Live) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Engine.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Engine.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
            contacts.Clear();
            contacts.UnionWith(touching);
        }

        static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b) => a.id < b.id ? (a, b) : (b, a);

        static bool Pair(Collider2D a, Collider2D b)
        {
            Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            return (ra != null || rb != null) && ra != rb;
        }

        static void Move(Rigidbody2D body, float distance, bool alongX, List<Collider2D> colliders, HashSet<(Collider2D, Collider2D)> touching)
        {
            if (distance == 0) return;
            Transform t = body.transform;
            Vector3 start = t.position;
            var step = alongX ? new Vector3(distance, 0, 0) : new Vector3(0, distance, 0);
            List<Collider2D> own = colliders.FindAll(c => !c.isTrigger && c.attachedRigidbody == body);
            var before = new HashSet<Collider2D>();
            foreach (Collider2D mine in own)
                before.UnionWith(colliders.FindAll(o => Solid(mine, o, body) && Overlap(mine, o, Penetration)));
            t.position = start + step;
            var blockers = new List<Collider2D>();
            foreach (Collider2D mine in own)
            {
                foreach (Collider2D o in colliders.FindAll(o => Solid(mine, o, body) && !before.Contains(o) && Overlap(mine, o, Penetration)))
                {
                    Rigidbody2D other = o.attachedRigidbody;
                    if (body.isKinematic && (other == null || other.isKinematic)) continue;
                    touching.Add(Key(mine, o));
                    if (body.isKinematic)
                        Push(mine, o, other, step, alongX);
                    else
                        blockers.Add(o);
                }
            }
            if (blockers.Count == 0) return;
            // Back off to the last point where nothing new overlaps.
            t.position = start + step * Boundary(0, 1, f =>
            {
                t.position = start + step * f;
                return own.Exists(mine => blockers.Exists(o => Overlap(mine, o, Penetration)));
            });
            float speed = alongX ? body.velocity.x : body.velocity.y;
            foreach (Collider2D o in blockers)
            {
                Rigidbody2D other = o.attachedRigidbody;
                if (other != null && !other.isKinematic)
                    other.velocity = alongX ? new Vector2(speed, other.velocity.y) : new Vector2(other.velocity.x, speed);
            }
            body.velocity = alongX ? new Vector2(0, body.velocity.y) : new Vector2(body.velocity.x, 0);
        }

        /// <summary>A kinematic body moves a dynamic one it runs into out of its way; it stops along that axis.</summary>
        static void Push(Collider2D mine, Collider2D o, Rigidbody2D other, Vector3 step, bool alongX)
        {
            Vector3 from = other.transform.position;
            other.transform.position = from + step * Boundary(1, 0, f =>
            {
                other.transform.position = from + step * f;
                return Overlap(mine, o, Penetration);
            });
            other.velocity = alongX ? new Vector2(0, other.velocity.y) : new Vector2(other.velocity.x, 0);
        }

        /// <summary>Between a fraction that does not overlap and one that does, the last that does not.</summary>
        static float Boundary(float free, float hit, Func<float, bool> overlaps)
        {
            for (int i = 0; i < 12; i++)
            {
                float mid = (free + hit) / 2;
                if (overlaps(mid)) hit = mid; else free = mid;
            }
            return free;
        }

        static bool Solid(Collider2D mine, Collider2D other, Rigidbody2D body) =>
            !other.isTrigger && other.attachedRigidbody != body;
    }
}
