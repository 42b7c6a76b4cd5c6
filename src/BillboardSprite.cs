/*
 * Keeps a sprite turned to match the viewing camera's facing, using the first-person camera while
 * the player person object is active and the main camera otherwise. Start aligns it once at once,
 * then a coroutine realigns it on a random interval chosen per instance.
 */
using UnityEngine;
using System.Collections;

public class BillboardSprite : MonoBehaviour
{
    public Transform firstPersonCharCamera;
    Transform cameraTransform;
    Transform objectTransform;

    GameObject playerPerson;

    void Start()
    {
        objectTransform = transform;
        cameraTransform = Camera.main.transform;
        playerPerson = GameManager.instance.playerPerson.gameObject;
        StartCoroutine(AlignSprite());
        objectTransform.forward = cameraTransform.forward;
    }

    static bool alignNotLook = true;

    IEnumerator AlignSprite()
    {
        // The random offsets spread many sprites' updates over different frames. Within 90 units a
        // sprite realigns every 0.7 to 1.7 seconds; farther away it realigns every 10 to 13
        // seconds.
        WaitForSeconds wfs = new WaitForSeconds(0.7f + Random.value);
        WaitForSeconds longWfs = new WaitForSeconds(10 + 3 * Random.value);

        while (true)
        {

            if (playerPerson.activeSelf)
            {
                cameraTransform = firstPersonCharCamera;
            }
            else
            {
                cameraTransform = Camera.main.transform;
            }

            objectTransform.forward = cameraTransform.forward;

            if (Vector3.Distance(cameraTransform.position, objectTransform.position) < 90)
            {
                yield return wfs;
            }
            else
            {
                yield return longWfs;
            }

        }
    }
}
