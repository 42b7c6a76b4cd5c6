/*
 * Gives the listed log objects physics only while the CarEvacuation on this object is Coupled.
 * FixedUpdate accumulates time while Coupled. Past three seconds, it adds a configured Rigidbody
 * to each log. On Decoupled, it resets the timer and destroys those Rigidbodies. Any other state
 * leaves the timer and bodies unchanged.
 */
using UnityEngine;

public class LogKostil : MonoBehaviour
{
    private CarEvacuation ce;
    public GameObject[] logGameobjects = default;
    private bool logsWithRigidbody;
    private float timerForRBEnabling;

    void Start()
    {
        logsWithRigidbody = false;
        ce = GetComponent<CarEvacuation>();
        timerForRBEnabling = 0;
    }

    void FixedUpdate()
    {
        if (ce != null && ce.State == EvacuationState.Coupled)
        {
            timerForRBEnabling += Time.fixedDeltaTime;
            // The flag makes the bodies get added once per coupling, not on every physics step.
            if (!logsWithRigidbody && timerForRBEnabling > 3)
            {
                logsWithRigidbody = true;
                foreach (var log in logGameobjects)
                {
                    Rigidbody rb = log.AddComponent<Rigidbody>();
                    rb.mass = 300;
                    rb.drag = 1.76f;
                    rb.angularDrag = 0.05f;
                    rb.useGravity = true;
                    rb.isKinematic = false;
                    rb.interpolation = RigidbodyInterpolation.Interpolate;
                    rb.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
                }
            }
        }
        else if (ce != null && ce.State == EvacuationState.Decoupled)
        {
            timerForRBEnabling = 0;
            if (logsWithRigidbody)
            {
                foreach (var log in logGameobjects)
                {
                    Destroy(log.GetComponent<Rigidbody>());
                }
                logsWithRigidbody = false;
            }
        }
    }
}
