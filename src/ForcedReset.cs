/*
 * Reloads the current scene asynchronously whenever the ResetObject input button is pressed.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(GUITexture))]
public class ForcedReset : MonoBehaviour
{

    void Update()
    {
        if (CrossPlatformInputManager.GetButtonDown("ResetObject"))
        {
            // Reset the level.
            Application.LoadLevelAsync(Application.loadedLevelName);
        }
    }
}
