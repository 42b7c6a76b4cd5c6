/*
 * Exposes an inspector slot for the player car; enabling runs nothing.
 */
using UnityEngine;

public class DriveMode : MonoBehaviour
{
    public GameObject playerCarGO;
    private void OnEnable()
    {
        
    }
}
