// Unity engine stand-in: Rigidbody2D (torque only adds to angularVelocity; no physics).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float angularVelocity;

        public void AddTorque(float torque) => angularVelocity += torque;
    }
}
