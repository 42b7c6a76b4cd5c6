/*
 * On a collision with a collider named Terrain, ends the game, shows the lost-log message and
 * hides every Rope's line renderer.
 */
using UnityEngine;

public class Log : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.name == "Terrain")
        {
            GameManager.instance.GameOver();
            GameManager.instance.lostLogMessage.SetActive(true);
            var allRopes = GameObject.FindObjectsOfType<Rope>();
            foreach (var rope in allRopes)
            {
                rope.lr.enabled = false;
            }
        }
    }
}
