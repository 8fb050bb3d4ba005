// Stand-in for the Unity engine (UnityEngine.Collider, BoxCollider, SphereCollider, MeshCollider,
// CharacterController): simple shapes in world space for the Physics queries. A box, or a mesh's bounds, is
// an axis-aligned box; a sphere is a sphere; a character controller is a sphere of its radius.
namespace UnityEngine
{
    public class Collider : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        // a sphere shape gives its radius; a box shape gives a negative one and is its bounds
        internal virtual float WorldRadius { get { return -1f; } }

        internal Vector3 ClosestPointTo(Vector3 p)
        {
            Bounds b = bounds;
            if (WorldRadius < 0f) return new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
            Vector3 d = p - b.center;
            return d.magnitude <= WorldRadius ? p : b.center + d.normalized * WorldRadius;
        }
        internal bool Overlaps(Collider other)
        {
            if (WorldRadius >= 0f) return (other.ClosestPointTo(bounds.center) - bounds.center).magnitude <= WorldRadius;
            if (other.WorldRadius >= 0f) return other.Overlaps(this);
            Bounds a = bounds, b = other.bounds;
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
        }

        // a ray that starts inside the shape does not hit it
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 o = ray.origin, d = ray.direction, normal;
            Bounds b = bounds;
            float t;
            if (WorldRadius >= 0f)
            {
                Vector3 oc = o - b.center;
                float half = Vector3.Dot(oc, d), c = oc.sqrMagnitude - WorldRadius * WorldRadius, disc = half * half - c;
                if (c < 0f || disc < 0f) return false;
                t = -half - Mathf.Sqrt(disc);
                normal = (o + d * t - b.center).normalized;
            }
            else
            {
                float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z }, lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z }, n = new float[3];
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                int axis = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (da[i] == 0f) { if (oa[i] < lo[i] || oa[i] > hi[i]) return false; continue; }
                    float t1 = (lo[i] - oa[i]) / da[i], t2 = (hi[i] - oa[i]) / da[i];
                    if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                    if (t1 > near) { near = t1; axis = i; }
                    far = Mathf.Min(far, t2);
                }
                if (near > far || near < 0f) return false;
                t = near;
                n[axis] = da[axis] > 0f ? -1f : 1f;
                normal = new Vector3(n[0], n[1], n[2]);
            }
            if (t < 0f || t > maxDistance) return false;
            hitInfo = new RaycastHit { point = o + d * t, normal = normal, distance = t, collider = this };
            return true;
        }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
        internal float MaxScale { get { Vector3 s = Abs(transform.lossyScale); return Mathf.Max(s.x, Mathf.Max(s.y, s.z)); } }
    }

    public class BoxCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public Vector3 size { get; set; } = Vector3.one;
        /// <summary>
        /// The box ignores rotation and keeps its scaled size along the world axes, whereas Unity's
        /// bounds enclose the rotated box. For example, a unit box turned 45° about y spans about
        /// 1.41 in x and z in Unity, but 1 here.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(size, transform.lossyScale))); } }
    }

    public class SphereCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public float radius { get; set; } = 0.5f;
        internal override float WorldRadius { get { return radius * MaxScale; } }
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius * 2f); } }
    }

    public class MeshCollider : Collider
    {
        [field: SerializeField] public Mesh sharedMesh { get; set; }
        public override Bounds bounds
        {
            get
            {
                if (sharedMesh == null) return base.bounds;
                Bounds local = sharedMesh.bounds;
                // Rotation is ignored here, as for the box; Unity's bounds enclose the rotated
                // mesh.
                return new Bounds(transform.TransformPoint(local.center), Abs(Vector3.Scale(local.size, transform.lossyScale)));
            }
        }
    }

    public class CharacterController : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public float radius { get; set; } = 0.5f;
        [field: SerializeField] public float height { get; set; } = 2f;
        internal override float WorldRadius { get { return radius * MaxScale; } }
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius * 2f); } }

        /// <summary>
        /// Moves by the full motion with no collision, sliding or grounding, unlike Unity's
        /// CharacterController.Move, which stops at colliders and returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion) { transform.position += motion; }
    }
}
