/*
 * Runs the time of day over a cycle of dayLength seconds; the phase is day from 6 to 18 o'clock
 * and night otherwise.
 */
using UnityEngine;

public class DayNightController : MonoBehaviour
{
    public enum dayPhase
    {
        day,
        night
    }

    public dayPhase currentPhase;
    public float dayLength = 600f;
    public float timeOfDay = 12f;

    void Update()
    {
        timeOfDay = (timeOfDay + 24f * Time.deltaTime / dayLength) % 24f;
        currentPhase = timeOfDay >= 6f && timeOfDay < 18f ? dayPhase.day : dayPhase.night;
    }
}
