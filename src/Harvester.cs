/*
 * Publishes itself as the static instance on Awake and holds the ass transform.
 */
using UnityEngine;

public class Harvester : MonoBehaviour {
	public Transform ass;
	public static Harvester instance;

	void Awake () {
		instance = this;
	}

	void Update () {
	}
}
