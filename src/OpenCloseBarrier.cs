/*
 * Starts an opening coroutine when a Player-tagged collider enters the trigger and a closing one
 * when it leaves; each coroutine waits one frame and then ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpenCloseBarrier : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            StopCoroutine("CloseBarrier");
            StartCoroutine("OpenBarrier");
        }
    }

    IEnumerator OpenBarrier()
    {
        yield return null;
    }

    void OnTriggerExit(Collider other)
    {
        if(other.tag == "Player")
        {
            StopCoroutine("OpenBarrier");
            StartCoroutine("CloseBarrier");
        }
    }

    IEnumerator CloseBarrier()
    {
        yield return null;
    }
}
