/*
 * The win panel this component sits on: Show displays the reward and credits it through the task
 * controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinScreen : MonoBehaviour
{
    public Text rewardText;

    public void Show(int reward)
    {
        gameObject.SetActive(true);
        rewardText.text = reward.ToString();
        GameManager.instance.taskController.AddGold(reward);
    }
}
