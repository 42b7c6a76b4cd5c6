/*
 * Sets its Rigidbody's sleep threshold to 0.1 when the object starts.
 */
using UnityEngine;

public class LoggingTruckLog : MonoBehaviour
{
    private Rigidbody rigid;

    void Start()
    {
        rigid = GetComponent<Rigidbody>();
        rigid.sleepThreshold = 0.1f;
    }

    void Update()
    {
    }
}
