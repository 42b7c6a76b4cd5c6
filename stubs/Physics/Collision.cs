// Stand-in for Unity's Collision and ContactPoint (engine not available here): what the host hands
// to OnCollisionEnter, since no contacts are simulated.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider thisCollider;
        public Collider otherCollider;
    }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts = new ContactPoint[0];

        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null; } }
        public GameObject gameObject { get { Transform t = transform; return t != null ? t.gameObject : null; } }
    }
}
