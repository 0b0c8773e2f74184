// Unity engine stand-in: Rigidbody2D (torque does nothing; no physics).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public void AddTorque(float torque) { }
    }
}
