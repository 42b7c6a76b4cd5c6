/*
 * Makes a floating touch joystick. A drag that starts on this panel moves the child Joystick to
 * the touch point and shows its images, but only while GameManager's playerPerson is active. Drag
 * and release events are forwarded to the Joystick, and a release hides the images again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

public class JoystickDraw : MonoBehaviour, IBeginDragHandler, IDragHandler, IPointerUpHandler {
	private Joystick _joystick;
	private Transform _joystickTransform;
	private Image _joystickImage;
	private Image _backImage;

	void Start() {
		_joystick = GetComponentInChildren<Joystick>();
		_joystickTransform = _joystick.transform;
		_joystickImage = _joystickTransform.GetComponent<Image>();
		_backImage = transform.Find("Back").GetComponent<Image>();
		// The images start hidden, so nothing shows until the first drag.
		_joystickImage.enabled = false;
		_backImage.enabled = false;
	}

	void IBeginDragHandler.OnBeginDrag(PointerEventData eventData) {
		if(GameManager.instance.playerPerson.gameObject.activeSelf) {
			_joystickTransform.position = eventData.position;
			// The joystick's Start is called again after the move, so the new touch point becomes
			// its origin.
			_joystick.Start();
			_joystickImage.enabled = true;
			_backImage.enabled = true;
		}
	}

	void IDragHandler.OnDrag(PointerEventData eventData) {
		_joystick.OnDrag(eventData);
	}

	void IPointerUpHandler.OnPointerUp(PointerEventData eventData) {
		_joystick.OnPointerUp(eventData);
		_joystickImage.enabled = false;
		_backImage.enabled = false;
	}
}
