/*
 * Holds a reference to the player car object; enabling it runs no code.
 */
using UnityEngine;

public class CraneMode : MonoBehaviour {

	public GameObject playerCarGO;

	void OnEnable()
	{
	}

}
