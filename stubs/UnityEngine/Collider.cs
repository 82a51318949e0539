// Stand-in for the Unity engine's Collider: a trigger or solid volume, here always an axis-aligned
// box around the collider's rotated shape.
namespace UnityEngine
{
    public abstract class Collider : Behaviour
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        internal abstract Vector3 LocalCenter { get; }
        internal abstract Vector3 LocalHalfSize { get; }

        /// <summary>
        /// A unit cube turned 45° about y gets x and z extents of about 1.41 here, while Unity's
        /// own collider keeps the turned cube's true outline.
        /// </summary>
        internal void WorldBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 center = transform.TransformPoint(LocalCenter);
            Vector3 h = Vector3.Scale(LocalHalfSize, transform.lossyScale);
            Quaternion r = transform.rotation;
            Vector3 ax = r * new Vector3(h.x, 0f, 0f);
            Vector3 ay = r * new Vector3(0f, h.y, 0f);
            Vector3 az = r * new Vector3(0f, 0f, h.z);
            Vector3 extent = new Vector3(
                Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            min = center - extent;
            max = center + extent;
        }
    }
}
