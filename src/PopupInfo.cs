/*
 * Shows a text message on a label, then fades it out and turns its own GameObject off. Both public
 * methods start the same coroutine, which counts down show_time in unscaled time, so the popup
 * also finishes while Time.timeScale is 0. Show ignores calls while a popup is visible;
 * ShowTimeIndependent restarts it with the new text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PopupInfo : MonoBehaviour
{
    public Text label;
    public float show_time;
    public float flash_time;

    /// <summary>
    /// Returns early when the popup is already active, so the message on screen is kept rather than
    /// replaced.
    /// </summary>
    public void Show(string text)
    {
        if (gameObject.activeSelf) return;
        gameObject.SetActive(true);
        StopAllCoroutines();
        label.text = text;
        StartCoroutine("cr_ShowTimeIndependent");

    }

    public void ShowTimeIndependent(string text)
    {
        gameObject.SetActive(true);
        label.text = text;
        StopAllCoroutines();
        label.text = text;
        StartCoroutine("cr_ShowTimeIndependent");
    }

    /// <summary>
    /// Alpha is t / flash_time, so it stays at or above 1 until t falls to flash_time. With
    /// show_time 3 and flash_time 1, the label stays fully visible for about 2 seconds, then fades
    /// over about 1 second.
    /// </summary>
    IEnumerator cr_ShowTimeIndependent()
    {
        Color col = Color.white;
        float t = show_time;
        label.color = col;

        yield return null;

        while (t > 0f)
        {
            yield return null;
            t -= Time.unscaledDeltaTime;
            col.a = t / flash_time;
            label.color = col;

        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits show_time in scaled seconds, then fades starting from t = show_time, so the total time
    /// is about twice show_time when show_time equals flash_time.
    /// </summary>
    IEnumerator cr_Show()
    {
        Color col = Color.white;
        float t = show_time;
        label.color = col;

        yield return new WaitForSeconds(show_time);

        while (t > 0f)
        {
            yield return null;
            t -= Time.deltaTime;
            col.a = t / flash_time;
            label.color = col;

        }

        gameObject.SetActive(false);
    }
}
