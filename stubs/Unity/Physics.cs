// Stand-in for the Unity engine: box colliders as world boxes, trigger enter, raycasts and rigidbodies.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        VelocityChange
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>
    /// A world box from the transform's position and scale; rotation is not applied.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 s = Vector3.Scale(transform.lossyScale, size) / 2;
            Vector3 half = new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z));
            min = c - half;
            max = c + half;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // The mode is ignored, which matches Unity only for VelocityChange; Unity also ignores
            // forces on a kinematic body, while this still adds to its velocity.
            velocity = velocity + force;
        }
    }

    public static class Physics
    {
        private static HashSet<(BoxCollider, BoxCollider)> s_Touching = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>
        /// The nearest enabled collider on the ray, skipping layer 2 (Ignore Raycast) and any box
        /// the ray starts in.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (BoxCollider c in Colliders())
            {
                if (c.gameObject.layer == 2)
                {
                    continue;
                }
                c.Bounds(out Vector3 min, out Vector3 max);
                float near = float.NegativeInfinity;
                float far = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float o = ray.origin[i];
                    float d = ray.direction[i];
                    if (System.Math.Abs(d) < 1e-7f)
                    {
                        if (o < min[i] || o > max[i])
                        {
                            far = float.NegativeInfinity;
                        }
                        continue;
                    }
                    float t1 = (min[i] - o) / d;
                    float t2 = (max[i] - o) / d;
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near >= 0 && near <= far && near <= maxDistance && (!found || near < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, collider = c, distance = near };
                }
            }
            return found;
        }

        /// <summary>
        /// Moves rigidbodies, then sends OnTriggerEnter to both sides of each pair that starts to overlap.
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (!rb.isKinematic)
                {
                    rb.transform.position = rb.transform.position + rb.velocity * Engine.FrameTime;
                }
            }
            List<BoxCollider> all = Colliders();
            HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    BoxCollider a = all[i];
                    BoxCollider b = all[j];
                    // A trigger on either side is enough here; Unity also needs a Rigidbody on one
                    // of the two objects before it sends trigger messages.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !Overlap(a, b))
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    // Only OnTriggerEnter is sent in this stub; Unity also sends OnTriggerStay and
                    // OnTriggerExit.
                    if (!s_Touching.Contains((a, b)))
                    {
                        Enter(a, b);
                        Enter(b, a);
                    }
                }
            }
            s_Touching = touching;
        }

        private static void Enter(BoxCollider self, BoxCollider other)
        {
            foreach (MonoBehaviour m in self.gameObject.GetComponents<MonoBehaviour>())
            {
                // Disabled scripts are skipped here, while Unity sends trigger messages to
                // disabled MonoBehaviours too.
                if (m.enabled && self.gameObject.activeInHierarchy)
                {
                    Engine.Call(m, "OnTriggerEnter", other);
                }
            }
        }

        private static bool Overlap(BoxCollider a, BoxCollider b)
        {
            a.Bounds(out Vector3 aMin, out Vector3 aMax);
            b.Bounds(out Vector3 bMin, out Vector3 bMax);
            for (int i = 0; i < 3; i++)
            {
                if (aMax[i] < bMin[i] || bMax[i] < aMin[i])
                {
                    return false;
                }
            }
            return true;
        }

        private static List<BoxCollider> Colliders()
        {
            return new List<BoxCollider>(Object.FindObjectsOfType<BoxCollider>()).FindAll(c => c.enabled);
        }
    }
}
