/*
 * Ends the game via GameManager when a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class GameOver : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player") {
			GameManager.instance.GameOver();
		}
	}
}
