/*
 * Opens the configured link with Application.OpenURL whenever OpenLink is called.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour
{
    public string link;

    public void OpenLink()
    {
        Application.OpenURL (link);
    }

}
