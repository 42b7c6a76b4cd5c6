/*
 * Declares a component whose Start and Update are empty.
 */
using UnityEngine;

public class ChooseSteering : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
