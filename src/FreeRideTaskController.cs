using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

// отвечает за окошко задания в воздухе в свободном режиме 
[RequireComponent(typeof(SphereCollider))]
public class FreeRideTaskController : MonoBehaviour
{
    // Этот скрипт следит за текущим тригер-зоной таска
    //после входа в которую персонаж должен выполнить действия
    private TaskGiver[] taskGivers;
    

    public event System.Action TaskCompleted; // таск выполнен
    public event System.Action TaskStarted; // когда начался
    

    public TaskGiver CurrentTaskGiver { get; private set; } //вернул наше задание
    public Task CurrentTask { get; private set; }

    private Transform arrow;

    private TaskController taskController;

    //Инициализатор для свободного режима: один раз запускает систему тасков
    public void Init()
    {
        if (PlayerData.GameRegime != GameRegime.Free){
            return;
        }

        //активация таск гайвверов
        taskGivers = FindObjectsOfType<TaskGiver>();
        taskController = FindObjectOfType<TaskController>();
        arrow = taskController.arrow;
        arrow.gameObject.SetActive(false);

        if (taskController == null)
            Debug.LogError( "There is no \"TaskController\" in FreeRideTaskController Component"); 

        if (taskGivers == null || taskGivers.Length == 0)
            Debug.LogError("In free ride there is no one who gives tasks, add some \"TaskGiver\" components");

        //когда бесконечный тригер для данного таска, то он вызывает метод StartTask для задания
        foreach (var taskGiver in taskGivers)
        {
            taskGiver.TaskCanBeStarted +=  StartTask;
        }

        //по выполнении задания или проигрыше вызывается StopMission
        TaskCompleted += StopMission;
        GameManager.instance.YouLose += StopMission; 
    }

    //закончить миссию 
    public void StopMission()
    {
        if (Time.timeScale < 0.1){
            	Time.timeScale = 1f;
        }
        
        //запускаем с задержкой в кадр завершение таски, чтобы все закончилось
        StartCoroutine (TurnOffTask());
        
        taskController.StopUseArrow();
        arrow.gameObject.SetActive(false);
    }

    public void CompleteTask(){
        myAdController._AdController.ShowAD();
        TaskCompleted();

    }

    //выключить задание 
    IEnumerator TurnOffTask()
    {
        yield return null;
        if (CurrentTaskGiver != null && CurrentTaskGiver.task != null)
        {
            SetInactiveAfterSubtask(CurrentTask); //сет неактивным subtask
            CurrentTaskGiver.ResetTask(); //удаление таска
            
            var neededCarType = PlayerData.instance.GetCurrentCar().type;
            foreach (var taskGiver in taskGivers)
            {
                if (taskGiver.task.carType == neededCarType){
                    taskGiver.gameObject.SetActive(true);
                }

                if (!taskGiver.BlockMission)
                {
                    taskGiver.activeMarker.SetActive(true);
                }
                
            }
        }
        CurrentTaskGiver = null;
        CurrentTask = null;
        
        
        transform.position = Vector3.zero;
    }

    private void StartTask(TaskGiver taskGiver) //типа кого в миссию закинуть
    {                                                   
        if (CurrentTask != null) // старая задача - если она не пусто(есть), то не трогаем
        {
            return;
        }


        taskController.ResetTaskCounters();
        if (TaskStarted != null)
            TaskStarted();
        
        CurrentTask = taskGiver.task; //то задание об котором мы получил сигнал (метод принимает таски и запускает задания) 
        SetObjects(CurrentTask);
        
        CurrentTaskGiver = taskGiver;

        CurrentTaskGiver.BlockMission = true;
        
        if (CurrentTask.radius != 0)
        {
            taskController.UseArrow();
        }

        foreach (var t in taskGivers)
        {
            t.activeMarker.SetActive(false);
            if (t != taskGiver)
            {
                t.gameObject.SetActive(false);
            }
        }
        
        // если круга нет, то стрелочку выключаем 
        if (CurrentTask.radius == 0)
        {
            GetComponent<SphereCollider>().enabled = false;
            if (arrow != null)
                arrow.gameObject.SetActive(false);
        }
        else
        {
            // если радиус задания есть переносим все на него
            GetComponent<SphereCollider>().enabled = true;
            arrow.gameObject.SetActive(true);
            // если позиция задания задана
            if (CurrentTask.position != null)
            {
                transform.position = CurrentTask.position.position ;
            }

            GetComponent<SphereCollider>().radius = CurrentTask.radius; //центр и радиус для тригера
            Debug.Log(CurrentTask.radius);
            
            
        }
     
        GameManager.instance.Pause();                                   // сделает игру на паузе

        GameManager.instance.textManager.ShowText(CurrentTask.description.Replace("\\n", "\n")); // описание задачи 
        // задать цель (миссия)
        SetTaskTarget();
    }

    void SetTaskTarget()
    {
        
        taskController.ItemIncremented = null;
    }

    //сюрприз с динамической стрелочкой
    Vector3 eulerAngVector = new Vector3();
    IEnumerator CrUpdateArrow()
    {
        
        while (CurrentTask.radius != 0)
        {
           
            arrow.LookAt(transform);
            eulerAngVector = arrow.eulerAngles;
            eulerAngVector.x = 60;
            arrow.eulerAngles = eulerAngVector;
            yield return null;
        }
    }

	void OnTriggerEnter(Collider col)
	{
		if (col.tag != "Player")
			return;

		arrow.gameObject.SetActive(false);
	}

	void OnTriggerExit(Collider col)
	{
		if (col.tag != "Player")
			return;

		if (GameManager.instance.freeRideTaskController.CurrentTask == null)
		{
			arrow.gameObject.SetActive(false);
		}

		if(GameManager.instance.freeRideTaskController.CurrentTask != null)
		{
			arrow.gameObject.SetActive(true);
		}

		Debug.Log("Exit side task trigger");
	}
    
    #region DrawGizmos and Inactive
    // нарисовать гизмо в дев конфиге
    private void OnDrawGizmos()
    {
        if (CurrentTask == null)
        {
            return;
        }

        Gizmos.color = new Color(0f, 1f, 0f, 0.5f);
        Gizmos.DrawSphere(transform.position, CurrentTask.radius);
    }

    #endregion

    #region Методы, которые доделают задачи

    void SetInactiveAfterSubtask(Task task)
    {
        if (task == null)
            return;
        
        if (task.setObjectsInactiveAfterTask != null)
        {
            foreach (var go in task.setObjectsInactiveAfterTask.objects)
            {
                go.SetActive(false);
            }
        }

        if (task.setObjectsActiveAfterTask != null)
        {
            foreach (var go in task.setObjectsActiveAfterTask.objects)
            {
                go.SetActive(true);
            }
        }
    }

    //есть дополнительные задачи, это что делается помимо основных задач... Мы выключаем или включаем у этих задач какие то объекты 
    void SetObjects(Task task) //установка субзадач так вернее сказать
    {
        if (task.setObjectsActiveForTask != null)
        {
            
            foreach (var go in task.setObjectsActiveForTask.objects)
            {
                go.SetActive(true);
            }
        }

        if (task.setObjectsInactiveForTask != null)
        {
            foreach (var go in task.setObjectsInactiveForTask.objects)
            {
                go.SetActive(false);
            }
        }
    }

    public  void SetNewTarget(Transform target)
    {
        transform.position = target.position;
    }
    #endregion
}
