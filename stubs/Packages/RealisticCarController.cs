// Stand-in for the Realistic Car Controller package (not available here): the car controller's
// tow and gearbox state as data the scripts and the host set; no driving is simulated.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool towOn;
    public bool towCoupled;
    public int currentGear;
    public bool changingGear;
    public bool automaticGear;
    public bool reverseGear;
}

// A dashboard button; pressing it (a pointer click) reports that the towed car is to be decoupled.
public class RCCUIDashboardButton : MonoBehaviour, IPointerClickHandler
{
    public event Action CarDecouple;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (CarDecouple != null) CarDecouple();
    }
}
