/*
 * Fills the harvester's cargo container while the harvester is in contact with it. OnTriggerEnter
 * remembers the container, and OnTriggerStay plays particles and moves one unit of wheat at a
 * time. OnTriggerExit stops the particles and forgets the container.
 */
using System.Collections;
using UnityEngine;

public class ContainerFillerInstrument : MonoBehaviour // for harvester
{
    public const string CONTAINER_TAG = "Container";
    public ParticleSystem particles;
    /// <summary>
    /// While locker is true, further transfers are blocked. UnlockCoroutine clears it after 0.3
    /// seconds, so a container staying in contact for 3 seconds gains about 10 units.
    /// </summary>
    private bool locker = false;
    private CargoContainer container;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(CONTAINER_TAG))
        {
            container = other.gameObject.GetComponent<CargoContainer>();
        }
    }

    private void OnTriggerStay(Collider other) // for filling harvesters containers
    {
        // Wheat moves only while the current player car still has Capacity above zero. Any other
        // collider staying inside this trigger stops the particles.
        if (other.CompareTag(CONTAINER_TAG) && GameManager.instance.currentPlayerCarInfo.Capacity > 0)
        {
            if (!particles.isPlaying) particles.Play();
            if (!locker)
            {
                locker = true;
                // Each unit is taken from the harvested wheat with -1 only when the container has
                // room, and added to the container, whose setter refuses amounts above its maximum.
                if (container.ContainerCapacity < container.MaxCapacity)
                    GameManager.instance.fieldsController.Harvested(Agriculture.Wheat, -1);
                container.ContainerCapacity += 1;
                StartCoroutine(UnlockCoroutine());

                if (GameManager.instance.taskController)
                {
                    GameManager.instance.taskController.TakeMilk++;
                }
            }
        }
        else
        {
            particles.Stop();
        }
    }

    private IEnumerator UnlockCoroutine()
    {
        yield return new WaitForSeconds(0.3f);
        locker = false;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(CONTAINER_TAG))
        {
            particles.Stop();
            container = null;
        }
    }
}
