/*
 * Runs the scripted mission flow for non-free game modes. SetMission loads a Task from the tasks
 * array, then places and sizes the sphere trigger zone, shows the task text and toggles the task's
 * objects. Init, which returns at once in Free regime, calls SetMission for the saved level,
 * prepares the world for the task's required action and subscribes one progress check to
 * ItemIncremented. Progress enters through IncrementItem, whose counter setters raise
 * ItemIncremented. The check then compares the matching counter with quantityActionRequired and
 * invokes MissionCompleted. CompleteMission unlocks the next level and shows the win screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

/// <summary>
/// Guarantees a SphereCollider exists, because SetMission enables, resizes and disables it through
/// GetComponent and the trigger callbacks depend on it.
/// </summary>
[RequireComponent(typeof(SphereCollider))]
public class TaskController : MonoBehaviour {
    public WinScreen win_screen;
    public GameObject lose_screen;
    public TextManager textManager;
    public TextManager textManagerCareerRegime;
    public GameObject gameGUI;
    public Transform arrow;
   
    public GameObject[] logginTruckLogsContainers;


    /// <summary>
    /// True while the player is inside the trigger zone, or always when the current task has radius
    /// 0; written by SetMission, OnTriggerEnter and OnTriggerExit.
    /// </summary>
    public bool correct_zone;

    public Task[] tasks;
    /// <summary>
    /// Scratch copy of the arrow's euler angles; eulerAngles returns a copy, so the arrow
    /// coroutines edit this vector and assign it back whole.
    /// </summary>
    Vector3 tmpVect3 = new Vector3();
    public Task currentTask;

    /// <summary>
    /// Invoked by the handler Init subscribes once the task's counter reaches its target, and
    /// invoked again by CompleteMission.
    /// </summary>
    public Action MissionCompleted;
    /// <summary>
    /// Raised by every counter setter below with that counter's ItemType, on any assignment,
    /// including resets to zero.
    /// </summary>
    public Action<ItemType> ItemIncremented;

    
    
    int ID;
    int _harvested;
    
    /// <summary>
    /// Every counter property in this class follows this pattern: store the value, then raise
    /// ItemIncremented. For example, IncrementItem(ItemType.Harvest, 2) with the counter at 3
    /// stores 5 and raises the event with Harvest.
    /// </summary>
    public int Harvested
    {
        get { return _harvested; }
        set
        {
            _harvested = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Harvest);
        }
    }
    
    int _tuked;

    public int Tuked
    {
        get { return _tuked; }
        set
        {
            _tuked = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.MakeTuk);
        }
    }
    
    int _feedBought;
    
    public int FeedBought
    {
        get { return _feedBought; }
        set
        {
            _feedBought = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.FeedBought);
        }
    }
    
    int _mixerToFieldDelivery;

    public int MixerToFieldDelivery
    {
        get { return _mixerToFieldDelivery; }
        set
        {
            _mixerToFieldDelivery = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.MixerToField);
        }
    }
    
    int _feedToMixer;

    public int FeedToMixer
    {
        get { return _feedToMixer; }
        set
        {
            _feedToMixer = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.FeedToMixer);
        }
    } 
    
    int _tukToMixer;
    public int TukToMixer
    {
        get { return _tukToMixer; }
        set
        {
            _tukToMixer = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.TukToMixer);
        }
    } 
    
    int _mixerToFeeder;
    
    public int MixerToFeeder
    {
        get { return _mixerToFeeder; }
        set
        {
            _mixerToFeeder = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.MixerToFeeder);
        }
    } 

     int _takeMilk;

    public int TakeMilk
    {
        get { return _takeMilk; }
        set
        {
            _takeMilk = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.TakeMilk);
        }
    } 
    
    int _soldMilk;
    
    public int SoldMilk
    {
        get { return _soldMilk; }
        set
        {
            _soldMilk = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.SoldMilk);
        }
    }

    int _refueled;

    public int Refueled
    {
        get { return _refueled; }
        set
        {
            _refueled = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Refuel);
        }
    }

    int _repaired;

    public int Repaired
    {
        get { return _repaired; }
        set
        {
            _repaired = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Repaired);
        }
    }

    int _deliveredToHomeStore;

    public int DeliveredToHomeStore
    {
        get { return _deliveredToHomeStore; }
        set
        {
            _deliveredToHomeStore = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.DeliveredToHomeStore);
        }
    }

    int _pigBought;

    public int PigBought
    {
        get { return _pigBought; }
        set
        {
            _pigBought = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.PigBought);
        }
    }

    int _tukToPaddock;

    public int TukToPaddock
    {
        get { return _tukToPaddock; }
        set
        {
            _tukToPaddock = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.TukToPaddock);
        }
    }

    int _waterBought;

    public int WaterBought
    {
        get { return _waterBought; }
        set
        {
            _waterBought = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.WaterBought);
        }
    }

    int _sellPigs;

    public int SellPigs
    {
        get { return _sellPigs; }
        set
        {
            _sellPigs = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.SellPigs);
        }
    }
 
    public void Init()
    {
        // Free regime gets no scripted mission here: no task is loaded, no arrow coroutine runs
        // and no handler is subscribed.
        if (PlayerData.GameRegime == GameRegime.Free)
            return;
        SetMission(PlayerData.missionLevel);
        // The zone arrow runs only for tasks that have both a target transform and a non-zero zone
        // radius.
        if(currentTask.position != null && currentTask.radius != 0) {
            StartCoroutine(CrUpdateArrow());
        }

        if (currentTask.actionRequired == ItemType.Harvest) {
            // The handler ignores its argument c and re-reads the counter, so any item's event
            // re-checks progress. With a target of 10, MissionCompleted fires once the counter
            // reaches 10, and again on every later event while it stays at 10 or more.
            ItemIncremented += (c) => {
                 if (_harvested >= currentTask.quantityActionRequired) {
                    if (MissionCompleted != null) {
                        MissionCompleted();
                    }
                }
            };
        }
        else if(currentTask.actionRequired == ItemType.FeedBought) {
            Debug.Log(GameManager.instance.shop.GetPrice(Products.Feed));
            StartCoroutine(ChangeFieldStateTo(FieldState.none, TraktorInstrumentType.PricepContainer));
            // Makes sure the player can afford one feed purchase: gold below the feed price is
            // raised to exactly that price.
            if (PlayerData.Gold < GameManager.instance.shop.GetPrice(Products.Feed))
                PlayerData.Gold = GameManager.instance.shop.GetPrice(Products.Feed);
            ItemIncremented += (c) => {
                if(_feedBought >= currentTask.quantityActionRequired) {
                    if(MissionCompleted != null) {
                        MissionCompleted();
                    }
                }
            };
        }
        else if(currentTask.actionRequired == ItemType.MixerToField) {
            StartCoroutine(ChangeFieldStateTo(FieldState.PlantGrow, TraktorInstrumentType.Mixer));
            ItemIncremented += (c) => {
                if(_mixerToFieldDelivery >= currentTask.quantityActionRequired) {
                    if(MissionCompleted != null) {
                        MissionCompleted();
                    }
                }
            };
        }
       else if(currentTask.actionRequired == ItemType.MakeTuk) {
            StartCoroutine(ChangeFieldStateTo(FieldState.none, TraktorInstrumentType.TukMaker));
            ItemIncremented += (c) => {
                if(_tuked >= currentTask.quantityActionRequired) {
                    if(MissionCompleted != null) {
                        MissionCompleted();
                    }
                }
            };
        }
        else if(currentTask.actionRequired == ItemType.FeedToMixer) {
            StartCoroutine(ChangeFieldStateTo(FieldState.none, TraktorInstrumentType.Mixer));
            ItemIncremented += (c) => {
                if(_feedToMixer >= currentTask.quantityActionRequired) {
                    if(MissionCompleted != null) {
                        MissionCompleted();
                    }
                }
            };
        }
        else if(currentTask.actionRequired == ItemType.TukToMixer) {
            // TukToMixer and SoldMilk tasks change nothing in the world; they only subscribe the
            // progress check.
            ItemIncremented += (c) => {
                if(_tukToMixer >= currentTask.quantityActionRequired) {
                    if(MissionCompleted != null) {
                        MissionCompleted();
                    }
                }
            };
        }
        else if(currentTask.actionRequired == ItemType.MixerToFeeder) {
            StartCoroutine(ChangeFieldStateTo(FieldState.none, TraktorInstrumentType.Mixer));
            ItemIncremented += (c) => {
                if(_mixerToFeeder >= currentTask.quantityActionRequired) {
                    if(MissionCompleted != null) {
                        MissionCompleted();
                    }
                }
            };
        }
        else if(currentTask.actionRequired == ItemType.TakeMilk) {
            StartCoroutine(ChangeFieldStateTo(FieldState.none, TraktorInstrumentType.Harvester));
            ItemIncremented += (c) => {
                if(_takeMilk >= currentTask.quantityActionRequired) {
                    if(MissionCompleted != null) {
                        MissionCompleted();
                    }
                }
            };
        }
        else if(currentTask.actionRequired == ItemType.SoldMilk) {
            ItemIncremented += (c) => {
                if(_soldMilk >= currentTask.quantityActionRequired) {
                    if(MissionCompleted != null) {
                        MissionCompleted();
                    }
                }
            };
        }
        else if(currentTask.actionRequired == ItemType.Refuel) {
            // Lowers fuel a few frames later so the player has something to refuel.
            StartCoroutine(MakeTankEmpty());
            ItemIncremented += (c) => {
                if(_refueled >= currentTask.quantityActionRequired) {
                    if(MissionCompleted != null) {
                        MissionCompleted();
                    }
                }
            };
        }
        else if(currentTask.actionRequired == ItemType.Repaired) {
            // Drops durability a few frames later so the player has something to repair.
            StartCoroutine(MakeCarBroken());
            ItemIncremented += (c) => {
                if(_repaired >= currentTask.quantityActionRequired) {
                    if(MissionCompleted != null) {
                        MissionCompleted();
                    }
                }
            };
        }
        else if(currentTask.actionRequired == ItemType.PigBought) {
            StartCoroutine(ChangeFieldStateTo(FieldState.none, TraktorInstrumentType.TentPricep));
            Debug.Log("!!!!!!!");
            ItemIncremented += (c) => {
                Debug.Log("!!!!!!!");
                if(_pigBought >= currentTask.quantityActionRequired) {
                    Debug.Log("!!!!!!!");
                    if(MissionCompleted != null) {
                        MissionCompleted();
                    }
                }
            };
        }
        else if(currentTask.actionRequired == ItemType.TukToPaddock) {
            StartCoroutine(ChangeFieldStateTo(FieldState.none, TraktorInstrumentType.JCB));
            Debug.Log("!!!!!!!");
            ItemIncremented += (c) => {
                Debug.Log("!!!!!!!");
                if(_tukToPaddock >= currentTask.quantityActionRequired) {
                    Debug.Log("!!!!!!!");
                    if(MissionCompleted != null) {
                        MissionCompleted();
                    }
                }
            };
        }
        else if(currentTask.actionRequired == ItemType.WaterBought) {
            StartCoroutine(ChangeFieldStateTo(FieldState.none, TraktorInstrumentType.WaterPricep));
            Debug.Log("!!!!!!!");
            ItemIncremented += (c) => {
                Debug.Log("!!!!!!!");
                if(_waterBought >= currentTask.quantityActionRequired) {
                    Debug.Log("!!!!!!!");
                    if(MissionCompleted != null) {
                        MissionCompleted();
                    }
                }
            };
        }
        else if(currentTask.actionRequired == ItemType.SellPigs) {
            Debug.Log("!!!!!!!");
            // Assumes a Paddock exists in the scene, because its pig prefab and spawn points are
            // used straight away.
            Paddock paddock = FindObjectOfType<Paddock>();
            StartCoroutine(ChangeFieldStateTo(FieldState.none, TraktorInstrumentType.TentPricep));
            for (int i = 0; i < 5; i++) {
                // The integer Random.Range excludes its upper bound, so the child index always
                // falls in 0 to childCount - 1.
                GameObject pig = Instantiate<GameObject>(paddock.pig, paddock.spawnPoints.GetChild(UnityEngine.Random.Range(0, paddock.spawnPoints.childCount)).position, Quaternion.identity);
                PlayerData.instance.pigs.Add(pig);
            }
            // Sets the paddock count to match the five pigs just spawned and added to PlayerData's
            // list.
            paddock.PigsCount = 5;
            ItemIncremented += (c) => {
                Debug.Log("!!!!!!!");
                if(_sellPigs >= currentTask.quantityActionRequired) {
                    Debug.Log("!!!!!!!");
                    if(MissionCompleted != null) {
                        MissionCompleted();
                    }
                }
            };
        }
    }

    /// <summary>
    /// Waits four frames, then sets durability to 20.
    /// </summary>
    IEnumerator MakeCarBroken() {
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        PlayerData.Durability = 20f;
    }

    /// <summary>
    /// Waits one frame, then sets every field cell to the given state with Wheat and sets which
    /// tractor instrument the fields require.
    /// </summary>
    IEnumerator ChangeFieldStateTo(FieldState state, TraktorInstrumentType type) {
        Debug.Log("1");
        yield return null;
        Debug.Log("2");
        GameManager.instance.fieldsController.SetAllCellsTo(state, Agriculture.Wheat);
        GameManager.instance.fieldsController.SetFieldRequirement(type);
    }

    /// <summary>
    /// Waits four frames, then sets fuel to 20.
    /// </summary>
    IEnumerator MakeTankEmpty() {
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        PlayerData.Fuel = 20f;
    }
        
    /// <summary>
    /// Waits one frame, then sets the capacity of every CargoContainer in the scene to 2500.
    /// </summary>
    IEnumerator MakeTrailerFullOfCargo() {
        yield return null;
        var containers = FindObjectsOfType<CargoContainer>();
        for(int i = 0; i < containers.Length; i++) {
            containers[i].ContainerCapacity = 2500;
        }
    }

    /// <summary>
    /// Moving this transform moves the trigger zone and the point the zone arrow aims at.
    /// </summary>
    public void SetNewTarget(Transform target) {
        transform.position = target.position;
    }

    /// <summary>
    /// Runs each frame while the current task's radius is non-zero. The radius is re-read every
    /// frame, so switching to a zero-radius task ends the loop.
    /// </summary>
    IEnumerator CrUpdateArrow() {
        while (currentTask.radius != 0) {
            arrow.LookAt(this.transform);
            tmpVect3 = arrow.eulerAngles;
            // After LookAt, only the yaw comes from the direction to the target; the pitch is
            // forced to 60 degrees every frame.
            tmpVect3.x = 60;
            arrow.eulerAngles = tmpVect3;
            yield return null;
        }
    }

    /// <summary>
    /// Activation runs before deactivation, so an object listed in both sets ends up inactive.
    /// </summary>
    void SetObjects(Task task)
    {
        if (task.setObjectsActiveForTask != null)
        {
            foreach (GameObject go in task.setObjectsActiveForTask.objects)
            {
                go.SetActive(true);
            }
        }
        if (task.setObjectsInactiveForTask != null)
        {
            foreach (GameObject go in task.setObjectsInactiveForTask.objects)
            {
                go.SetActive(false);
            }
        }
    }

    public void UseArrow() {
        // Started by name, because StopCoroutine with a string only stops coroutines that were
        // started with that same string.
        StartCoroutine("SetUpArrow");
    }

    public void StopUseArrow() {
        StopCoroutine("SetUpArrow");
    }

    /// <summary>
    /// Aims the arrow at the free-ride task controller while that controller has a current task
    /// with a non-zero radius, then hides the arrow once the loop ends.
    /// </summary>
    IEnumerator SetUpArrow() {
        while (GameManager.instance.freeRideTaskController.CurrentTask != null && GameManager.instance.freeRideTaskController.CurrentTask.radius != 0) {
            arrow.gameObject.SetActive(true);
            arrow.LookAt(GameManager.instance.freeRideTaskController.transform);
            tmpVect3 = arrow.eulerAngles;
            tmpVect3.x = 60;
            arrow.eulerAngles = tmpVect3;

            yield return null;
        }
        arrow.gameObject.SetActive(false);
    }

    public void SetMission(int id)
    {
        // The id is used directly as an array index and must lie in 0 to tasks.Length - 1.
        currentTask = tasks[id];
        ID = id;
        // A radius of 0 means the task needs no zone: the collider is disabled and correct_zone is
        // set to true so location never blocks it.
        if (currentTask.radius == 0)
        {
            GetComponent<SphereCollider>().enabled = false;
            correct_zone = true;
            if (arrow != null) {
                arrow.gameObject.SetActive(false);
            }
        }
        else
        {
            // For zoned tasks, correct_zone stays false until OnTriggerEnter sees the player
            // inside the resized sphere.
            GetComponent<SphereCollider>().enabled = true;
            arrow.gameObject.SetActive(true);
            if (currentTask.position != null)
            {
                transform.position = currentTask.position.position;
            }
            GetComponent<SphereCollider>().radius = currentTask.radius;
            correct_zone = false;
        }
        // On career mission 1 before the tutorial is done, the text is deferred until the
        // tutorial-completed event fires. The handler reads currentTask at that moment.
        if(PlayerData.missionLevel == 1 && PlayerData.tutorialCompleted == 0 && PlayerData.GameRegime == GameRegime.Career) {
            PlayerData.TutorialComplitedEvent += delegate {
                // Turns literal backslash-n pairs stored in the description into real line breaks.
                textManagerCareerRegime.ShowText(currentTask.description.Replace("\\n", "\n"));
            };
        }
        else if (PlayerData.GameRegime == GameRegime.Free) {
            textManager.ShowText(currentTask.description.Replace("\\n", "\n"));
        }
        else {
            textManagerCareerRegime.ShowText(currentTask.description.Replace("\\n", "\n"));
        }

        SetObjects(currentTask);
    }

    public void AddGold(int reward)
    {
        PlayerData.Gold += reward;
    }

    /// <summary>
    /// Only colliders tagged Player count; entering hides the arrow and marks the zone as reached,
    /// and leaving reverses both.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            correct_zone = true;
            arrow.gameObject.SetActive(false);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Player")
        {
            correct_zone = false;
            arrow.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Draws the zone in the editor as a half-transparent red sphere, using the current task's
    /// radius.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 0, 0, 0.5f);
        Gizmos.DrawSphere(transform.position, currentTask.radius);
    }

    /// <summary>
    /// Shows an ad, fires MissionCompleted, unlocks and saves progress, plays the win sound, hides
    /// the GUI and opens the win screen with the task reward.
    /// </summary>
    public void CompleteMission()
    {
        myAdController._AdController.ShowAD();
        MissionCompleted();
        // Progress advances only when playing the newest unlocked level, and only below level 30.
        // For example, level 5 with highestLevel 5 raises highestLevel to 6 and saves; replaying
        // level 3 changes nothing.
        if(PlayerData.missionLevel == PlayerData.highestLevel && PlayerData.missionLevel < 30)
        {
            PlayerData.highestLevel += 1;
            PlayerData.instance.SaveData();
        }
        AudioManager.instance.PlaySound("win");
        GameManager.instance.TurnOffCarsGUI();
        GameManager.instance.commonGUI.SetActive(false);
        win_screen.Show(currentTask.reward);
    }

    /// <summary>
    /// Resets only the Harvested, MixerToFieldDelivery, FeedBought and Tuked counters; each
    /// assignment still raises ItemIncremented.
    /// </summary>
    public void ResetTaskCounters() {
        Harvested = 0;
        MixerToFieldDelivery = 0;
        FeedBought = 0;
        Tuked = 0;
    }

    /// <summary>
    /// Adds quantity (default 1) to the counter matching the item, which raises ItemIncremented
    /// through its setter. An ItemType with no branch here is ignored.
    /// </summary>
    public void IncrementItem(ItemType item, int quantity = 1) {
        if (item == ItemType.Harvest) {
            Harvested += quantity;
        }
        else if(item == ItemType.MixerToField) {
            MixerToFieldDelivery += quantity;
        }
        else if(item == ItemType.FeedBought) {
            FeedBought += quantity;
        }
        else if(item == ItemType.MakeTuk) {
            Tuked += quantity;
        }
        else if(item == ItemType.FeedToMixer) {
            FeedToMixer += quantity;
        }
        else if(item == ItemType.TukToMixer) {
            TukToMixer += quantity;
        }
        else if(item == ItemType.MixerToFeeder) {
            MixerToFeeder += quantity;
        }
        else if(item == ItemType.TakeMilk) {
            TakeMilk += quantity;
        }
        else if(item == ItemType.SoldMilk) {
            SoldMilk += quantity;
        }
        else if(item == ItemType.Refuel) {
            Refueled += quantity;
        }
        else if(item == ItemType.Repaired) {
            Repaired += quantity;
        }
        else if(item == ItemType.DeliveredToHomeStore) {
            DeliveredToHomeStore += quantity;
        }
        else if(item == ItemType.PigBought) {
            PigBought += quantity;
        }
        else if(item == ItemType.TukToPaddock) {
            TukToPaddock += quantity;
        }
        else if(item == ItemType.WaterBought) {
            WaterBought += quantity;
        }
        else if(item == ItemType.SellPigs) {
            SellPigs += quantity;
        }
    }
}
