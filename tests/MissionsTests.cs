// Career missions and free-ride tasks (issue 8: J14, J15) on the example's game scene.
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Missions are started either from the menu through StartLevel, or by loading "game" directly with
/// GameRegime and missionLevel set in LoadLevel. Trigger zones are driven by SendMessage with the
/// player's collider, with no physics involved.
/// </summary>
public class MissionsTests : GameTest
{
    /// <summary>
    /// These getters read GameManager.instance on each use, so they follow the newly loaded scene
    /// after a restart.
    /// </summary>
    static GameManager Gm { get { return GameManager.instance; } }
    static TaskController Tasks { get { return GameManager.instance.taskController; } }
    static FreeRideTaskController FreeRide { get { return GameManager.instance.freeRideTaskController; } }

    static void Enter(GameObject zone)
    {
        // This sends the trigger message straight to the zone's scripts, as if the player's
        // collider had entered.
        zone.SendMessage("OnTriggerEnter", Gm.playerTransform.GetComponent<Collider>());
    }

    int Ads()
    {
        // This counts interstitial calls so far; tests compare it before and after an event to
        // prove exactly one ad.
        return log.Count(l => l == "Ads: interstitial show");
    }

    static void LoadLevel(int level, int tutorialCompleted = 1)
    {
        PlayerData.GameRegime = GameRegime.Missions;
        PlayerData.missionLevel = level;
        Load("game");
        // tutorialCompleted is assigned only after Load has run the first frame; the default of 1
        // is the usual case.
        PlayerData.tutorialCompleted = tutorialCompleted;
    }

    static GameObject[] Objects(int level)
    {
        // These are the objects that level's task switches on, such as grass cells or checkpoints.
        return Tasks.tasks[level].setObjectsActiveForTask.objects;
    }

    static void Click(string path)
    {
        // The controller is looked up on each call, because these helpers run across scene loads.
        Object.FindObjectOfType<MenuController>().transform.Find(path).GetComponent<Button>().onClick.Invoke();
    }

    // in the menu: Missions, the level's button, then start
    static void StartLevel(int level)
    {
        Click("ChooseGameMode/Missions");
        // Button index is level − 1; the assert fails early if the level is still locked.
        Assert.True(Object.FindObjectOfType<MenuController>().lvl_buttons[level - 1].interactable);
        Click("Levels/Level" + level);
        Click("Upgrades/StartButton");
        EngineHost.Step();
    }

    static void Touch(Component target, GameObject other)
    {
        target.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
    }

    void AssertWon(int level)
    {
        Assert.True(Tasks.win_screen.gameObject.activeSelf);
        // The reward is 100 per level, so level 18 shows "1800", and the next level opens.
        Assert.Equal((100 * level).ToString(), Tasks.win_screen.rewardText.text);
        Assert.Equal(level + 1, PlayerData.highestLevel);
    }

    [Fact]
    public void Levels1And2PlayedFromTheMenuAreWon_TheOpenedLevelStaysOpenAfterARestart()
    {
        Load("menu");
        StartLevel(1);
        TutorialMessages tutorial = Object.FindObjectOfType<TutorialMessages>();
        while (tutorial.gameObject.activeSelf) tutorial.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(Tasks.currentTask.description, Tasks.textManagerCareerRegime.text.text);
        EngineHost.Run(0.1f);
        GameObject baler = GameObject.Find("TukMaker");
        Gm.playerTransform.position = baler.transform.position + Vector3.forward * 6f;
        Gm.fieldsController.plugUnplugInstrument.onClick.Invoke();
        // Touching every grass cell of level 1 with the baler wins the level.
        foreach (GameObject grass in Objects(1).Where(g => g.GetComponent<FieldCell>() != null))
            Touch(grass.GetComponent<FieldCell>(), baler);
        AssertWon(1);

        EngineHost.Quit();
        Restart();
        Load("menu");
        // The restart keeps the finished tutorial and highestLevel 2, so StartLevel(2) finds its
        // button unlocked.
        Assert.Equal(1, PlayerData.tutorialCompleted);
        StartLevel(2);
        // The in-game garage switches to the harvester before the harvest.
        Gm.garageButton.onClick.Invoke();
        EngineHost.Step();
        Gm.garageMenu.RightButton.onClick.Invoke();
        Gm.garageMenu.transform.Find("Buy").GetComponent<Button>().onClick.Invoke();
        // Level 2's crop needs 14 seconds of run time to ripen before the reel can harvest it.
        EngineHost.Run(14f); // the crop ripens
        GameObject reel = GameObject.Find("HarvesterInstrument");
        foreach (FieldCell cell in Object.FindObjectOfType<Field>().fieldCells) Touch(cell, reel);
        AssertWon(2);
    }

