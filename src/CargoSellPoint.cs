/*
 * Shows the sell button while a Container-tagged object holding some cargo is inside this trigger,
 * and hides it again when any container leaves.
 */
using UnityEngine;

public class CargoSellPoint : MonoBehaviour
{
    public const string TAG = "Container";

    private void OnTriggerEnter(Collider other)
    {
        // If player picked container, shows button to sell resource
        if (other.CompareTag(TAG))
        {
            var container = other.gameObject.GetComponent<CargoContainer>();
            if (container && container.ContainerCapacity > 0)
            {
                GameManager.instance.SetSellButton(true, container);
            }
        }
    }
    
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(TAG))
        {
            GameManager.instance.SetSellButton(false, null);
        }
    }
}
