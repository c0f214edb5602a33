// Stand-in for the Unity engine: physics components. Values are kept; nothing is simulated and there
// are no collisions (a test calls OnTriggerEnter where the physics engine would).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public float angularDrag { get; set; } = 0.05f;
    }
}
