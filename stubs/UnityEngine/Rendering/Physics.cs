// Stand-in for the Unity engine (UnityEngine.Physics, RaycastHit): ray and sphere queries over the enabled
// colliders of the scene, nearest first, and the trigger messages of overlapping colliders; nothing moves by force.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2), AllLayers = ~0;

        static readonly Dictionary<long, KeyValuePair<Collider, Collider>> s_Touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                RaycastHit hit;
                if (c.Raycast(ray, out hit, maxDistance)) hits.Add(hit);
            }
            // Sorted nearest first, while Unity's RaycastAll gives its hits in no set order.
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }

        // the colliders that reach into the sphere, nearest first
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            // Unity's OverlapSphere promises no order; the sort here is on the distance from the
            // centre to each collider's closest point.
            return Colliders(layerMask).Select(c => new { c, d = (c.ClosestPointTo(position) - position).magnitude })
                .Where(x => x.d <= radius).OrderBy(x => x.d).Select(x => x.c).ToArray();
        }

        // OnTriggerEnter/Stay/Exit(Collider other) to both objects of each pair of overlapping colliders
        // of which one is a trigger and one moves with a Rigidbody or is a CharacterController
        internal static void SendTriggerMessages()
        {
            Collider[] all = Colliders(AllLayers).ToArray();
            var now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !(Moves(a) || Moves(b)) || !a.Overlaps(b)) continue;
                    long key = a.GetInstanceID() < b.GetInstanceID() ? ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID() : ((long)b.GetInstanceID() << 32) | (uint)a.GetInstanceID();
                    now[key] = new KeyValuePair<Collider, Collider>(a, b);
                    Send(a, b, s_Touching.Remove(key) ? "OnTriggerStay" : "OnTriggerEnter");
                }
            foreach (var pair in s_Touching.Values)
                if (Present(pair.Key) && Present(pair.Value)) Send(pair.Key, pair.Value, "OnTriggerExit");
            s_Touching.Clear();
            foreach (var pair in now) s_Touching[pair.Key] = pair.Value;
        }
        static bool Present(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy; }
        static bool Moves(Collider c) { return c is CharacterController || c.attachedRigidbody != null; }
        static void Send(Collider a, Collider b, string message)
        {
            a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
            if (b) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
        }
    }
}
