/*
 * Marks an object with a target speed, 50 by default, and has no behavior of its own.
 */
using UnityEngine;

public class RCCAIBrakeZone : MonoBehaviour {

    public float targetSpeed = 50f;

}
