/*
 * Remembers its joint's connected anchor, and one frame after being enabled, if it has no joint
 * and sits under the player's transform, asks the fields controller to make its type current.
 */
using UnityEngine;
using System.Collections;

public class TraktorInstrument : MonoBehaviour {
    public TraktorInstrumentType type;

    [HideInInspector] public Vector3 jointConnectedAnchorSettings;

    void Start() {
        if (GetComponent<ConfigurableJoint>()) {
            jointConnectedAnchorSettings = GetComponent<ConfigurableJoint>().connectedAnchor;
        }
    }

    void OnEnable() {
        StartCoroutine(ChangeInstrument());
    }

    /// <summary>
    /// Freezes the body for one second; it is unfrozen only if its type is still the controller's
    /// current instrument, otherwise it stays kinematic.
    /// </summary>
    void BlockInstrument() {
        if (!GetComponent<Rigidbody>().isKinematic) StartCoroutine(BlockInstrumentCr());
    }

    IEnumerator BlockInstrumentCr() {
        this.GetComponent<Rigidbody>().isKinematic = true;
        yield return new WaitForSeconds(1);
        if (GameManager.instance.fieldsController.currentInstrument.type == this.type) {
            this.GetComponent<Rigidbody>().isKinematic = false;
        }
    }

    IEnumerator ChangeInstrument()
    {
        yield return null;
        if (GetComponent<ConfigurableJoint>() == null && this.transform.IsChildOf(GameManager.instance.playerTransform))
        {
            GameManager.instance.fieldsController.ChangeInstrument(type);
        }
    }
}
