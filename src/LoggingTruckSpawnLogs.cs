/*
 * In Free regime only, records the starting local position and rotation of the trailer and of each
 * log. It then subscribes to the free-ride task events: a started task shows the logs and a
 * completed task hides them. Both handlers first restore the trailer and every log to the recorded
 * transforms, so each task begins with the load as placed at scene start.
 */
using UnityEngine;

public class LoggingTruckSpawnLogs : MonoBehaviour
{
    public Transform trailer;
    public Transform[] loggingTruckLogs;

    private Vector3 initialTrailerPosition;
    private Quaternion initialTrailerRotation;
    private Vector3[] initialLogsPos;
    private Quaternion[] initialLogsRot;

    void Start()
    {
        // In other regimes nothing is cached or subscribed, and the logs stay as placed.
        if (PlayerData.GameRegime != GameRegime.Free)
            return;

        CacheInitialValues();
        GameManager.instance.freeRideTaskController.TaskStarted += FreeRideTaskController_TurnOnLogs;
        GameManager.instance.freeRideTaskController.TaskCompleted += FreeRideTaskController_TurnOffLogs;
    }

    void CacheInitialValues()
    {
        initialTrailerPosition = trailer.localPosition;
        initialTrailerRotation = trailer.localRotation;
        initialLogsPos = new Vector3[loggingTruckLogs.Length];
        initialLogsRot = new Quaternion[loggingTruckLogs.Length];
        for (int i = 0; i < loggingTruckLogs.Length; i++)
        {
            initialLogsPos[i] = loggingTruckLogs[i].localPosition;
            initialLogsRot[i] = loggingTruckLogs[i].localRotation;
        }
    }

    void FreeRideTaskController_TurnOffLogs()
    {
        SetInitialTransforms();
        foreach (var log in loggingTruckLogs)
        {
            log.gameObject.SetActive(false);
        }
    }

    void FreeRideTaskController_TurnOnLogs()
    {
        SetInitialTransforms();
        foreach (var log in loggingTruckLogs)
        {
            log.gameObject.SetActive(true);
        }
    }

    void SetInitialTransforms()
    {
        trailer.localPosition = initialTrailerPosition;
        trailer.localRotation = initialTrailerRotation;
        // The cached arrays are indexed in step with loggingTruckLogs, so that array must keep its
        // length and order after Start.
        for (int i = 0; i < loggingTruckLogs.Length; i++)
        {
            loggingTruckLogs[i].localPosition = initialLogsPos[i];
            loggingTruckLogs[i].localRotation = initialLogsRot[i];
        }
    }
}
