// Stand-in for the Unity engine: rays, axis-aligned box colliders, Physics.Raycast and the layer table.
using System;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform => collider.transform;
    }

    public class Collider : Component { }

    /// <summary>Axis-aligned at its transform's position.</summary>
    public class BoxCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public Vector3 size { get; set; } = new Vector3(1, 1, 1);

        /// <summary>The distance at which the ray enters the box; a ray that starts inside never does.</summary>
        internal bool Enters(Ray ray, out float distance)
        {
            Vector3 min = transform.position + center - size / 2, max = min + size;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) near = float.PositiveInfinity;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near >= 0 && near <= far;
        }
    }

    public static class Physics
    {
        /// <summary>The nearest hit on an active box collider of a layer in the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool found = false;
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component component in go.components)
                {
                    // Only box colliders can be hit here, while Unity's Raycast also hits spheres,
                    // capsules and mesh colliders.
                    if (!(component is BoxCollider box) || !box.Enters(ray, out float distance) || distance > maxDistance) continue;
                    if (!found || distance < hitInfo.distance)
                    {
                        hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance, distance = distance, collider = box };
                        found = true;
                    }
                }
            }
            return found;
        }
    }

    public struct LayerMask
    {
        /// <summary>-1 for a name the layer table lacks.</summary>
        public static int NameToLayer(string layerName)
        {
            return Engine.Layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }
}
