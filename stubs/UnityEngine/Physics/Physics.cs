// Stand-in for UnityEngine.Physics queries, RaycastHit and LayerMask (not Unity's code): rays and
// sphere sweeps over the enabled colliders of active objects; the default mask leaves out layer 2.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider => m_Collider;
    }

    /// <summary>
    /// Only the int conversions are given. Unity's LayerMask also has value, GetMask and
    /// NameToLayer, which code using this stub cannot call.
    /// </summary>
    public struct LayerMask
    {
        int m_Mask;

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (RaycastHit hit in Cast(ray, 0f, maxDistance, layerMask, queryTriggerInteraction))
            {
                if (!found || hit.distance < hitInfo.distance) hitInfo = hit;
                found = true;
            }
            return found;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray, 0f, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(new Ray(origin, direction), 0f, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }

        // A sphere sweep, approximated by a ray against every collider grown by the radius.
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray, Mathf.Max(0f, radius), maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }

        internal static IEnumerable<Collider> ActiveColliders()
        {
            foreach (Object obj in Object.FindAll(typeof(Collider), false))
            {
                Collider c = (Collider)obj;
                if (c.enabled) yield return c;
            }
        }

        // Hits in scene order (Unity gives no order for the All queries).
        static List<RaycastHit> Cast(Ray ray, float radius, float maxDistance, int layerMask, QueryTriggerInteraction query)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (ray.direction.sqrMagnitude < 1e-12f) return hits;
            // Physics.queriesHitTriggers is left at true: only Ignore leaves triggers out.
            bool triggers = query != QueryTriggerInteraction.Ignore;
            foreach (Collider c in ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !triggers)) continue;
                if (!c.Cast(ray, radius, out float distance, out Vector3 normal) || distance > maxDistance) continue;
                RaycastHit hit = new RaycastHit { distance = distance, normal = normal, m_Collider = c };
                // A sweep that starts overlapping reports distance 0 and point zero, as Unity's does.
                if (radius > 0f && distance == 0f) hit.point = Vector3.zero;
                else hit.point = ray.GetPoint(distance) - normal * radius;
                hits.Add(hit);
            }
            return hits;
        }
    }
}
