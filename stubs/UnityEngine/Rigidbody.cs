// Stand-in for the Unity engine's Rigidbody, plain: unless kinematic it moves by its velocity each
// fixed step; an explosion adds velocity away from its point, fading to nothing at its radius.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 centerOfMass;
        public bool isKinematic;
        public bool useGravity = true;
        public bool freezeRotation;
        public float mass = 1f;

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 away = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float distance = away.magnitude;
            if (distance > explosionRadius)
            {
                return;
            }
            float impulse = explosionForce * (1f - distance / explosionRadius) / mass;
            velocity += away.normalized * (mode == ForceMode.Impulse ? impulse : impulse * Time.fixedDeltaTime);
        }
    }
}
