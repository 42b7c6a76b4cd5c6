/*
 * Moves the waypoint down onto the first collider within 1000 units below it at start; if nothing
 * is hit, it stays where it is.
 */
using UnityEngine;

public class CowWaypoint : MonoBehaviour {

	void Start ()
	{
		Ray ray = new Ray(transform.position, -transform.up * 1000);
		RaycastHit hit;
		
		if(Physics.Raycast(ray, out hit, 1000))
			transform.position = hit.point;
	}
	
	void Update ()
	{
	
	}
}
