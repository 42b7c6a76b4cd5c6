/*
 * Shows or hides the steering wheel image by toggling only its enabled flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideSteeringWheel : MonoBehaviour
{

    public Image steeringWheelImage;
    public void SetActive()
    {
        steeringWheelImage.enabled = true;
    }
    
    public void SetInactive()
    {
        steeringWheelImage.enabled = false;
    }
}
