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
            GameManager.instance.taskController.SetNewTarget(newTarget);
            if (newTarget == null)
            {
                GameManager.instance.taskController.arrow.gameObject.SetActive(false);
            }
            else
            {
                newTarget.gameObject.SetActive(true);
                gameObject.SetActive(false);
            }
        }
    }
}
