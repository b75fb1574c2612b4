// Stand-in for the Unity engine, not Unity itself: rigidbodies, box colliders, raycasts, triggers
// and collisions, with only the members that the game's scripts, the example and the tests call.
// Boxes stay aligned with the world axes; a body that would move into a solid collider stops.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public Quaternion rotation => transform.rotation;

        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
        internal virtual (Vector3 min, Vector3 max) Bounds => (transform.position, transform.position);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override (Vector3 min, Vector3 max) Bounds
        {
            get
            {
                var s = Vector3.Scale(transform.lossyScale, size) / 2;
                s = new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z));
                var c = transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, center);
                return (c - s, c + s);
            }
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();

        static bool Overlap(Collider a, Collider b)
        {
            var (amin, amax) = a.Bounds;
            var (bmin, bmax) = b.Bounds;
            for (int i = 0; i < 3; i++)
                if (amin[i] >= bmax[i] || amax[i] <= bmin[i]) return false;
            return true;
        }

        // One fixed step: bodies move by their velocity, a solid collider stops them with
        // OnCollisionEnter, and entering a trigger sends OnTriggerEnter to both sides.
        internal static void Simulate(float dt)
        {
            var colliders = Colliders();
            foreach (var rb in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
            {
                if (rb.useGravity) rb.velocity += gravity * dt;
                if (rb.velocity.magnitude == 0) continue;
                var before = rb.transform.position;
                rb.transform.position = before + rb.velocity * dt;
                var body = rb.GetComponent<Collider>();
                if (body == null || body.isTrigger) continue;
                var hit = colliders.FirstOrDefault(c => c.gameObject != rb.gameObject && !c.isTrigger && Overlap(body, c));
                if (hit == null) continue;
                rb.transform.position = before;
                if (Overlap(body, hit))
                {
                    rb.transform.position = before + rb.velocity * dt;
                    continue;
                }
                rb.velocity = Vector3.zero;
                // A body that rests on a solid object under gravity gains speed again on the next
                // step, moves into it, is put back and gets OnCollisionEnter once more, so these
                // messages repeat every step, where Unity sends OnCollisionEnter once and then
                // OnCollisionStay.
                Send(rb.gameObject, "OnCollisionEnter", new Collision { gameObject = hit.gameObject });
                Send(hit.gameObject, "OnCollisionEnter", new Collision { gameObject = rb.gameObject });
            }
            var bodies = colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody>() != null).ToList();
            foreach (var trigger in colliders.Where(c => c.isTrigger))
                foreach (var body in bodies)
                {
                    // Leaving a trigger only clears the pair so that a later entry sends
                    // OnTriggerEnter again, with no OnTriggerExit sent, unlike Unity, which sends
                    // OnTriggerExit to both sides.
                    if (!Overlap(trigger, body)) inside.Remove((trigger, body));
                    else if (inside.Add((trigger, body)))
                    {
                        Send(trigger.gameObject, "OnTriggerEnter", body);
                        Send(body.gameObject, "OnTriggerEnter", trigger);
                    }
                }
        }

        static void Send(GameObject o, string message, object arg)
        {
            foreach (var b in o.components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, message, arg);
        }

        // The nearest collider on the ray within maxDistance; one that holds the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (var c in Colliders())
            {
                var (min, max) = c.Bounds;
                float near = 0, far = float.MaxValue;
                bool miss = false, holds = true;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    holds &= origin[i] > min[i] && origin[i] < max[i];
                    if (System.Math.Abs(d[i]) < 1e-6f)
                    {
                        miss = origin[i] < min[i] || origin[i] > max[i];
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                    miss = near > far;
                }
                if (miss || holds || near > best) continue;
                best = near;
                hitInfo = new RaycastHit { transform = c.transform };
                found = true;
            }
            return found;
        }
    }
}
