/*
 * Hides the slider's Fill Area child while its value is below 0.02 and shows it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderKostil : MonoBehaviour
{
    private UnityEngine.Events.UnityAction<float> hideFillArea;

    private void OnEnable()
    {
        var fillArea = transform.Find("Fill Area");
        var slider = GetComponent<Slider>();

        // The lambda is stored in hideFillArea so OnDisable can remove that same delegate.
        slider.onValueChanged.AddListener(hideFillArea = val =>
        {
            if(val < 0.02)
                fillArea.gameObject.SetActive(false);
            else
                fillArea.gameObject.SetActive(true);
        });
    }

    private void OnDisable()
    {
        var slider = GetComponent<Slider>();
        slider.onValueChanged.RemoveListener(hideFillArea);
    }
}
