/*
 * Shows a feeder's fill percentage on a label and shows its first child only at 100 or more,
 * setting the full and filling flags from the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class CowFeeder : MonoBehaviour {

	public bool full;              
	public Text indicator;  
	public float _fillingLevel;
	public bool filling;

	void Start()
	{
		transform.GetChild(0).gameObject.SetActive(false);
	}

	void Update()
	{
	}

	public float FillingLevel
	{
		get { return _fillingLevel; }
		set 
		{
			_fillingLevel = value;
			indicator.text = value.ToString()+"%"; 
			if(_fillingLevel < 100)
			{
				transform.GetChild(0).gameObject.SetActive(false);
				filling = false;
				full = false;
			}
			else
			{
				transform.GetChild(0).gameObject.SetActive(true);
				full = true;
			}

			// A negative level is set again as 0, so the label ends at "0%".
			if(_fillingLevel < 0)
				FillingLevel = 0;
		}
	}


}
