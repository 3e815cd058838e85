// Stand-in for the Unity engine: colliders, rigidbodies and Physics queries (a ray hits the nearest active box collider)
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        /// <summary>
        /// This is a zero-size box at the object's position, while Unity's bounds enclose the
        /// collider in world space.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public sealed class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, -1); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, -1); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, -1); }

        // the box colliders in the scene that the ray enters within maxDistance, nearest first (a slab test in each box's own space)
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            System.Collections.Generic.List<RaycastHit> hits = new System.Collections.Generic.List<RaycastHit>();
            // Only box colliders are tested here, while Unity's raycasts also hit sphere, capsule,
            // mesh and other colliders.
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                Vector3 o = box.transform.InverseTransformPoint(ray.origin) - box.center;
                Vector3 d = box.transform.InverseTransformPoint(ray.origin + ray.direction) - box.center - o;
                // Starting near at 0 means a ray that begins inside a box hits it at distance 0,
                // while Unity skips colliders that contain the ray's origin.
                float near = 0f, far = maxDistance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float half = Mathf.Abs(box.size[i]) / 2f;
                    if (d[i] == 0f)
                    {
                        if (Mathf.Abs(o[i]) > half) far = -1f;
                        continue;
                    }
                    float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
                    near = Mathf.Max(near, Mathf.Min(t1, t2));
                    far = Mathf.Min(far, Mathf.Max(t1, t2));
                }
                if (near <= far) hits.Add(new RaycastHit { collider = box, point = ray.GetPoint(near), distance = near });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }
}
