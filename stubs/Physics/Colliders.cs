// Stand-in for Unity's colliders (engine not available here): shapes as data, with ray casts
// against their world shape for Physics.Raycast; no collision simulation.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal override bool IsEnabledFlag { get { return enabled; } }

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>
        /// The base shape always misses, with an empty hitInfo, while a Unity collider tests a ray
        /// against its own shape.
        /// </summary>
        public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        // Slab test of a ray (o relative to the box centre) against a box of half extents h: the
        // span of t inside it and the axis of the entry face.
        internal static bool Slab(Vector3 o, Vector3 d, Vector3 h, out float tMin, out float tMax, out int axis)
        {
            float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z }, ha = { h.x, h.y, h.z };
            tMin = float.NegativeInfinity;
            tMax = float.PositiveInfinity;
            axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(da[i]) < 1e-12f)
                {
                    if (Math.Abs(oa[i]) > ha[i]) return false;
                    continue;
                }
                float t1 = (-ha[i] - oa[i]) / da[i], t2 = (ha[i] - oa[i]) / da[i];
                if (Math.Min(t1, t2) > tMin) { tMin = Math.Min(t1, t2); axis = i; }
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            return tMin <= tMax;
        }

        // A ray starting inside the box does not hit it, as in Unity.
        internal static bool CastBox(Vector3 o, Vector3 d, Vector3 h, float maxDistance, out float t, out Vector3 normal)
        {
            float tMax;
            int axis;
            normal = Vector3.zero;
            if (!Slab(o, d, h, out t, out tMax, out axis) || t < 0f || t > maxDistance) return false;
            float s = (axis == 0 ? d.x : axis == 1 ? d.y : d.z) > 0f ? -1f : 1f;
            normal = new Vector3(axis == 0 ? s : 0f, axis == 1 ? s : 0f, axis == 2 ? s : 0f);
            return true;
        }

        internal static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }
        internal static float MaxAbs(float a, float b) { return Math.Max(Math.Abs(a), Math.Abs(b)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 c = transform.TransformPoint(center + Vector3.Scale(size * 0.5f,
                        new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
                    min = new Vector3(Math.Min(min.x, c.x), Math.Min(min.y, c.y), Math.Min(min.z, c.z));
                    max = new Vector3(Math.Max(max.x, c.x), Math.Max(max.y, c.y), Math.Max(max.z, c.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Quaternion rot = transform.rotation, inv = Quaternion.Inverse(rot);
            Vector3 scale = transform.lossyScale;
            Vector3 o = Div(inv * (ray.origin - transform.position), scale) - center;
            Vector3 d = Div(inv * ray.direction, scale);
            float t;
            Vector3 n;
            if (!CastBox(o, d, size * 0.5f, maxDistance, out t, out n)) return false;
            hitInfo.point = ray.origin + ray.direction * t;
            hitInfo.normal = (rot * Div(n, scale)).normalized;
            hitInfo.distance = t;
            hitInfo.collider = this;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        float worldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(MaxAbs(s.x, s.y), Math.Abs(s.z)); }
        }

        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * worldRadius)); }
        }

        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 c = transform.TransformPoint(center), oc = ray.origin - c;
            float r = worldRadius, b = Vector3.Dot(oc, ray.direction), cc = Vector3.Dot(oc, oc) - r * r;
            if (cc <= 0f) return false;
            float disc = b * b - cc;
            if (disc < 0f) return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0f || t > maxDistance) return false;
            hitInfo.point = ray.origin + ray.direction * t;
            hitInfo.normal = (hitInfo.point - c).normalized;
            hitInfo.distance = t;
            hitInfo.collider = this;
            return true;
        }
    }

    // Rays meet the controller's capsule as its world box; Move sweeps down onto the ground below.
    public class CharacterController : Collider
    {
        const float skinWidth = 0.08f;
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;

        public bool isGrounded { get; private set; }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * MaxAbs(s.x, s.z), hh = Math.Max(height * Math.Abs(s.y) * 0.5f, r);
                return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, 2f * hh, 2f * r));
            }
        }

        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Bounds b = bounds;
            float t;
            Vector3 n;
            if (!CastBox(ray.origin - b.center, ray.direction, b.extents, maxDistance, out t, out n)) return false;
            hitInfo.point = ray.origin + ray.direction * t;
            hitInfo.normal = n;
            hitInfo.distance = t;
            hitInfo.collider = this;
            return true;
        }

        /// <summary>
        /// Unlike Unity's Move, which returns collision flags and stops at walls and ceilings, the
        /// whole motion is applied at once; only a level or downward move is then checked against
        /// the ground, and an upward one leaves isGrounded false.
        /// </summary>
        public void Move(Vector3 motion)
        {
            transform.position += motion;
            isGrounded = false;
            if (motion.y > 0f) return;
            Bounds b = bounds;
            Vector3 from = b.center - new Vector3(0f, motion.y, 0f);
            foreach (RaycastHit hit in Physics.RaycastAll(from, -Vector3.up, b.extents.y - motion.y + skinWidth,
                Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
            {
                if (hit.collider == this) continue;
                isGrounded = true;
                float bottom = b.center.y - b.extents.y;
                // A ground hit above the bottom of the bounds lifts the controller just enough to
                // rest on it; a hit lower down, within the skin width, sets isGrounded without
                // moving it.
                if (hit.point.y > bottom) transform.position += new Vector3(0f, hit.point.y - bottom, 0f);
                return;
            }
        }
    }

    // The terrain's heightfield: rays step across it and the crossing is refined by bisection.
    public class TerrainCollider : Collider
    {
        public TerrainData terrainData;

        public override Bounds bounds
        {
            get { Vector3 s = terrainData.size; return new Bounds(transform.position + s * 0.5f, s); }
        }

        float Height(Vector3 p)
        {
            Vector3 pos = transform.position, s = terrainData.size;
            return pos.y + terrainData.GetInterpolatedHeight((p.x - pos.x) / s.x, (p.z - pos.z) / s.z);
        }

        /// <summary>
        /// Unity casts against the heightfield's triangles; here the ray is sampled every half cell
        /// of horizontal travel against bilinearly interpolated heights, and 24 halvings place the
        /// crossing.
        /// </summary>
        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (terrainData == null) return false;
            Bounds b = bounds;
            float tIn, tOut;
            int axis;
            if (!Slab(ray.origin - b.center, ray.direction, b.extents, out tIn, out tOut, out axis)) return false;
            tIn = Math.Max(tIn, 0f);
            tOut = Math.Min(tOut, maxDistance);
            if (tIn > tOut) return false;
            Vector3 d = ray.direction;
            Vector3 s = terrainData.size;
            int res = Math.Max(terrainData.heightmapResolution - 1, 1);
            float cell = Math.Min(s.x, s.z) / res * 0.5f;
            float horiz = (float)Math.Sqrt(d.x * d.x + d.z * d.z);
            float step = horiz > 1e-6f ? cell / horiz : tOut - tIn;
            int steps = step > 0f ? (int)Math.Ceiling((tOut - tIn) / step) : 0;
            Vector3 o = ray.origin;
            float prev = tIn;
            if ((o + d * prev).y < Height(o + d * prev)) return false;
            for (int k = 0; k <= steps; k++)
            {
                float t = k == steps ? tOut : tIn + k * step;
                Vector3 p = o + d * t;
                if (p.y <= Height(p))
                {
                    float lo = prev, hi = t;
                    for (int i = 0; i < 24; i++)
                    {
                        float mid = (lo + hi) * 0.5f;
                        Vector3 m = o + d * mid;
                        if (m.y <= Height(m)) hi = mid; else lo = mid;
                    }
                    Vector3 hp = o + d * hi;
                    float e = cell;
                    hitInfo.point = new Vector3(hp.x, Height(hp), hp.z);
                    hitInfo.normal = new Vector3(Height(hp - new Vector3(e, 0f, 0f)) - Height(hp + new Vector3(e, 0f, 0f)), 2f * e,
                        Height(hp - new Vector3(0f, 0f, e)) - Height(hp + new Vector3(0f, 0f, e))).normalized;
                    hitInfo.distance = hi;
                    hitInfo.collider = this;
                    return true;
                }
                prev = t;
            }
            return false;
        }
    }
}
