/*
 * Plays the hydraulic clip through the AudioManager after stopping whatever was playing. A
 * coroutine then stops it after 1 second for the short tow or 10 seconds for the long one, and
 * StopTowSound cuts it at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAnimSounds : MonoBehaviour
{
    public void PlayTowSound()
    {
        AudioManager.instance.StopSoundClip();
        AudioManager.instance.PlaySoundClip(sound: "hydraulic", true);
        StopAllCoroutines();
        StartCoroutine(StopHydraulicCr(1f));
    }

    public void PlayLongTowSound()
    {
        AudioManager.instance.StopSoundClip();
        AudioManager.instance.PlaySoundClip(sound: "hydraulic", true);
        StopAllCoroutines();
        StartCoroutine(StopHydraulicCr(10f));
    }

    IEnumerator StopHydraulicCr(float time)
    {
        yield return new WaitForSeconds(time);
        StopTowSound();
    }

    public void StopTowSound()
    {
        AudioManager.instance.StopSoundClip();
    }
}
