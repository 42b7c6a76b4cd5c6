/*
 * Stores the last started instance in a static field; Update is empty.
 */
using UnityEngine;

public class TukMaker : MonoBehaviour
{
    public Transform ass;

    public static TukMaker instance;

    void Start ()
    {
        instance = this;
    }

    void Update ()
    {
	
	}
}
