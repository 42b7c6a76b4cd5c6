/*
 * The towing countdown. Coupling a car through the TowController starts it with time seconds; while
 * active, residualTime counts down on the text and the game ends when it reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public TowController towController;
    public Text timerText;
    public float time = 180f;

    public bool timerActive;
    public float residualTime;

    void Start()
    {
        towController.CarCoupled += carName =>
        {
            if (!timerActive)
            {
                residualTime = time;
                timerActive = true;
            }
        };
    }

    void Update()
    {
        if (!timerActive)
            return;
        residualTime = Mathf.Max(residualTime - Time.deltaTime, 0f);
        int seconds = Mathf.CeilToInt(residualTime);
        timerText.text = seconds / 60 + ":" + (seconds % 60).ToString("00");
        if (residualTime <= 0f)
        {
            timerActive = false;
            GameManager.instance.GameOver();
        }
    }
}
