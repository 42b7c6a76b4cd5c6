/*
 * While a collider tagged Cargo is inside this trigger, it becomes a child of this object; on exit
 * it moves under the player transform's parent.
 */
using UnityEngine;

public class LogTrigger : MonoBehaviour
{
    const string triggerTag = "Cargo";

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == triggerTag)
        {
            other.transform.parent = transform;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == triggerTag)
        {
            other.transform.parent = GameManager.instance.playerTransform.parent;
        }
    }
}
