/*
 * Destroys its own GameObject whenever this component gets disabled.
 */
using UnityEngine;

public class LogDestroy : MonoBehaviour
{
    void OnDisable()
    {
        Destroy(gameObject);
    }
}
