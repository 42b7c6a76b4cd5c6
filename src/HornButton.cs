/*
 * Plays the horn while the button is held. Pointer down and up set a flag, and Update starts the
 * AudioSource when it is not already playing, or stops it once the button is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HornButton: MonoBehaviour,IPointerDownHandler,IPointerUpHandler {
    private Button hornBtn;
    private AudioSource hornSound;
    private bool playSound;

	void OnEnable () {
        playSound = false;
        hornSound = GetComponent<AudioSource>();
    }

    public void OnPointerDown(PointerEventData eventData) {
        playSound = true;
    }

    public void OnPointerUp(PointerEventData eventData) {
        playSound = false;
    }

    void Update () {
        if (playSound) {
            if (!hornSound.isPlaying) {
                hornSound.Play();
            }
        } else {
            hornSound.Stop();
        }
	}
}
