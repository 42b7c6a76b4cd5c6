/*
 * Shows seed and fertilizer cargo objects once the task controller reports matching item events;
 * each property setter keeps its flag and its object's active state in step.
 */
using UnityEngine;

public class ShopCargo : MonoBehaviour
{
    [SerializeField]
    private GameObject seedObject;

    [SerializeField]
    private GameObject fertilizeObject;

    private bool seedsBought;
    private bool fertilizerBought;

    public bool SeedsBought
    {
        get { return seedsBought; }
        set
        {
            seedsBought = value;
            seedObject.SetActive(value);
        }
    }
    public bool FertilizerBought
    {
        get { return fertilizerBought; }
        set
        {
            fertilizerBought = value;
            fertilizeObject.SetActive(value);
        }
    }

    /// <summary>
    /// Subscribes in Start, so GameManager.instance.taskController must already exist when this
    /// component starts.
    /// </summary>
    private void Start()
    {
        var taskController = GameManager.instance.taskController;
        taskController.ItemIncremented += EnableCargoWhenPlayerBoughtSomething;
    }

    private void EnableCargoWhenPlayerBoughtSomething(ItemType type)
    {
        // A FeedBought event shows the seed object; TukToMixer shows the fertilizer object.
        if(type == ItemType.FeedBought){

            SeedsBought = true;
        }

        if (type == ItemType.TukToMixer)
            FertilizerBought = true;
    }
}
