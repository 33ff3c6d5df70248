// Stand-in for UnityEngine's 2D physics: colliders have real bounds from their size, offset and
// transform, and the queries (OverlapPoint, OverlapBox, Raycast...) test them. Nothing is simulated:
// the host delivers the collision and trigger messages. Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }
    public enum CollisionDetectionMode2D { Discrete, Continuous }
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public bool usedByEffector;
        public PhysicsMaterial2D sharedMaterial;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        /// <summary>The shape's corners in local space, before offset.</summary>
        internal abstract Vector2[] LocalShape();
        internal virtual bool ContainsLocal(Vector2 p)
        {
            Vector2[] poly = LocalShape();
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            return inside;
        }

        public Bounds bounds
        {
            get
            {
                Vector2[] shape = LocalShape();
                var b = new Bounds(transform.TransformPoint(shape[0] + offset), Vector3.zero);
                foreach (Vector2 p in shape) b.Encapsulate(transform.TransformPoint(p + offset));
                Vector3 c = b.center; c.z = transform.position.z; b.center = c;
                return b;
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            if (!isActiveAndEnabled) return false;
            Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            return ContainsLocal((Vector2)local - offset);
        }
        public Vector2 ClosestPoint(Vector2 position) => bounds.ClosestPoint(position);
        /// <summary>
        /// Touching here means the colliders' axis-aligned bounds overlap, whereas Unity reports
        /// contacts of the actual shapes from the last physics step.
        /// </summary>
        public bool IsTouching(Collider2D other) => other != null && isActiveAndEnabled && other.isActiveAndEnabled && Overlaps2D(bounds, other.bounds);
        public bool IsTouchingLayers(int layerMask = -1) => Physics2D.All().Any(c => c != this && (layerMask & (1 << c.gameObject.layer)) != 0 && IsTouching(c));
        public int OverlapCollider(ContactFilter2D filter, List<Collider2D> results)
        {
            results.Clear();
            results.AddRange(Physics2D.All().Where(c => c != this && filter.Accepts(c) && IsTouching(c)));
            return results.Count;
        }
        public int OverlapCollider(ContactFilter2D filter, Collider2D[] results)
        {
            var list = new List<Collider2D>();
            OverlapCollider(filter, list);
            int n = Math.Min(list.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = list[i];
            return n;
        }
        internal static bool Overlaps2D(Bounds a, Bounds b) => a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public float edgeRadius;
        public bool autoTiling;
        internal override Vector2[] LocalShape()
        {
            Vector2 h = size / 2;
            return new[] { new Vector2(-h.x, -h.y), new Vector2(-h.x, h.y), new Vector2(h.x, h.y), new Vector2(h.x, -h.y) };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2[] LocalShape()
        {
            var pts = new Vector2[16];
            for (int i = 0; i < 16; i++) pts[i] = new Vector2(Mathf.Cos(i * Mathf.PI / 8), Mathf.Sin(i * Mathf.PI / 8)) * radius;
            return pts;
        }
        internal override bool ContainsLocal(Vector2 p) => p.sqrMagnitude <= radius * radius;
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        /// <summary>
        /// The capsule is treated as a plain box of its size, without the rounded ends Unity gives
        /// it.
        /// </summary>
        internal override Vector2[] LocalShape() => new BoxCollider2D { size = size }.LocalShape();
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new BoxCollider2D().LocalShape();
        /// <summary>
        /// Only one path exists in this stub, so the index is ignored, whereas Unity keeps a
        /// separate point list per path.
        /// </summary>
        public int pathCount => 1;
        public Vector2[] GetPath(int index) => points;
        public void SetPath(int index, Vector2[] path) => points = path;
        public void SetPath(int index, List<Vector2> path) => points = path.ToArray();
        internal override Vector2[] LocalShape() => points.Length > 0 ? points : new[] { Vector2.zero };
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        internal override Vector2[] LocalShape() => points;
        internal override bool ContainsLocal(Vector2 p) => false;
    }

    public class PhysicsMaterial2D : Object { public float friction = 0.4f, bounciness; }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public bool simulated = true;
        public Vector2 velocity;
        public Vector2 linearVelocity { get => velocity; set => velocity = value; }
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public float drag, angularDrag = 0.05f;
        public float linearDamping { get => drag; set => drag = value; }
        public bool freezeRotation;
        public RigidbodyConstraints2D constraints;
        public CollisionDetectionMode2D collisionDetectionMode;
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public float rotation { get => transform.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }
        /// <summary>
        /// The transform moves at once, whereas Unity applies MovePosition during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector2 p) => position = p;
        public void MoveRotation(float angle) => rotation = angle;
        public void MoveRotation(Quaternion q) => transform.rotation = q;
        /// <summary>
        /// Velocity changes at once, by force times Time.fixedDeltaTime over mass in Force mode,
        /// whereas Unity accumulates forces and applies them in the next physics step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => velocity += mode == ForceMode2D.Impulse ? force / mass : force * Time.fixedDeltaTime / mass;
        /// <summary>
        /// The mode is ignored and torque is divided by mass rather than the body's inertia, unlike
        /// Unity.
        /// </summary>
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) => angularVelocity += torque / mass;
        public void Sleep() => velocity = Vector2.zero;
        public void WakeUp() { }
        public bool IsSleeping() => velocity == Vector2.zero;
    }

    public struct ContactPoint2D
    {
        public Vector2 point, normal;
        public Collider2D collider, otherCollider;
    }

    /// <summary>What OnCollisionEnter2D receives; the host builds it from the two colliders.</summary>
    public class Collision2D
    {
        public Collider2D collider, otherCollider;
        public Vector2 relativeVelocity;
        public ContactPoint2D[] contacts = new ContactPoint2D[0];
        public Collision2D() { }
        public Collision2D(Collider2D collider, Collider2D otherCollider) { this.collider = collider; this.otherCollider = otherCollider; }
        public GameObject gameObject => collider?.gameObject;
        public Transform transform => collider?.transform;
        public Rigidbody2D rigidbody => collider?.attachedRigidbody;
        public int contactCount => contacts.Length;
        public ContactPoint2D GetContact(int index) => contacts[index];
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance, fraction;
        public Transform transform => collider?.transform;
        public Rigidbody2D rigidbody => collider?.attachedRigidbody;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct ContactFilter2D
    {
        public bool useTriggers, useLayerMask;
        public LayerMask layerMask;
        public ContactFilter2D NoFilter() => new ContactFilter2D { useTriggers = true };
        public void SetLayerMask(LayerMask mask) { layerMask = mask; useLayerMask = true; }
        internal bool Accepts(Collider2D c) => (useTriggers || !c.isTrigger || !useLayerMask) && (!useLayerMask || (layerMask.value & (1 << c.gameObject.layer)) != 0);
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public static bool queriesHitTriggers = true;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        static readonly HashSet<(Collider2D, Collider2D)> s_Ignored = new HashSet<(Collider2D, Collider2D)>();

        internal static IEnumerable<Collider2D> All() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled);
        static IEnumerable<Collider2D> Query(int layerMask) =>
            All().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger));

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) => OverlapPointAll(point, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) => Query(layerMask).Where(c => c.OverlapPoint(point)).ToArray();
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            Query(layerMask).Where(c => Vector2.Distance(c.bounds.ClosestPoint(point), point) <= radius).ToArray();
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers) => OverlapBoxAll(point, size, angle, layerMask).FirstOrDefault();
        /// <summary>
        /// The angle is ignored and the box is compared against bounds, whereas Unity rotates the
        /// box and tests real shapes.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers) =>
            Query(layerMask).Where(c => Collider2D.Overlaps2D(c.bounds, new Bounds(point, size))).ToArray();
        public static Collider2D OverlapArea(Vector2 a, Vector2 b, int layerMask = DefaultRaycastLayers) =>
            OverlapBox((a + b) / 2, new Vector2(Math.Abs(a.x - b.x), Math.Abs(a.y - b.y)), 0, layerMask);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        /// <summary>
        /// Rays test each collider's bounding box, not its shape, and normal is never set, unlike
        /// Unity.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 dir = direction.normalized;
            foreach (Collider2D c in Query(layerMask))
            {
                Bounds b = c.bounds;
                float tMin = 0, tMax = distance;
                if (!Slab(origin.x, dir.x, b.min.x, b.max.x, ref tMin, ref tMax) || !Slab(origin.y, dir.y, b.min.y, b.max.y, ref tMin, ref tMax)) continue;
                hits.Add(new RaycastHit2D { collider = c, distance = tMin, point = origin + dir * tMin, fraction = float.IsInfinity(distance) ? 0 : tMin / distance });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        static bool Slab(float o, float d, float lo, float hi, ref float tMin, ref float tMax)
        {
            if (Math.Abs(d) < 1e-9f) return o >= lo && o <= hi;
            float t1 = (lo - o) / d, t2 = (hi - o) / d;
            if (t1 > t2) (t1, t2) = (t2, t1);
            tMin = Math.Max(tMin, t1); tMax = Math.Min(tMax, t2);
            return tMin <= tMax;
        }
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers) => Raycast(start, end - start, (end - start).magnitude, layerMask);
        /// <summary>
        /// Only the ray's origin is tested, and its direction and the distance are ignored, whereas
        /// Unity casts along the ray.
        /// </summary>
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Collider2D c = OverlapPoint(ray.origin, layerMask);
            return c == null ? default : new RaycastHit2D { collider = c, point = ray.origin };
        }
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true) { if (ignore) s_Ignored.Add((a, b)); else s_Ignored.Remove((a, b)); }
        public static bool GetIgnoreCollision(Collider2D a, Collider2D b) => s_Ignored.Contains((a, b)) || s_Ignored.Contains((b, a));
        /// <summary>
        /// The body is empty, so layer pairs are not recorded, unlike Unity.
        /// </summary>
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true) { }
        public static void SyncTransforms() { }
    }
}
