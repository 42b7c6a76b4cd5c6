/*
 * When an object tagged Player enters the trigger, this completes the career mission or the
 * free-ride task, depending on the game mode.
 */
using UnityEngine;

public class FinishMission : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (PlayerData.GameRegime == GameRegime.Career){
            GameManager.instance.taskController.CompleteMission();
            }
            else if (PlayerData.GameRegime == GameRegime.Free){
                GameManager.instance.freeRideTaskController.CompleteTask();
            }

        }
    }
}
