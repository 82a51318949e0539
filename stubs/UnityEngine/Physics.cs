// Stand-in for the Unity engine's physics, plain: each fixed step moves the non-kinematic bodies
// by their velocity, then sends OnTriggerEnter/Stay/Exit for overlaps with a trigger and
// OnCollisionEnter for solid ones, to the colliders' objects and their bodies' objects. Raycast
// hits the boxes on the mask, triggers too, nearest first.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();

        internal static void Reset()
        {
            contacts.Clear();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = float.MaxValue;
            foreach (Collider c in Engine.ActiveColliders())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                // Each collider is hit as its axis-aligned world bounding box in this stub, unlike
                // Unity, which tests each collider's own shape.
                c.WorldBounds(out Vector3 min, out Vector3 max);
                if (Enter(origin, d, min, max, out float distance) && distance <= maxDistance && distance < best)
                {
                    best = distance;
                    Rigidbody rb = c.attachedRigidbody;
                    hitInfo = new RaycastHit { point = origin + d * distance, distance = distance, collider = c, transform = rb ? rb.transform : c.transform };
                }
            }
            return best != float.MaxValue;
        }

        static bool Enter(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float distance)
        {
            float near = float.MinValue, far = float.MaxValue;
            distance = 0f;
            if (!Slab(o.x, d.x, min.x, max.x, ref near, ref far) || !Slab(o.y, d.y, min.y, max.y, ref near, ref far) || !Slab(o.z, d.z, min.z, max.z, ref near, ref far))
            {
                return false;
            }
            distance = near;
            return near >= 0f && near <= far;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Mathf.Abs(d) < 1E-08f)
            {
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Mathf.Max(near, Mathf.Min(t1, t2));
            far = Mathf.Min(far, Mathf.Max(t1, t2));
            return true;
        }

        internal static void Step()
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (!rb.isKinematic)
                {
                    // Bodies move by their velocity alone in this stub, with no gravity and no
                    // push-back from contacts, unlike Unity, which pulls bodies that use gravity
                    // downward and resolves collisions between solid colliders.
                    rb.transform.position += rb.velocity * Time.fixedDeltaTime;
                }
            }
            List<(Collider collider, Rigidbody body, Vector3 min, Vector3 max)> all = new List<(Collider, Rigidbody, Vector3, Vector3)>();
            foreach (Collider c in Engine.ActiveColliders())
            {
                if (c.enabled)
                {
                    c.WorldBounds(out Vector3 min, out Vector3 max);
                    all.Add((c, c.attachedRigidbody, min, max));
                }
            }
            all.Sort((p, q) => p.min.x.CompareTo(q.min.x));
            Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < all.Count; i++)
            {
                var a = all[i];
                for (int j = i + 1; j < all.Count && all[j].min.x < a.max.x; j++)
                {
                    var b = all[j];
                    if ((!a.body && !b.body) || a.body == b.body || !(a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z))
                    {
                        continue;
                    }
                    bool trigger = a.collider.isTrigger || b.collider.isTrigger;
                    if (trigger || (a.body && !a.body.isKinematic) || (b.body && !b.body.isKinematic))
                    {
                        bool ordered = a.collider.GetInstanceID() < b.collider.GetInstanceID();
                        now[ordered ? (a.collider, b.collider) : (b.collider, a.collider)] = trigger;
                    }
                }
            }
            Dictionary<(Collider, Collider), bool> before = contacts;
            contacts = now;
            foreach (KeyValuePair<(Collider, Collider), bool> pair in now)
            {
                bool touching = before.ContainsKey(pair.Key);
                if (pair.Value)
                {
                    Trigger(pair.Key.Item1, pair.Key.Item2, touching ? "OnTriggerStay" : "OnTriggerEnter");
                }
                else if (!touching)
                {
                    // Only OnCollisionEnter is sent for a solid contact in this stub; Unity also
                    // sends OnCollisionStay while the contact lasts and OnCollisionExit when it
                    // ends.
                    Collide(pair.Key.Item1, pair.Key.Item2);
                    Collide(pair.Key.Item2, pair.Key.Item1);
                }
            }
            foreach (KeyValuePair<(Collider, Collider), bool> pair in before)
            {
                Collider a = pair.Key.Item1, b = pair.Key.Item2;
                if (pair.Value && !now.ContainsKey(pair.Key) && a && b && a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    Trigger(a, b, "OnTriggerExit");
                }
            }
        }

        static void Trigger(Collider a, Collider b, string message)
        {
            Deliver(a, message, b);
            if (a && b)
            {
                Deliver(b, message, a);
            }
        }

        static void Deliver(Collider receiver, string message, object argument)
        {
            if (!receiver || !receiver.gameObject.activeInHierarchy)
            {
                return;
            }
            Rigidbody rb = receiver.attachedRigidbody;
            Engine.Send(receiver.gameObject, message, argument);
            if (rb && rb.gameObject != receiver.gameObject)
            {
                Engine.Send(rb.gameObject, message, argument);
            }
        }

        static void Collide(Collider receiver, Collider other)
        {
            if (!receiver || !other)
            {
                return;
            }
            Rigidbody rb = other.attachedRigidbody;
            Deliver(receiver, "OnCollisionEnter", new Collision { gameObject = rb ? rb.gameObject : other.gameObject });
        }
    }
}
