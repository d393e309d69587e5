// Stand-in for the simulation step of Unity physics (not Unity's code), run after each
// FixedUpdate: a non-kinematic Rigidbody falls with gravity (useGravity) and moves by its velocity
// (frozen axes kept). Then each pair of enabled colliders on active objects, on two bodies, one of
// them a Rigidbody or CharacterController, that starts to overlap gets OnTriggerEnter(Collider) on
// both sides when either is a trigger, else OnCollisionEnter(Collision). A moving body stops where
// it collides with a still one (no bounce, no push). Spheres overlap exactly, other shapes by
// their bounds.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class PhysicsStep
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        [ModuleInitializer]
        internal static void Hook()
        {
            Engine.AfterFixedUpdate += Step;
            Engine.Resetting += () => touching.Clear();
        }

        static void Step()
        {
            float dt = Time.fixedDeltaTime;
            Dictionary<Rigidbody, Vector3> moved = new Dictionary<Rigidbody, Vector3>();
            foreach (Object obj in new List<Object>(Object.FindAll(typeof(Rigidbody), false)))
            {
                Rigidbody body = (Rigidbody)obj;
                if (body.isKinematic) continue;
                if (body.useGravity) body.velocity += Physics.gravity * dt;
                Vector3 v = body.velocity;
                if ((body.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
                if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
                if ((body.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
                moved[body] = body.transform.position;
                body.transform.position += v * dt;
            }

            List<Collider> colliders = new List<Collider>(Physics.ActiveColliders());
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            HashSet<Rigidbody> stopped = new HashSet<Rigidbody>();
            HashSet<Rigidbody> resting = new HashSet<Rigidbody>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // A pair needs only some Rigidbody, kinematic or not. So two kinematic bodies,
                    // or a kinematic body and a static collider, get OnCollisionEnter here. Unity
                    // sends collision messages only when one side is a non-kinematic body.
                    if (ra == null && rb == null && !(a is CharacterController) && !(b is CharacterController)) continue;
                    if (ra != null && ra == rb) continue;
                    if (!Overlap(a, b)) continue;
                    now.Add((a, b));
                    bool stays = touching.Contains((a, b)) || touching.Contains((b, a));
                    if (!stays) entered.Add((a, b));
                    if (a.isTrigger || b.isTrigger) continue;
                    // A moving body stops on a static or kinematic one, not on another moving one.
                    if (ra != null && moved.ContainsKey(ra) && (rb == null || rb.isKinematic)) Stop(ra, stays, stopped, resting);
                    if (rb != null && moved.ContainsKey(rb) && (ra == null || ra.isKinematic)) Stop(rb, stays, stopped, resting);
                }
            }
            touching = now;

            // Only enter messages are sent. Unity also sends the Stay and Exit messages for
            // collisions and triggers, which never arrive here.
            foreach ((Collider a, Collider b) in entered)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Send(a, b, trigger);
                Send(b, a, trigger);
            }
            foreach (Rigidbody body in stopped)
            {
                if (!body) continue;
                body.velocity = Vector3.zero;
                // A body that was already touching goes back to where it started the step. One
                // that has just hit keeps its overlapping position, where Unity would push it out.
                if (resting.Contains(body)) body.transform.position = moved[body];
            }
        }

        static void Stop(Rigidbody body, bool stays, HashSet<Rigidbody> stopped, HashSet<Rigidbody> resting)
        {
            stopped.Add(body);
            if (stays) resting.Add(body);
        }

        static void Send(Collider self, Collider other, bool trigger)
        {
            if (!self || !other || !self.gameObject.activeInHierarchy) return;
            string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
            object value = other;
            if (!trigger)
            {
                Vector3 point = other.ClosestPointOnBounds(self.bounds.center);
                Vector3 normal = (self.bounds.center - point).normalized;
                value = new Collision { m_Collider = other, m_Contacts = new[] { new ContactPoint { m_Point = point, m_Normal = normal } } };
            }
            self.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject && body.gameObject.activeInHierarchy)
            {
                body.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
            }
        }

        static bool Overlap(Collider a, Collider b)
        {
            SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
            if (sa != null && sb != null)
            {
                float r = Radius(sa) + Radius(sb);
                return (sa.transform.TransformPoint(sa.center) - sb.transform.TransformPoint(sb.center)).sqrMagnitude <= r * r;
            }
            if (sa != null || sb != null)
            {
                SphereCollider s = sa != null ? sa : sb;
                Collider box = sa != null ? b : a;
                Vector3 c = s.transform.TransformPoint(s.center);
                float r = Radius(s);
                return (box.ClosestPointOnBounds(c) - c).sqrMagnitude <= r * r;
            }
            return a.bounds.Intersects(b.bounds);
        }

        static float Radius(SphereCollider s)
        {
            Vector3 scale = s.transform.lossyScale;
            return Mathf.Abs(s.radius) * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
        }
    }
}
