// Stand-in for the Unity engine: physics components. Values are kept; nothing is simulated and there
// are no collisions (a test calls OnTriggerEnter where the physics engine would).
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public PhysicMaterial sharedMaterial { get; set; }
    }

    public class BoxCollider : Collider { }

    public static class Physics
    {
        public static int defaultSolverIterations { get; set; } = 6;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
    }

    /// <summary>A body's settings and velocity are kept; a force changes the velocity as one physics step would.</summary>
    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
        private Vector3 m_angular_velocity;

        public void AddForce(Vector3 force) { if (!isKinematic) velocity += force * (Time.fixedDeltaTime / mass); }

        public void AddTorque(float x, float y, float z) { if (!isKinematic) m_angular_velocity += new Vector3(x, y, z) * (Time.fixedDeltaTime / mass); }

        public void MovePosition(Vector3 position) { transform.position = position; }
    }
}
