/*
 * Sets the camera's per-layer cull distances from the day array at start; while DayTimeCulling
 * runs, every five seconds it swaps in the night array with a 220 far plane at night, or the day
 * array with a 150 far plane otherwise.
 */
using UnityEngine;
using System.Collections;

public class CullDistances : MonoBehaviour {


	public float[] distances;
	public float[] nightDistances;
	public DayNightController dnc;
	Camera cameraComponent;
	void Start () {
		cameraComponent = GetComponent<Camera>();
		cameraComponent.layerCullDistances = distances;
		StartCoroutine(DayTimeCulling());
	}



	IEnumerator DayTimeCulling () {
		while (true) {
			yield return new WaitForSeconds (5f);
			// update the distances
			if (dnc.currentPhase == DayNightController.dayPhase.night) {
				cameraComponent.layerCullDistances = nightDistances;
				cameraComponent.farClipPlane = 220;
			}
			else {
				cameraComponent.layerCullDistances = distances;
				cameraComponent.farClipPlane = 150;
			}


		}
	}


}
