/*
 * Binds a button and scrollbar to the player car's gearbox, toggling between automatic forward
 * driving and a manual reverse gear, and rebinds them whenever the car changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowGear : MonoBehaviour
{
    public Scrollbar gearBoxScrollbar;
    public Button gearBoxButton;

    RCCCarControllerV2 rcc;

    void Start()
    {
        SetUpGear();
        GameManager.instance.CarChanged += SetUpGear;
    }

    void SetUpGear()
    {
        rcc = GameManager.instance.playerTransform.GetComponent<RCCCarControllerV2>();
        // Clearing old listeners keeps repeated CarChanged calls from stacking handlers.
        gearBoxButton.onClick.RemoveAllListeners();
        gearBoxButton.onClick.AddListener(() => {
            // Toggles only while currentGear is below 2.
            if (rcc.currentGear < 2) {
                gearBoxScrollbar.value = Mathf.RoundToInt(gearBoxScrollbar.value) == 0 ? 1 : 0;
                ChangeGear(gearBoxScrollbar.value);
            }
        });
        // Setting 1 and clicking once flips the value to 0, so setup ends in automatic mode when
        // the gear allows it.
        gearBoxScrollbar.value = 1;
        gearBoxButton.onClick.Invoke();
    }

    void ChangeGear(float val)
    {
        // A rounded value of 0 means automatic forward; 1 means reverse held in gear 1.
        if (Mathf.RoundToInt(val) == 0) {
            gearBoxScrollbar.value = 0;
            rcc.changingGear = false;
            rcc.automaticGear = true;
            rcc.reverseGear = false;
        } else {
            gearBoxScrollbar.value = 1;
            rcc.changingGear = false;
            rcc.automaticGear = false;
            rcc.currentGear = 1;
            rcc.reverseGear = true;
        }
    }
}
