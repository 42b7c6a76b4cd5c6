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

// A dashboard button; pressing it (a pointer click) decouples the towed car from the car controllers
// and reports it.
public class RCCUIDashboardButton : MonoBehaviour, IPointerClickHandler
{
    public event Action CarDecouple;

    public void OnPointerClick(PointerEventData eventData)
    {
        foreach (RCCCarControllerV2 car in FindObjectsOfType<RCCCarControllerV2>()) car.towCoupled = false;
        if (CarDecouple != null) CarDecouple();
    }
}
