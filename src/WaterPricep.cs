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
        // Every set updates both texts; full holds only at exactly 100.
        set
        {
            _fillingLevel = value;
            full = _fillingLevel == 100;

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
