/*
 * Holds a reference to a feed package object; Start and Update do nothing.
 */
using UnityEngine;

public class UnloadingArea : MonoBehaviour
{
    public GameObject feedPackage;

    void Start()
    {
        
    }

    void Update()
    {

    }
}
