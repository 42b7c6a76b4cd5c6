/*
 * Tracks how full the water tanks are and shows the level as a percentage on the indicator text.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaterTanks : MonoBehaviour
{
    private float _fillingLevel;
    public Text indicator;

    public float FillingLevel
    {
        get { return _fillingLevel; }
        set
        {
            _fillingLevel = value;
            indicator.text = _fillingLevel + "%";
        }
    }
}
