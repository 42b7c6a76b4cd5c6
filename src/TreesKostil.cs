/*
 * For every child except the last, spawns a log and a rope-zone prefab at the child's position,
 * rotated -90 degrees about X and parented to that child.
 */
using UnityEngine;
using UnityEngine.UI;

public class TreesKostil : MonoBehaviour
{
     public Transform treesContainer;

    public GameObject log, treeRopeZone;

    void Start ()
    {
        
        // With four children, indices 0 to 2 get both prefabs; the new objects become
        // grandchildren, so childCount stays the same.
        for (int i = 0; i < gameObject.transform.childCount - 1; i++) {
            GameObject bCube = gameObject.transform.GetChild(i).gameObject;
            GameObject newLog = Instantiate(log, bCube.transform.position, Quaternion.Euler(-90,0,0));
            newLog.transform.SetParent(bCube.transform);
        }
        for (int i = 0; i < gameObject.transform.childCount - 1; i++) {
            GameObject bCube = gameObject.transform.GetChild(i).gameObject;
            GameObject newRopeZone = Instantiate(treeRopeZone, bCube.transform.position, Quaternion.Euler(-90, 0, 0));
            newRopeZone.transform.SetParent(bCube.transform);
        }
    }
}
