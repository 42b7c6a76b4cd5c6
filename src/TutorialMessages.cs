/*
 * Runs a click-through tutorial: each click on this object's Button shows the next message, and
 * after the last one it reports completion to the game manager and deactivates itself. OnEnable
 * restarts from the first message and records the window's starting position and size.
 * NextMessage2 steps through tutMessages instead and also places an arrow, the window rectangle
 * and the background image for each entry.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TutorialMessages : MonoBehaviour
{
    public string[] messages;

    Text text;
    Button button;
    int messageIndex;
    Vector3 initialButtonPos;
    Vector2 initialButtonSize;

    public TutorialMessage[] tutMessages;

    public RectTransform arrowRectTr;
    public RectTransform tutorialButtonRectTr;

    public Image tutBackImage;

    void OnEnable ()
    {
        text = GetComponentInChildren<Text>();
        button = GetComponent<Button>();
        // Replaces any inspector-assigned image with the one on this GameObject on every enable.
        tutBackImage = GetComponent<Image>();

        messageIndex = 0;
        arrowRectTr.gameObject.SetActive(false);
        // Saved so that NextMessage2 can restore the default window placement for entries without
        // a custom position.
        initialButtonPos = tutorialButtonRectTr.anchoredPosition;
        initialButtonSize = tutorialButtonRectTr.sizeDelta;

        NextMessage();
        button.onClick.AddListener(NextMessage);
    }

    void NextMessage ()
    {
        if (messageIndex < messages.Length) {
            // Post-increment: with three messages, enabling shows index 0, two clicks show 1 and
            // 2, and the third click completes.
            text.text = messages[messageIndex++];
        }
        else {
            GameManager.instance.TutorialCompleted();
            gameObject.SetActive(false);
        }
    }

    void NextMessage2()
    {
        if (messageIndex < tutMessages.Length) {
            TutorialMessage mess = tutMessages[messageIndex];
            text.text = mess.message;
            if (mess.enableArrow) {
                arrowRectTr.gameObject.SetActive(true);
                arrowRectTr.anchoredPosition = new Vector3(mess.arrowPos.x, mess.arrowPos.y, 0);
                arrowRectTr.rotation = Quaternion.Euler(new Vector3(0, 0, mess.arrowPos.rot));
            }
            else {
                arrowRectTr.gameObject.SetActive(false);
            }

            // The window takes a Z rotation in degrees and a sizeDelta from width and height;
            // otherwise it returns to the saved defaults.
            if (mess.customWindowPos) {
                tutorialButtonRectTr.anchoredPosition = new Vector3(mess.windowPosition.x, mess.windowPosition.y, 0);
                tutorialButtonRectTr.rotation = Quaternion.Euler(new Vector3(0, 0, mess.windowPosition.rot));
                tutorialButtonRectTr.sizeDelta = new Vector2(mess.windowPosition.width, mess.windowPosition.height);
            }
            else {
                tutorialButtonRectTr.anchoredPosition = initialButtonPos;
                tutorialButtonRectTr.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                tutorialButtonRectTr.sizeDelta = initialButtonSize;
            }

            if (mess.backgroundImage) {
                tutBackImage.enabled = true;
            }
            else {
                tutBackImage.enabled = false;
            }

            messageIndex++;
        }
        else {
            GameManager.instance.TutorialCompleted();
            gameObject.SetActive(false);
        }
    }
}

/// <summary>
/// One tutorial step: arrowPos is read only when enableArrow is set, and windowPosition only when
/// customWindowPos is set.
/// </summary>
[System.Serializable]
public class TutorialMessage {
    public string message;
    public bool backgroundImage;
    public bool enableArrow;
    public TutorialElementPosition arrowPos;
    public bool customWindowPos;
    public TutorialWindowPosition windowPosition;
}

/// <summary>
/// Anchored x and y plus a rotation about Z in degrees.
/// </summary>
[System.Serializable]
public class TutorialElementPosition {
    public float x;
    public float y;
    public float rot;
}

/// <summary>
/// Adds width and height, applied as sizeDelta.
/// </summary>
[System.Serializable]
public class TutorialWindowPosition : TutorialElementPosition {
    public float width;
    public float height;
}
