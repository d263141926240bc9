// Stand-in for the Unity engine (not the real engine): colliders as boxes for raycasts, bodies as plain velocity holders; nothing moves or collides by itself.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger { get; set; }
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        // The axis-aligned box around the 8 corners put through the transform.
        internal void WorldBounds(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            var h = size * 0.5f;
            for (int i = 0; i < 8; i++)
            {
                var local = center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                var w = transform.TransformPoint(local);
                min = new Vector3(Mathf.Min(min.x, w.x), Mathf.Min(min.y, w.y), Mathf.Min(min.z, w.z));
                max = new Vector3(Mathf.Max(max.x, w.x), Mathf.Max(max.y, w.y), Mathf.Max(max.z, w.z));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        // Force mode on a mass of 1: one fixed step's worth of force, applied at once.
        public void AddForce(Vector3 force) => velocity += force * Time.fixedDeltaTime;
    }

    public class Collision
    {
        internal Collision(GameObject other) { gameObject = other; collider = other.GetComponent<Collider>(); }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public Collider collider { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        /// <summary>
        /// The collider's transform is returned even when that collider sits under a Rigidbody;
        /// Unity gives the Rigidbody's transform in that case.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            var hits = Cast(origin, direction, maxDistance);
            hitInfo = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        /// <summary>
        /// Hits come back sorted nearest first here, whereas Unity's RaycastAll gives them in no
        /// guaranteed order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity) => Cast(origin, direction, maxDistance).ToArray();

        // Every enabled BoxCollider whose object is active in the scene, triggers included; nearest first.
        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            var dir = direction.normalized;
            if (dir == Vector3.zero) return hits;
            foreach (var c in Scene.components.ToArray())
            {
                if (!(c is BoxCollider box) || box.destroyed || !box.enabled || !box.gameObject.activeInHierarchy) continue;
                // A rotated box is tested through the axis-aligned box enclosing its corners, so a
                // ray can hit the empty space near its edges; Unity tests the oriented box itself.
                box.WorldBounds(out var min, out var max);
                if (Intersect(origin, dir, min, max, out float t) && t <= maxDistance)
                    hits.Add(new RaycastHit { collider = box, point = origin + dir * t, distance = t });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        // Slab test; a box containing the origin is not hit.
        static bool Intersect(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t)
        {
            double enter = double.NegativeInfinity, exit = double.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            t = 0;
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(ds[i]) < 1e-12)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return false;
                    continue;
                }
                double t1 = (mins[i] - os[i]) / (double)ds[i], t2 = (maxs[i] - os[i]) / (double)ds[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > enter) enter = t1;
                if (t2 < exit) exit = t2;
            }
            if (enter > exit || enter < 0) return false;
            t = (float)enter;
            return true;
        }
    }
}
