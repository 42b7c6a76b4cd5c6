/*
 * Moves the task arrow along a chain of checkpoints. On the player's first entry it passes
 * newTarget to the task controller and then either hides the arrow, when this is the last
 * checkpoint, or activates the next one and disables itself.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    // Checkpoint to transfer arrow pointer
    [SerializeField]
    private Transform newTarget;
    
    /// <summary>
    /// This flag makes the handoff happen only once, even if the player touches the trigger again
    /// before it is disabled.
    /// </summary>
    private bool reached;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !reached)
        {
            reached = true;
            if (newTarget == null)
            {
                GameManager.instance.taskController.arrow.gameObject.SetActive(false);
            }
            else
            {
                GameManager.instance.taskController.SetNewTarget(newTarget);
                newTarget.gameObject.SetActive(true);
                gameObject.SetActive(false);
            }
        }
    }
}
