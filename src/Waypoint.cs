/*
 * A node of the traffic graph: the nodes a car may drive to next, and whether a car pauses here
 * for an action or for a red traffic light.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour
{
    public GameObject[] possibleNodes;
    public bool actionNode;
    public bool trafficNode;
    public bool redLight;
}
