/*
 * In mission play, when the current task is SoldMilk, starts the truck full at 100 and writes 100%
 * to the shared milk truck text.
 */
using UnityEngine;

public class MilkTruck : MonoBehaviour
{
    public float fillingLevel;
    public bool full;

    private void Start()
    {
        if (PlayerData.GameRegime != GameRegime.Free && GameManager.instance.taskController.currentTask.actionRequired == ItemType.SoldMilk)
        {
            GameManager.instance.containerMilkTruckText.text = 100 + "%";
            fillingLevel = 100;
            full = true;
        }
    }

    private void Update()
    {
    }
}