    [Fact]
    public void ChosenLevelSetsItsTaskTextZoneArrowAndCar()
    {
        LoadLevel(11);
        Task task = Tasks.currentTask;
        Assert.Equal(ItemType.Repaired, task.actionRequired);
        Assert.True(Tasks.textManagerCareerRegime.gameObject.activeSelf);
        Assert.Equal(task.description, Tasks.textManagerCareerRegime.text.text);
        // The task's zone moves onto the task position, and its sphere collider takes the task
        // radius.
        Assert.Equal(task.position.position, Tasks.transform.position);
        Assert.Equal(task.radius, Tasks.GetComponent<SphereCollider>().radius);
        EngineHost.Run(0.1f);
        Assert.True(Tasks.arrow.gameObject.activeSelf);
        Vector3 toZone = (Tasks.transform.position - Tasks.arrow.position).normalized;
        // A dot product above 0.4 means the arrow points within about 66° of the zone.
        Assert.True(Vector3.Dot(Tasks.arrow.forward, toZone) > 0.4f);
        // Level 11 starts the car at 20 durability.
        Assert.Equal(20f, PlayerData.Durability);

        Enter(Tasks.gameObject);
        // Entering the zone marks correct_zone and hides the arrow.
        Assert.True(Tasks.correct_zone);
        Assert.False(Tasks.arrow.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(3, ItemType.FeedBought, TraktorInstrumentType.PricepContainer)]
    [InlineData(4, ItemType.FeedToMixer, TraktorInstrumentType.Mixer)]
    [InlineData(5, ItemType.TukToMixer, TraktorInstrumentType.None)]
    [InlineData(6, ItemType.MixerToFeeder, TraktorInstrumentType.Mixer)]
    [InlineData(7, ItemType.MixerToField, TraktorInstrumentType.Mixer)]
    [InlineData(8, ItemType.TakeMilk, TraktorInstrumentType.Harvester)]
    [InlineData(9, ItemType.SoldMilk, TraktorInstrumentType.None)]
    [InlineData(12, ItemType.PigBought, TraktorInstrumentType.TentPricep)]
    [InlineData(13, ItemType.TukToPaddock, TraktorInstrumentType.JCB)]
    [InlineData(14, ItemType.WaterBought, TraktorInstrumentType.WaterPricep)]
    [InlineData(15, ItemType.SellPigs, TraktorInstrumentType.TentPricep)]
    public void EachLevelSetsItsKindAndPreparesTheField(int level, ItemType kind, TraktorInstrumentType implement)
    {
        LoadLevel(level);
        EngineHost.Run(0.1f);
        Assert.Equal(kind, Tasks.currentTask.actionRequired);
        Assert.Equal(Tasks.currentTask.description, Tasks.textManagerCareerRegime.text.text);
        Field field = Object.FindObjectOfType<Field>();
        Assert.Equal(implement, field.fieldRequiresInstrument);
        // Only MixerToField expects growing plants; every other level expects empty cells, and
        // levels with no implement skip the cell check.
        FieldState state = kind == ItemType.MixerToField ? FieldState.PlantGrow : FieldState.none;
        if (implement != TraktorInstrumentType.None)
            Assert.All(field.fieldCells.Cast<FieldCell>(), c => Assert.Equal(state, c.cellInfo.state));
    }

    [Fact]
    public void SellPigsLevelPutsFivePigsInThePen()
    {
        LoadLevel(15);
        Assert.Equal(5, Object.FindObjectOfType<Paddock>().PigsCount);
        Assert.Equal(5, Object.FindObjectsOfType<Pig>().Length);
    }

    [Fact]
    public void BuyingFeedAtTheShopEndsTheFeedLevel()
    {
        LoadLevel(3);
        Gm.SetShop(true);
        EngineHost.Step();
        Gm.shop.feedButton.onClick.Invoke();
        Assert.True(Tasks.win_screen.gameObject.activeSelf);
        // Level 3's reward is 100 × 3 = 300.
        Assert.Equal("300", Tasks.win_screen.rewardText.text);
    }

    [Fact]
    public void RefuelLevelShowsItsRouteAndEmptiesTheTank()
    {
        LoadLevel(GameScene.RefuelLevel);
        Assert.All(Objects(GameScene.RefuelLevel), go => Assert.True(go.activeSelf));
        Assert.Equal("Follow the arrow to the gas station\nand refuel", Tasks.textManagerCareerRegime.text.text);
        EngineHost.Run(0.1f);
        // The refuel level starts the tank at 20.
        Assert.Equal(20f, PlayerData.Fuel);
    }

    [Fact]
    public void CountReachingTheQuantityEndsTheMissionOnce()
    {
        // Level 18 needs two visits, so one visit leaves the win screen hidden.
        const int level = 18; // the mixer to its area, twice
        LoadLevel(level);
        PlayerData.highestLevel = level;
        int gold = PlayerData.Gold, ads = Ads();
        Gm.playerTransform.position = GameObject.Find("Mixer").transform.position + Vector3.forward * 5f;
        Gm.fieldsController.plugUnplugInstrument.onClick.Invoke();
        GameObject area = Object.FindObjectsOfType<CarInteraction>().Single(s => s.carStat == CarEvents.AreaForMixer).gameObject;
        // Exiting after each entry lets the next entry count again.
        void Visit() { Enter(area); area.SendMessage("OnTriggerExit", Gm.playerTransform.GetComponent<Collider>()); }
        Visit();
        Assert.False(Tasks.win_screen.gameObject.activeSelf);

        Visit();
        AssertWon(level);
        Assert.Equal(ads + 1, Ads());
        // The win gives one ad, 1800 gold, a sound, and hides the car and common GUIs.
        Assert.Equal(gold + 100 * level, PlayerData.Gold);
        Assert.True(AudioManager.instance.soundSource.isPlaying);
        Assert.All(Gm.carsGUI, g => Assert.False(g.activeSelf));
        Assert.False(Gm.commonGUI.activeSelf);

        // A third visit after the win adds no gold and opens no further level.
        Visit();
        Assert.Equal(gold + 100 * level, PlayerData.Gold);
        Assert.Equal(level + 1, PlayerData.highestLevel);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void FinishAndCountTogetherEndTheMissionOnce(bool finishFirst)
    {
        LoadLevel(GameScene.RefuelLevel);
        PlayerData.highestLevel = GameScene.RefuelLevel;
        int gold = PlayerData.Gold;
        GameObject finish = Objects(GameScene.RefuelLevel).Single(go => go.GetComponent<FinishMission>() != null);
        // A touch by the task's own collider, not the player's, must not finish the mission.
        finish.SendMessage("OnTriggerEnter", Tasks.GetComponent<Collider>());
        Assert.False(Tasks.win_screen.gameObject.activeSelf);

        // Either the finish is entered before the refuel count rises, or only the count rises;
        // both cases must end with one win, one reward and a hidden finish.
        if (finishFirst) Enter(finish);
        Tasks.Refueled++;
        Assert.False(finish.activeSelf);
        Assert.True(Tasks.win_screen.gameObject.activeSelf);
        Assert.Equal(gold + Tasks.currentTask.reward, PlayerData.Gold);
        Assert.Equal(GameScene.RefuelLevel + 1, PlayerData.highestLevel);
    }

    [Fact]
    public void CheckpointsPassTheArrowOnAndTheLastHidesIt()
    {
        LoadLevel(GameScene.RefuelLevel);
        Checkpoint first = Objects(GameScene.RefuelLevel)[0].GetComponent<Checkpoint>();
        Checkpoint last = first.transform.parent.Find("Checkpoint2").GetComponent<Checkpoint>();
        Assert.False(last.gameObject.activeSelf);

        Enter(first.gameObject);
        // Entering checkpoint 1 moves the task zone to Checkpoint2 and shows it; after a Step the
        // arrow points toward it.
        Assert.Equal(last.transform.position, Tasks.transform.position);
        Assert.True(last.gameObject.activeSelf);
        Assert.False(first.gameObject.activeSelf);
        EngineHost.Step();
        Vector3 toLast = (last.transform.position - Tasks.arrow.position).normalized;
        Assert.True(Vector3.Dot(Tasks.arrow.forward, toLast) > 0.4f);

        Enter(last.gameObject);
        // The last checkpoint hides the arrow.
        Assert.False(Tasks.arrow.gameObject.activeSelf);
    }

    [Fact]
    public void TutorialPagesThroughItsMessagesThenShowsTheMissionText()
    {
        // Passing 0 leaves the tutorial unfinished, so it shows instead of the mission text.
        LoadLevel(1, 0);
        TutorialMessages tutorial = Object.FindObjectOfType<TutorialMessages>();
        Button button = tutorial.GetComponent<Button>();
        Text text = tutorial.GetComponent<Text>();
        Assert.Equal(tutorial.messages[0], text.text);
        Assert.False(Tasks.textManagerCareerRegime.gameObject.activeSelf);

        button.onClick.Invoke();
        Assert.Equal(tutorial.messages[1], text.text);
        button.onClick.Invoke();
        // The third message is shown and the panel stays up; only the next press closes it and
        // sets tutorialCompleted to 1.
        Assert.Equal(tutorial.messages[2], text.text); // the last message is shown too
        Assert.True(tutorial.gameObject.activeSelf);
        button.onClick.Invoke();
        Assert.False(tutorial.gameObject.activeSelf);
        Assert.Equal(1, PlayerData.tutorialCompleted);
        Assert.True(Tasks.textManagerCareerRegime.gameObject.activeSelf);
        Assert.Equal(Tasks.currentTask.description, Tasks.textManagerCareerRegime.text.text);
    }

    static TaskGiver LoadFreeRide(out GameObject otherGiver, out Transform log)
    {
        PlayerData.GameRegime = GameRegime.Free;
        Load("game");
        Transform missions = GameObject.Find("Missions").transform;
        otherGiver = missions.Find("HarvesterTaskGiver").gameObject;
        log = missions.Find("LoggingTruck/Trailer/TruckLog0");
        // Givers and the truck log are found by their paths under "Missions".
        return missions.Find("TraktorTaskGiver").GetComponent<TaskGiver>();
    }

    [Fact]
    public void GiverForTheCurrentCarStartsItsTaskAndTheFinishStopsIt()
    {
        TaskGiver giver = LoadFreeRide(out GameObject other, out Transform log);
        // In the Traktor, only the Traktor giver's marker is active, and the harvester giver is
        // hidden.
        Assert.True(giver.activeMarker.activeSelf);
        Assert.False(other.activeSelf);
        Assert.False(log.gameObject.activeSelf);

        Enter(giver.gameObject);
        GameObject finish = giver.task.position.gameObject;
        Assert.Same(giver.task, FreeRide.CurrentTask);
        // Taking a task pauses time (timeScale 0) until the text's button is pressed.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(giver.task.description, Gm.textManager.text.text);
        Assert.False(giver.activeMarker.activeSelf);
        Assert.True(finish.activeSelf);
        Assert.Equal(finish.transform.position, FreeRide.transform.position);
        Assert.True(log.gameObject.activeSelf);
        EngineHost.Step();
        Assert.True(Tasks.arrow.gameObject.activeSelf);
        Gm.textManager.button.onClick.Invoke();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Gm.textManager.gameObject.activeSelf);

        Vector3 logPlace = log.localPosition, finishPlace = finish.transform.position;
        // The log and finish are moved so that the later asserts prove the task's end puts them
        // back.
        log.localPosition += Vector3.right;
        finish.transform.position += Vector3.right;
        int ads = Ads();
        Enter(finish);
        Assert.Equal(ads + 1, Ads());
        EngineHost.Step();
        // One Step after the finish the arrow is already off, and after 0.1 s the task is cleared.
        Assert.False(Tasks.arrow.gameObject.activeSelf); // the arrow's routine is stopped with the task
        EngineHost.Run(0.1f);
        Assert.Null(FreeRide.CurrentTask);
        Assert.False(finish.activeSelf);
        Assert.Equal(finishPlace, finish.transform.position);
        Assert.False(Tasks.arrow.gameObject.activeSelf);
        Assert.False(log.gameObject.activeSelf);
        Assert.Equal(logPlace, log.localPosition);
        Assert.False(other.activeSelf);
        Assert.False(giver.activeMarker.activeSelf);
        // Entering the giver right away starts nothing.
        Enter(giver.gameObject);
        Assert.Null(FreeRide.CurrentTask);

        // With timeScale 100, the marker is still off after 2.9 s of Run and back on after 3.1 s;
        // then the giver can start its task again.
        Time.timeScale = 100f;
        EngineHost.Run(2.9f);
        Assert.False(giver.activeMarker.activeSelf);
        EngineHost.Run(0.2f);
        Assert.True(giver.activeMarker.activeSelf);
        Enter(giver.gameObject);
        Assert.Same(giver.task, FreeRide.CurrentTask);
    }

    [Fact]
    public void LosingStopsTheFreeRideTask()
    {
        TaskGiver giver = LoadFreeRide(out GameObject other, out Transform log);
        Enter(giver.gameObject);
        Gm.GameOver();
        EngineHost.Run(0.1f);
        Assert.True(Tasks.lose_screen.activeSelf);
        Assert.Null(FreeRide.CurrentTask);
        Assert.False(giver.task.position.gameObject.activeSelf);
        Assert.False(Tasks.arrow.gameObject.activeSelf);
        // GameOver shows the lose screen, clears the task, its finish and the arrow, and sets
        // BlockMission on the giver.
        Assert.True(giver.BlockMission);
    }
}
