/*
 * Draws each listed brake zone in the Scene view as a translucent red box matching its
 * BoxCollider, placed with the zone's position, rotation and scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class RCCAIBrakeZonesContainer : MonoBehaviour
{
	public List<Transform> brakeZones = new List<Transform>();

    void OnDrawGizmos() {

        for (int i = 0; i < brakeZones.Count; i++) {
            
            // The Gizmos matrix is set per zone, so a cube drawn at Vector3.zero lands on that
            // zone's transform, scale included.
            Gizmos.matrix = brakeZones[i].transform.localToWorldMatrix;
            Gizmos.color = new Color(1, 0, 0, .25f);
            // Each listed zone needs a BoxCollider; GetComponent returns null otherwise, and
            // reading size from it throws.
            Vector3 size = brakeZones[i].GetComponent<BoxCollider>().size;
            
            Gizmos.DrawCube(Vector3.zero, size);

        }

    }

}
