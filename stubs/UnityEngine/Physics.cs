// Stand-in of the Unity engine: colliders as spheres, boxes and capsules, the ray queries, and trigger enter and exit.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; set; }
        /// <summary>
        /// Assigning direction stores the vector as given, while Unity's setter normalizes it; a
        /// ray whose direction is later set to a longer vector has GetPoint and every hit distance
        /// measured in multiples of that length.
        /// </summary>
        public Vector3 direction { get; set; }

        public Vector3 GetPoint(float distance)
        {
            return origin + direction * distance;
        }
    }

    public struct RaycastHit
    {
        internal Collider hitCollider;
        internal float hitDistance;

        public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
    }

    public struct Plane
    {
        Vector3 normal;
        float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }

        // Where the ray meets the plane; false when parallel or behind the ray's origin.
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, normal);
            float towards = -Vector3.Dot(ray.origin, normal) - distance;
            if (Math.Abs(along) < 1e-6f)
            {
                enter = 0;
                return false;
            }
            enter = towards / along;
            return enter > 0;
        }
    }

    // A collider's shape in the world: a segment swept by a radius (sphere, capsule) or a box.
    internal struct Shape
    {
        public bool IsBox;
        public Vector3 A, B;
        public float Radius;
        public Quaternion Rotation;
        public Vector3 Half;
        public Vector3 Min, Max;

        public static Shape Capsule(Vector3 a, Vector3 b, float radius)
        {
            var s = new Shape { A = a, B = b, Radius = radius };
            var r = new Vector3(radius, radius, radius);
            s.Min = new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)) - r;
            s.Max = new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)) + r;
            return s;
        }

        public static Shape Box(Vector3 center, Quaternion rotation, Vector3 half)
        {
            var s = new Shape { IsBox = true, A = center, B = center, Rotation = rotation, Half = half };
            Vector3 x = rotation * Vector3.right, y = rotation * Vector3.up, z = rotation * Vector3.forward;
            var extent = new Vector3(
                Math.Abs(x.x) * half.x + Math.Abs(y.x) * half.y + Math.Abs(z.x) * half.z,
                Math.Abs(x.y) * half.x + Math.Abs(y.y) * half.y + Math.Abs(z.y) * half.z,
                Math.Abs(x.z) * half.x + Math.Abs(y.z) * half.y + Math.Abs(z.z) * half.z);
            s.Min = center - extent;
            s.Max = center + extent;
            return s;
        }

        // How far a point is outside the shape (0 or less inside).
        public float Distance(Vector3 p)
        {
            if (!IsBox)
            {
                Vector3 ab = B - A;
                float t = ab.sqrMagnitude < 1e-12f ? 0 : Mathf.Clamp01(Vector3.Dot(p - A, ab) / ab.sqrMagnitude);
                return (p - (A + ab * t)).magnitude - Radius;
            }
            Vector3 q = Quaternion.Inverse(Rotation) * (p - A);
            var outside = new Vector3(Math.Max(Math.Abs(q.x) - Half.x, 0), Math.Max(Math.Abs(q.y) - Half.y, 0), Math.Max(Math.Abs(q.z) - Half.z, 0));
            return outside.magnitude;
        }

        // Slab test of the ray against the shape's axis-aligned bounds.
        bool RayMeetsBounds(Ray ray, float maxDistance, out float near, out float far)
        {
            near = 0;
            far = maxDistance;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { Min.x, Min.y, Min.z }, hi = { Max.x, Max.y, Max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                        return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                    return false;
            }
            return true;
        }

        public bool BoundsOverlap(Shape o)
        {
            return Min.x <= o.Max.x && o.Min.x <= Max.x && Min.y <= o.Max.y && o.Min.y <= Max.y && Min.z <= o.Max.z && o.Min.z <= Max.z;
        }

        public bool Overlaps(Shape o)
        {
            if (IsBox && o.IsBox)
                return BoxesOverlap(this, o);
            if (IsBox)
                return o.Overlaps(this);
            // The distance to a convex shape is convex along the segment: its least value decides.
            Shape other = o;
            Vector3 a = A, ab = B - A;
            float least = Minimum(t => other.Distance(a + ab * t), 0, 1);
            return least - Radius <= 1e-5f;
        }

        // Separating axis test of two boxes.
        static bool BoxesOverlap(Shape p, Shape q)
        {
            Vector3[] ap = { p.Rotation * Vector3.right, p.Rotation * Vector3.up, p.Rotation * Vector3.forward };
            Vector3[] aq = { q.Rotation * Vector3.right, q.Rotation * Vector3.up, q.Rotation * Vector3.forward };
            var axes = new List<Vector3>(ap.Concat(aq));
            foreach (Vector3 u in ap)
                foreach (Vector3 v in aq)
                    axes.Add(Vector3.Cross(u, v));
            Vector3 between = q.A - p.A;
            foreach (Vector3 axis in axes)
            {
                if (axis.sqrMagnitude < 1e-8f)
                    continue;
                float rp = Math.Abs(Vector3.Dot(ap[0], axis)) * p.Half.x + Math.Abs(Vector3.Dot(ap[1], axis)) * p.Half.y + Math.Abs(Vector3.Dot(ap[2], axis)) * p.Half.z;
                float rq = Math.Abs(Vector3.Dot(aq[0], axis)) * q.Half.x + Math.Abs(Vector3.Dot(aq[1], axis)) * q.Half.y + Math.Abs(Vector3.Dot(aq[2], axis)) * q.Half.z;
                if (Math.Abs(Vector3.Dot(between, axis)) > rp + rq)
                    return false;
            }
            return true;
        }

        // The least value of a convex function on [from, to], by ternary search.
        public static float Minimum(Func<float, float> f, float from, float to)
        {
            return f(ArgMinimum(f, from, to));
        }

        public static float ArgMinimum(Func<float, float> f, float from, float to)
        {
            for (int i = 0; i < 80 && to - from > 1e-6f; i++)
            {
                float m1 = from + (to - from) / 3, m2 = to - (to - from) / 3;
                if (f(m1) <= f(m2))
                    to = m2;
                else
                    from = m1;
            }
            return (from + to) / 2;
        }

        // The first distance along the ray at which it meets the shape; a ray from inside meets nothing.
        public bool Raycast(Ray ray, float maxDistance, out float hit)
        {
            hit = 0;
            if (!RayMeetsBounds(ray, maxDistance, out float near, out float far))
                return false;
            Shape self = this;
            Func<float, float> f = t => self.Distance(ray.GetPoint(t));
            if (f(0) <= 0)
                return false;
            float nearest = ArgMinimum(f, near, far);
            if (f(nearest) > 1e-4f)
                return false;
            float from = near, to = nearest;
            for (int i = 0; i < 60; i++)
            {
                float mid = (from + to) / 2;
                if (f(mid) <= 1e-4f)
                    to = mid;
                else
                    from = mid;
            }
            hit = to;
            return true;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // The world shape; null for a collider without one.
        internal virtual Shape? WorldShape()
        {
            return null;
        }

        // A capsule along the given local axis (0 x, 1 y, 2 z), scaled with the transform.
        internal Shape CapsuleShape(Vector3 center, float radius, float height, int direction)
        {
            Vector3 s = transform.lossyScale;
            float[] scale = { Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z) };
            float r = radius * Math.Max(scale[(direction + 1) % 3], scale[(direction + 2) % 3]);
            float half = Math.Max(height * scale[direction] / 2 - r, 0);
            Vector3 axis = transform.rotation * (direction == 0 ? Vector3.right : direction == 1 ? Vector3.up : Vector3.forward);
            Vector3 c = transform.TransformPoint(center);
            return Shape.Capsule(c - axis * half, c + axis * half, r);
        }

        internal bool Live
        {
            get { return !destroyed && enabled && gameObject.activeInHierarchy; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Shape? WorldShape()
        {
            Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2;
            return Shape.Box(transform.TransformPoint(center), transform.rotation, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Shape? WorldShape()
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.TransformPoint(center);
            return Shape.Capsule(c, c, radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))));
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override Shape? WorldShape()
        {
            return CapsuleShape(center, radius, height, direction);
        }
    }

    // An upright capsule that moves its transform; it is not stopped by other colliders here.
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal override Shape? WorldShape()
        {
            return CapsuleShape(center, radius, height, 1);
        }

        // Moves along x and z at the given speed per second for this frame.
        public bool SimpleMove(Vector3 speed)
        {
            if (!Live)
                return false;
            // Unlike Unity's SimpleMove, which also applies gravity and slides along colliders,
            // this moves only in x and z and applies neither; it returns true whenever the
            // controller is live, where Unity returns whether it is grounded.
            transform.position += new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
            return true;
        }
    }

    public static class Physics
    {
        // The overlapping pairs, by their instance ids.
        static Dictionary<(int, int), (Collider, Collider)> touching = new Dictionary<(int, int), (Collider, Collider)>();

        // The nearest collider the ray meets within the distance, triggers included.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            // Distances beyond 1e5 are cut to 1e5, so a collider farther away is never hit,
            // whereas Unity's default of Mathf.Infinity reaches any distance; triggers always
            // count, with no option or layer mask to leave them out.
            if (float.IsInfinity(maxDistance) || maxDistance > 1e5f)
                maxDistance = 1e5f;
            bool any = false;
            foreach (Collider c in LiveColliders())
            {
                Shape? shape = c.WorldShape();
                if (shape == null || !shape.Value.Raycast(ray, maxDistance, out float d) || (any && d >= hitInfo.hitDistance))
                    continue;
                any = true;
                hitInfo.hitCollider = c;
                hitInfo.hitDistance = d;
            }
            return any;
        }

        static List<Collider> LiveColliders()
        {
            var found = new List<Collider>();
            foreach (GameObject go in EngineHost.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider col && col.Live)
                            found.Add(col);
            return found;
        }

        // Each fixed step (EngineHost.PhysicsStep): pairs of colliders on different objects, at least
        // one a trigger, that begin to overlap get OnTriggerEnter and pairs that stop get
        // OnTriggerExit, on both objects. As in Unity, a pair whose collider was disabled,
        // deactivated or destroyed is dropped without OnTriggerExit.
        internal static void Step()
        {
            var shapes = new List<KeyValuePair<Collider, Shape>>();
            foreach (Collider c in LiveColliders())
            {
                Shape? s = c.WorldShape();
                if (s != null)
                    shapes.Add(new KeyValuePair<Collider, Shape>(c, s.Value));
            }
            shapes.Sort((p, q) => p.Value.Min.x.CompareTo(q.Value.Min.x));
            var now = new Dictionary<(int, int), (Collider, Collider)>();
            for (int i = 0; i < shapes.Count; i++)
                for (int j = i + 1; j < shapes.Count && shapes[j].Value.Min.x <= shapes[i].Value.Max.x; j++)
                {
                    Collider a = shapes[i].Key, b = shapes[j].Key;
                    // Unlike Unity, where trigger messages need a Rigidbody on at least one of the
                    // two objects, any two live colliders on different objects count here as long
                    // as one is a trigger.
                    if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject)
                        continue;
                    if (shapes[i].Value.BoundsOverlap(shapes[j].Value) && shapes[i].Value.Overlaps(shapes[j].Value))
                        now[(Math.Min(a.GetInstanceID(), b.GetInstanceID()), Math.Max(a.GetInstanceID(), b.GetInstanceID()))] = (a, b);
                }
            var before = touching;
            touching = now;
            // Only enter and exit are sent; Unity also sends OnTriggerStay each fixed step to the
            // pairs that keep overlapping.
            foreach (var pair in now)
                if (!before.ContainsKey(pair.Key))
                    Tell(pair.Value, "OnTriggerEnter");
            foreach (var pair in before)
                if (!now.ContainsKey(pair.Key))
                    Tell(pair.Value, "OnTriggerExit");
        }

        static void Tell((Collider, Collider) pair, string message)
        {
            if (pair.Item1.Live && pair.Item2.Live)
                pair.Item1.gameObject.SendMessage(message, pair.Item2, SendMessageOptions.DontRequireReceiver);
            if (pair.Item1.Live && pair.Item2.Live)
                pair.Item2.gameObject.SendMessage(message, pair.Item1, SendMessageOptions.DontRequireReceiver);
        }
    }
}
