/*
 * Holds an empty gizmo callback, so nothing is drawn in the Scene view.
 */
using UnityEngine;

public class DrawWp : MonoBehaviour {

	private void OnDrawGizmos(){
	}
}
