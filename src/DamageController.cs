/*
 * Shows a collision counter only on missions listed in levels, and on those missions ends the game
 * once the car has collided collisionsCount times.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageController : MonoBehaviour
{
	public GameObject damageObj;
	public Text damageText;
	public bool damageActive;
	public int[] levels;

	int durability;

	public int collisionsCount = 3;

	public CarEvacuation carEv;

	void Start()
	{
		carEv = FindObjectOfType<CarEvacuation>();
		
		durability = collisionsCount;
		
		damageObj.SetActive(false);
		for(int i=0; i<levels.Length; i++)
		{
			if(PlayerData.missionLevel == levels[i])
			{
				damageObj.SetActive(true);
				damageActive = true;
				damageText.text = durability + "/" + collisionsCount;
				carEv.CollisionHappened += HandleDamage;
			}
		}
	}

	void HandleDamage()
	{
		GameManager.instance.Popup("Damaged");
		// With collisionsCount 3 the label reads 3/3, then 2/3, 1/3 and 0/3, and the game ends on
		// the third collision.
		durability --;
		damageText.text = durability + "/" + collisionsCount;
		if (durability <= 0)
		{
			GameManager.instance.GameOver();
		}
	}

	/// <summary>
	/// Passes the call on to the CarEvacuation found at start, or logs a warning if there is none.
	/// </summary>
	public void DamageBlocker()
	{
		if(carEv != null)
		{
			carEv.DamageBlocker();
		}
		else
		{
			Debug.LogWarning("DamageController - DamageBlocker() - carEv == null");
		}
	}
}
