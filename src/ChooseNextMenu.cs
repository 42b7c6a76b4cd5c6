/*
 * Wires this object's Button when the menu starts. It opens steering selection once when
 * menuSteeringChoose is 1, resetting and saving that flag, and otherwise opens game-mode
 * selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseNextMenu : MonoBehaviour
{
    public GameObject chooseSteering;
    public GameObject chooseGameMode;

    public Button freebutton;
    public Button upgradesbutton;

    private void Start()
    {
        Button button = GetComponent<Button>();

        // When the upgrade-menu flag is set, no listener is added, so the button does nothing in
        // this scene.
        if (PlayerData.instance.goToUpgradeMenuFlag)
        {
            return;
        }

        if (PlayerData.menuSteeringChoose == 1)
        {
            // The flag is cleared and saved before the listener is added, so steering selection is
            // offered only on this visit.
            PlayerData.menuSteeringChoose = 0;
            PlayerData.instance.SaveData();
            button.onClick.AddListener(() => { chooseSteering.SetActive(true); });
        }
        else
        {
            button.onClick.AddListener(() => { chooseGameMode.SetActive(true); });
        }
    }
}
