/*
 * Shows a trailer highlight and sprite while the trailer is unplugged and its instrument is
 * wanted, and hides them on plug. It also tells the fields controller whether the object named
 * VEHICLE_NAME is inside this trigger. Start subscribes to the plug events and applies both
 * handlers at once and again two frames later through FirstCheck.
 */
using UnityEngine;
using System.Collections;

public class TrailerZoneChecker : MonoBehaviour {
    public GameObject trailerSprite;

    private const string LAYER_NAME = "Player";
    private const string VEHICLE_NAME = "HeadTracktor";

    private SpriteRenderer _sr;
    private TraktorInstrument _instrument;
    private Field[] _fieldsRef;
    private GameObject _highlightObj;

    void Start() {
        if (trailerSprite != null) {
            _sr = trailerSprite.GetComponent<SpriteRenderer>();
        }
        _instrument = transform.parent.GetComponent<TraktorInstrument>();
        _highlightObj = transform.Find("HighlightTrailer").gameObject;
        _fieldsRef = GameManager.instance.fieldsController.farmFields;
        GameManager.instance.fieldsController.TrailerPluged += FieldsController_TrailerPluged;
        GameManager.instance.fieldsController.TrailerUnpluged += FieldsController_TrailerUnpluged;
        StartCoroutine(FirstCheck());
        // Hides first, then the unplug handler may show the highlight again, so this order sets
        // the starting state.
        FieldsController_TrailerPluged();
        FieldsController_TrailerUnpluged();
    }

    IEnumerator FirstCheck() {
        yield return null;
        yield return null;
        FieldsController_TrailerPluged();
        FieldsController_TrailerUnpluged();
    }

    void FieldsController_TrailerUnpluged() {
        // && binds tighter than ||, so free mode shows the highlight regardless of fields or
        // mission level. Otherwise the first field must need this instrument type and missionLevel
        // must be below 8.
        if (_fieldsRef.Length > 0 && _fieldsRef[0].fieldRequiresInstrument == _instrument.type && PlayerData.missionLevel < 8 || PlayerData.GameRegime == GameRegime.Free) {
            print(transform.parent.name);
            _highlightObj.SetActive(true);
            _sr.enabled = true;
        }
    }
    void FieldsController_TrailerPluged() {
        _highlightObj.SetActive(false);
        _sr.enabled = false;
    }

    /// <summary>
    /// Set on every physics step while the vehicle stays inside; leaving clears it.
    /// </summary>
    void OnTriggerStay(Collider other) {
        if (other.gameObject.name == VEHICLE_NAME) {
            GameManager.instance.fieldsController.TraktorNearTrailer = true;
        }
    }

    void OnTriggerExit(Collider other) {
        if (other.gameObject.name == VEHICLE_NAME) {
            GameManager.instance.fieldsController.TraktorNearTrailer = false;
        }
    }
}
