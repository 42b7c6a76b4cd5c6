/*
 * One tow tip's trigger: holds the car with a CarEvacuation that is inside it, and clears it when
 * that car leaves.
 */
using UnityEngine;

public class Tow : MonoBehaviour
{
    public GameObject carToEvacuate;

    void OnTriggerEnter(Collider other)
    {
        var car = other.GetComponentInParent<CarEvacuation>();
        if (car != null)
            carToEvacuate = car.gameObject;
    }

    void OnTriggerExit(Collider other)
    {
        var car = other.GetComponentInParent<CarEvacuation>();
        if (car != null && car.gameObject == carToEvacuate)
            carToEvacuate = null;
    }
}
