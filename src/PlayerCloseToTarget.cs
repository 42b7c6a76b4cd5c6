/*
 * Hides this object's MeshRenderer while a Player-tagged collider is inside its trigger and shows
 * it again when the player leaves.
 */
using UnityEngine;

public class PlayerCloseToTarget : MonoBehaviour
{
    private MeshRenderer mesh;

    // Start is called before the first frame update
    void Start()
    {
        mesh = GetComponent<MeshRenderer>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            mesh.enabled = false;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if(other.tag == "Player")
        {
            mesh.enabled = true;
        }
    }
}
