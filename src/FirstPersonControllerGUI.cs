/*
 * Shows the player canvas while this component is enabled, and on disable hides it and turns off
 * the joystick and look images.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstPersonControllerGUI : MonoBehaviour
{
    public Image joystick;
    public Image lookImage;

    public GameObject playerCanvas;

    void OnEnable()
    {
        ChangeGUI(true);
    }


    void OnDisable()
    {
        ChangeGUI(false);
        joystick.enabled = false;
        lookImage.enabled = false;
    }

    void ChangeGUI(bool changeToState)
    {
        if (playerCanvas)
        {
            playerCanvas.SetActive(changeToState);
        }
    }
}
