// Stand-in for the Unity engine's CapsuleCollider, taken as the box around the capsule.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }

        internal override Vector3 LocalHalfSize
        {
            get
            {
                float along = Mathf.Max(radius, height / 2f);
                return new Vector3(direction == 0 ? along : radius, direction == 1 ? along : radius, direction == 2 ? along : radius);
            }
        }
    }
}
