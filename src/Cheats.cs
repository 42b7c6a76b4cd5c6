/*
 * Adds a teleport menu that exists only in debug builds. OnEnable switches the object off in any
 * other build, and otherwise hides the menu and wires the open and close buttons. Start then
 * builds one coloured button for each TeleportButton entry, and pressing it moves the player's
 * transform to that entry's position and rotation.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Cheats : MonoBehaviour
{
    public GameObject cheatsMenu;
    public GameObject buttonContainer;
    public Button cheatsButton;
    public Button closeCheatsButton;

    public TeleportButton[] teleportButtons;

    private void OnEnable()
    {
        // Outside debug builds the object disables itself and returns before any listener is
        // added, so the cheat buttons never respond.
        if (!Debug.isDebugBuild)
        {
            gameObject.SetActive(false);
            return;
        }

        DeactivateCheatsMenu();
        cheatsButton.onClick.AddListener(ActivateCheatsMenu);
        closeCheatsButton.onClick.AddListener(DeactivateCheatsMenu);
    }

    private void Start()
    {
        AddButtons();
    }

    private void ActivateCheatsMenu()
    {
        cheatsMenu.SetActive(true);
    }

    private void DeactivateCheatsMenu()
    {
        cheatsMenu.SetActive(false);
    }

    private void AddButtons()
    {
        foreach (var teleport in teleportButtons)
        {
            // Each button is created in code with a RectTransform, Button and Image, and its text
            // goes on a separate child object.
            var button = new GameObject(teleport.name, typeof(RectTransform), typeof(Button), typeof(Image));
            var textObject = new GameObject(teleport.name + "Text", typeof(Text));
            // The position and rotation are copied when Start runs. Moving the target Transform
            // afterwards does not change where the button sends the player.
            var position = teleport.position.position;
            var rot = teleport.position.rotation;
            var buttonComponent = button.GetComponent<Button>();
            buttonComponent.onClick.AddListener(() => MovePlayerTo(position, rot));
            button.GetComponent<Image>().color = new Color(UnityEngine.Random.value, UnityEngine.Random.value,
                UnityEngine.Random.value);
            // Uses Unity's built-in Arial font, so no font asset is needed in the project.
            textObject.GetComponent<Text>().font =
                (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
            textObject.GetComponent<Text>().text = teleport.name;
            textObject.GetComponent<Text>().resizeTextForBestFit = true;
            textObject.GetComponent<Text>().alignment = TextAnchor.MiddleCenter; // left up по умолчанию
            button.transform.SetParent(buttonContainer.transform);
            textObject.transform.SetParent(button.transform);
        }
    }

    void MovePlayerTo(Vector3 position, Quaternion rot)
    {
        StartCoroutine(MovePlayerCr(position, rot));
    }

    IEnumerator MovePlayerCr(Vector3 position, Quaternion rot)
    {
        yield return null;
        // After one frame, the player is placed one unit below the target point with the target's
        // rotation.
        GameManager.instance.playerTransform.position = position - Vector3.up;
        GameManager.instance.playerTransform.rotation = rot;
        yield return new WaitForSeconds(0.2f);
    }

    [Serializable]
    public class TeleportButton
    {
        public string name;
        public Transform position;
    }
}
