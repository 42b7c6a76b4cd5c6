/*
 * Holds a car's body type and a reference to its full model.
 */
using UnityEngine;

public class CarView : MonoBehaviour
{
    // Car body type
    public CarType type;

    // Full car model
    public GameObject view;
}
