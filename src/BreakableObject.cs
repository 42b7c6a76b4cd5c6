/*
 * The first time a collider tagged "Breaker" enters its trigger, a static object becomes a falling
 * physics body. It is pushed with an impulse of destrucitonForce away from the breaker, and
 * blocked stops a second Rigidbody from being added.
 */
using UnityEngine;

public class BreakableObject : MonoBehaviour
{
    public float destrucitonForce;
    private bool blocked;

    private void Start()
    {
        blocked = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Breaker" && !blocked)
        {
            blocked = true;
            var rb = gameObject.AddComponent<Rigidbody>();
            rb.mass = 100;
            rb.angularDrag = 5;
            rb.isKinematic = false;
            rb.useGravity = true;
            rb.AddForce((transform.position - other.gameObject.transform.position).normalized * destrucitonForce, ForceMode.Impulse);
        }
    }
}
