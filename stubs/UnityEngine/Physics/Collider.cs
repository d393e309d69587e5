// Stand-in for UnityEngine.Collider and its shapes (not Unity's code): Sphere, Box, Capsule, Mesh
// (its mesh's bounds, else a unit box) and CharacterController follow their transform's position,
// rotation and scale; ray tests against them are exact.
namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>(true);

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            if (!m_Enabled || !gameObject.activeInHierarchy) return false;
            if (!Cast(ray, 0f, out float distance, out Vector3 normal) || distance > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(distance), normal = normal, distance = distance, m_Collider = this };
            return true;
        }

        // Ray (direction normalised) against the shape grown by inflate. False when the origin is
        // inside it (as Unity's raycasts ignore a collider they start in), unless inflated: then a
        // hit at 0, as Unity's sweeps report shapes they start in.
        internal virtual bool Cast(Ray ray, float inflate, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        internal static float MaxAbs(float a, float b) { return Mathf.Max(Mathf.Abs(a), Mathf.Abs(b)); }

        internal Vector3 InverseTransformVector(Vector3 v)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * v;
            Vector3 s = transform.lossyScale;
            return new Vector3(s.x != 0f ? local.x / s.x : 0f, s.y != 0f ? local.y / s.y : 0f, s.z != 0f ? local.z / s.z : 0f);
        }

        // Oriented box in the transform's local space (center, size), grown by inflate world units.
        internal bool CastLocalBox(Ray ray, Vector3 center, Vector3 size, float inflate, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 s = transform.lossyScale;
            Vector3 half = size * 0.5f;
            for (int i = 0; i < 3; i++)
            {
                half[i] = Mathf.Abs(half[i]);
                // Each half extent grows by the same amount, so the grown box keeps square edges
                // and corners. A ray passing near a corner can hit here where Unity's sphere sweep
                // misses, since the swept shape is rounded there.
                if (inflate > 0f && s[i] != 0f) half[i] += inflate / Mathf.Abs(s[i]);
            }
            Vector3 origin = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 dir = InverseTransformVector(ray.direction);
            bool inside = Mathf.Abs(origin.x) <= half.x && Mathf.Abs(origin.y) <= half.y && Mathf.Abs(origin.z) <= half.z;
            if (inside)
            {
                if (inflate <= 0f) return false;
                normal = -ray.direction;
                return true;
            }
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(dir[i]) < 1e-9f)
                {
                    if (Mathf.Abs(origin[i]) > half[i]) return false;
                    continue;
                }
                float t1 = (-half[i] - origin[i]) / dir[i], t2 = (half[i] - origin[i]) / dir[i];
                float near = Mathf.Min(t1, t2), far = Mathf.Max(t1, t2);
                if (near > tMin)
                {
                    tMin = near;
                    axis = i;
                    sign = dir[i] > 0f ? -1f : 1f;
                }
                tMax = Mathf.Min(tMax, far);
                if (tMin > tMax) return false;
            }
            if (axis < 0 || tMin < 0f) return false;
            Vector3 localNormal = Vector3.zero;
            localNormal[axis] = sign;
            Vector3 worldNormal = transform.rotation * new Vector3(s.x != 0f ? localNormal.x / s.x : 0f, s.y != 0f ? localNormal.y / s.y : 0f, s.z != 0f ? localNormal.z / s.z : 0f);
            distance = tMin;
            normal = worldNormal.normalized;
            return true;
        }

        internal static bool CastSphere(Ray ray, Vector3 center, float radius, bool sweep, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 m = ray.origin - center;
            float c = Vector3.Dot(m, m) - radius * radius;
            if (c <= 0f)
            {
                if (!sweep) return false;
                normal = -ray.direction;
                return true;
            }
            float b = Vector3.Dot(m, ray.direction);
            if (b > 0f) return false;
            float disc = b * b - c;
            if (disc < 0f) return false;
            distance = -b - Mathf.Sqrt(disc);
            normal = (ray.GetPoint(distance) - center).normalized;
            return true;
        }

        // Capsule between points a and b with the given radius.
        internal static bool CastCapsule(Ray ray, Vector3 a, Vector3 b, float radius, bool sweep, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 axis = b - a;
            float length = axis.magnitude;
            if (length < 1e-6f) return CastSphere(ray, a, radius, sweep, out distance, out normal);
            Vector3 u = axis / length;
            Vector3 o = ray.origin - a;
            float along = Mathf.Clamp(Vector3.Dot(o, u), 0f, length);
            if ((ray.origin - (a + u * along)).sqrMagnitude <= radius * radius)
            {
                if (!sweep) return false;
                normal = -ray.direction;
                return true;
            }
            float best = float.PositiveInfinity;
            Vector3 d = ray.direction;
            Vector3 dp = d - u * Vector3.Dot(d, u), op = o - u * Vector3.Dot(o, u);
            float qa = Vector3.Dot(dp, dp), qb = 2f * Vector3.Dot(dp, op), qc = Vector3.Dot(op, op) - radius * radius;
            if (qa > 1e-12f)
            {
                float disc = qb * qb - 4f * qa * qc;
                if (disc >= 0f)
                {
                    float t = (-qb - Mathf.Sqrt(disc)) / (2f * qa);
                    float h = Vector3.Dot(o + d * t, u);
                    if (t >= 0f && h >= 0f && h <= length)
                    {
                        best = t;
                        normal = (o + d * t - u * h).normalized;
                    }
                }
            }
            foreach (Vector3 cap in new[] { a, b })
            {
                if (CastSphere(ray, cap, radius, false, out float t, out Vector3 n) && t < best)
                {
                    best = t;
                    normal = n;
                }
            }
            if (float.IsPositiveInfinity(best)) return false;
            distance = best;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return Mathf.Abs(radius) * MaxAbs(MaxAbs(s.x, s.y), s.z);
        }

        public override Bounds bounds
        {
            get
            {
                float r = WorldRadius();
                return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
            }
        }

        internal override bool Cast(Ray ray, float inflate, out float distance, out Vector3 normal)
        {
            return CastSphere(ray, transform.TransformPoint(center), WorldRadius() + inflate, inflate > 0f, out distance, out normal);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds => BoxBounds(center, size);

        internal Bounds BoxBounds(Vector3 localCenter, Vector3 localSize)
        {
            Bounds b = new Bounds(transform.TransformPoint(localCenter), Vector3.zero);
            Vector3 half = localSize * 0.5f;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                b.Encapsulate(transform.TransformPoint(localCenter + corner));
            }
            return b;
        }

        internal override bool Cast(Ray ray, float inflate, out float distance, out Vector3 normal)
        {
            return CastLocalBox(ray, center, size, inflate, out distance, out normal);
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        Bounds LocalBounds => sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);

        public override Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds;
                Bounds b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? local.min.x : local.max.x, (i & 2) == 0 ? local.min.y : local.max.y, (i & 4) == 0 ? local.min.z : local.max.z);
                    b.Encapsulate(transform.TransformPoint(corner));
                }
                return b;
            }
        }

        /// <summary>
        /// Rays and sweeps meet the box of the mesh's bounds, not its surface, unlike Unity, which
        /// tests a MeshCollider against the mesh's triangles, or its convex hull when convex.
        /// </summary>
        internal override bool Cast(Ray ray, float inflate, out float distance, out Vector3 normal)
        {
            Bounds local = LocalBounds;
            return CastLocalBox(ray, local.center, local.size, inflate, out distance, out normal);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal static void Segment(Transform t, Vector3 center, float radius, float height, int direction, out Vector3 a, out Vector3 b, out float worldRadius)
        {
            Vector3 s = t.lossyScale;
            int i1 = (direction + 1) % 3, i2 = (direction + 2) % 3;
            worldRadius = Mathf.Abs(radius) * MaxAbs(s[i1], s[i2]);
            float half = Mathf.Max(0f, Mathf.Abs(height * s[direction]) * 0.5f - worldRadius);
            Vector3 axis = Vector3.zero;
            axis[direction] = 1f;
            Vector3 c = t.TransformPoint(center);
            Vector3 u = t.rotation * axis;
            a = c - u * half;
            b = c + u * half;
        }

        internal static Bounds SegmentBounds(Vector3 a, Vector3 b, float r)
        {
            Bounds bounds = new Bounds(a, Vector3.one * 2f * r);
            bounds.Encapsulate(new Bounds(b, Vector3.one * 2f * r));
            return bounds;
        }

        public override Bounds bounds
        {
            get
            {
                Segment(transform, center, radius, height, direction, out Vector3 a, out Vector3 b, out float r);
                return SegmentBounds(a, b, r);
            }
        }

        internal override bool Cast(Ray ray, float inflate, out float distance, out Vector3 normal)
        {
            Segment(transform, center, radius, height, direction, out Vector3 a, out Vector3 b, out float r);
            return CastCapsule(ray, a, b, r + inflate, inflate > 0f, out distance, out normal);
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        public override Bounds bounds
        {
            get
            {
                CapsuleCollider.Segment(transform, center, radius, height, 1, out Vector3 a, out Vector3 b, out float r);
                return CapsuleCollider.SegmentBounds(a, b, r);
            }
        }

        internal override bool Cast(Ray ray, float inflate, out float distance, out Vector3 normal)
        {
            // The capsule here turns with the transform's rotation. Unity's CharacterController
            // keeps its capsule upright along world Y whatever the rotation.
            CapsuleCollider.Segment(transform, center, radius, height, 1, out Vector3 a, out Vector3 b, out float r);
            return CastCapsule(ray, a, b, r + inflate, inflate > 0f, out distance, out normal);
        }
    }
}
