/*
 * Places a free-ride mission trigger in the world. Start picks the task, randomly when
 * chooseRandomly is set, and disables the giver unless the game is in Free regime and the current
 * car matches the task's car type. Otherwise it records where the task's objects start. When the
 * player enters and BlockMission is false, TaskCanBeStarted is raised and the marker is hidden.
 * ResetTask puts the objects back and starts a 300-second timer that unblocks the giver, may pick
 * a new random task and shows the marker again.
 */
using UnityEngine;

public class TaskGiver : MonoBehaviour {

    public Task task;
    public GameObject activeMarker;

    [Tooltip("Миссии будут рандомно выбираться из массива этого компонента")]
    public bool chooseRandomly;
    public Task[] randomMissionContainer;
    
    Vector3[] initialObjectPositions;
    Quaternion[] initialObjectQuaternions;

    public event System.Action<TaskGiver> TaskCanBeStarted;

    public bool BlockMission { get; set; }

    void Start ()
    {
        GetRandomMissionIfNeeded();

        BlockMission = false;
        if (PlayerData.GameRegime != GameRegime.Free || PlayerData.instance.GetCurrentCar().type != task.carType ) {
            gameObject.SetActive(false);
        }
        else
        {
            // Snapshots the starting pose of each task object so ResetTask can restore it.
            initialObjectPositions = new Vector3[task.setObjectsActiveForTask.objects.Length];
            initialObjectQuaternions = new Quaternion[task.setObjectsActiveForTask.objects.Length];

            if (!(initialObjectPositions == null | initialObjectPositions.Length == 0))
            {
                for (int i = 0; i < initialObjectPositions.Length; i++)
                {
                    initialObjectPositions[i] = task.setObjectsActiveForTask.objects[i].transform.position;
                    initialObjectQuaternions[i] = task.setObjectsActiveForTask.objects[i].transform.rotation;
                }
            }
        }

        // Runs in both branches, including right after the object has been deactivated.
        activeMarker.SetActive(true);
	}
    
    void GetRandomMissionIfNeeded(){
        if (chooseRandomly){
            int rnd = Random.Range (0, randomMissionContainer.Length);
            task = randomMissionContainer [rnd];
            // Captures poses for the newly chosen task, so a later ResetTask restores that task's
            // objects.
            initialObjectPositions = System.Array.ConvertAll(task.setObjectsActiveForTask.objects, o => o.transform.position);
            initialObjectQuaternions = System.Array.ConvertAll(task.setObjectsActiveForTask.objects, o => o.transform.rotation);
        }
    }
    
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            if (BlockMission)
                return;
            if (TaskCanBeStarted != null)
                TaskCanBeStarted(this);
            activeMarker.SetActive(false);
        }
    }

    public void ResetTask()
    {
        // The cooldown runs on its own while the object poses are restored immediately below.
        StartCoroutine(SetBlockOff());
        if (initialObjectPositions == null || initialObjectPositions.Length == 0)
            return;
        for (int i = 0; i < task.setObjectsActiveForTask.objects.Length; i++)
        {
            task.setObjectsActiveForTask.objects[i].transform.position = initialObjectPositions[i];
            task.setObjectsActiveForTask.objects[i].transform.rotation = initialObjectQuaternions[i];
        }
        
    }

    System.Collections.IEnumerator SetBlockOff()
    {
        // 300 seconds of cooldown before the giver can be triggered again.
        yield return new WaitForSeconds(300);
        BlockMission = false;
        GetRandomMissionIfNeeded();
        activeMarker.SetActive(true);
    }
}
