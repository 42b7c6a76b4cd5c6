/*
 * Sets GameManager.instance.inDirt while a collider tagged Player is inside this trigger and
 * clears it when that collider leaves.
 */
using UnityEngine;

public class SnowTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GameManager.instance.inDirt = true;
        }
    }
    /// <summary>
    /// Re-asserting on stay restores the flag after another trigger's exit clears it.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            GameManager.instance.inDirt = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            GameManager.instance.inDirt = false;
        }
    }
}
