/*
 * The text panel this component sits on: ShowText shows it with the text, and its button hides it
 * and resumes play.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextManager : MonoBehaviour
{
    public Text text;
    public Button button;

    void Awake()
    {
        button.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
            GameManager.instance.Play();
        });
    }

    public void ShowText(string value)
    {
        gameObject.SetActive(true);
        text.text = value;
    }
}
