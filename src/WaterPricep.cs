/*
 * Tracks how full the water trailer is and shows the level as a percentage on two texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaterPricep : MonoBehaviour
{
    private float _fillingLevel;
    public bool full;
    public Text indicator;

    public float FillingLevel
    {
        get { return _fillingLevel; }
        // Every set updates both texts; full becomes true only at exactly 100 and is not cleared
        // here when the level drops.
        set
        {
            _fillingLevel = value;
            if(_fillingLevel == 100)
            {
                full = true;
            }

            GameManager.instance.containerWaterPricepText.text = _fillingLevel + "%";
            indicator.text = _fillingLevel + "%";
        }
    }

    void Start()
    {
        // Outside the Free regime, a current task that requires bought water starts the trailer
        // full.
        if (PlayerData.GameRegime != GameRegime.Free)
            if (GameManager.instance.taskController.currentTask.actionRequired == ItemType.WaterBought)
            {
                FillingLevel = 100;
                full = true;
            }
    }

    void Update()
    {
    }
}
