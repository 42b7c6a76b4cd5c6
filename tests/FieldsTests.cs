// Crop fields, implements and harvest cargo in the game scene (issue 6: J6, J7, J8).
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test grows, cuts and bales the 100-cell field, plugs implements or moves grain, and several
/// check what a quit and restart keep.
/// </summary>
public class FieldsTests : GameTest
{
    static FieldsController Fields => GameManager.instance.fieldsController;
    static Field TheField => Object.FindObjectOfType<Field>();
    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Cast flattens fieldCells into one array in its enumeration order, so Cells[0] is the same
    /// cell on each call.
    /// </summary>
    static FieldCell[] Cells => TheField.fieldCells.Cast<FieldCell>().ToArray();
    /// <summary>
    /// Pickups are the cells of every field in the scene that are cut and waiting for the baler.
    /// </summary>
    static FieldCell[] Pickups => Object.FindObjectsOfType<FieldCell>().Where(c => c.cellInfo.state == FieldState.ReadyToTukMake).ToArray();

    static void Touch(Component target, GameObject other, string message = "OnTriggerEnter")
    {
        // The other object's collider goes to the named trigger callback, enter by default.
        target.SendMessage(message, other.GetComponent<Collider>());
    }

    // drives the tractor to the implement and presses the plug button
    static void PlugAt(string implement)
    {
        // Unlike the farm tests' Plug, nothing is released first: callers press the button
        // themselves before plugging another implement.
        GameManager.instance.playerTransform.position = Find(implement).transform.position + Vector3.forward * 6f;
        Fields.plugUnplugInstrument.onClick.Invoke();
    }

    static void Cut(System.Collections.Generic.IEnumerable<FieldCell> cells, string cutter)
    {
        // Each cell gets an enter from the implement's collider, as if the implement had driven
        // over it.
        foreach (FieldCell cell in cells) Touch(cell, Find(cutter));
    }

    [Fact]
    public void CellsGrowRipenAndTheScytheCutsThemIntoPickupsTheBalerMakesBales()
    {
        Load("game");
        Assert.Equal(100, Cells.Length);
        float height = Cells[0].wheatGrass.transform.localScale.y;
        EngineHost.Run(2.1f);                                   // a growth step each 2 s
        Assert.All(Cells, c => Assert.Equal(FieldState.PlantGrow, c.cellInfo.state));
        // One step makes every blade 0.2 taller, compared to three decimals.
        Assert.Equal(height + 0.2f, Cells[0].wheatGrass.transform.localScale.y, 3);
        // Five more steps in 10 s ripen every cell.
        EngineHost.Run(10f);
        Assert.All(Cells, c => Assert.Equal(FieldState.ReadyToCutting, c.cellInfo.state));

        PlugAt("Scythe");
        // A cut sets the blade height to 0 and the cell starts growing again.
        Cut(Cells, "Scythe");
        Assert.All(Cells, c => Assert.Equal(0f, c.wheatGrass.transform.localScale.y));
        Assert.All(Cells, c => Assert.Equal(FieldState.PlantGrow, c.cellInfo.state));
        Assert.Equal(11, Pickups.Length);                       // one each tenth cut, and one more for the whole field
        // Cutting the whole field counts one harvest task.
        Assert.Equal(1, GameManager.instance.taskController.Harvested);
        Cut(Cells, "Scythe");                                 // cut cells are not ripe: nothing more
        Assert.Equal(11, Pickups.Length);

        // The scythe is released before the baler is plugged.
        Fields.plugUnplugInstrument.onClick.Invoke();
        PlugAt("TukMaker");
        FieldCell[] pickups = Pickups;
        // Four pickups are not enough for a bale.
        Cut(pickups.Take(4), "TukMaker");
        Assert.Empty(PlayerData.instance.hay);
        Cut(pickups.Skip(4).Take(1), "TukMaker");
        // The fifth makes one; a step lets it appear in the hay list.
        EngineHost.Step();
        GameObject bale = Assert.Single(PlayerData.instance.hay);
        // The bale drops at the baler's ass point in x and on the ground at y 0.
        Assert.Equal(TukMaker.instance.ass.position.x, bale.transform.position.x);
        Assert.Equal(0f, bale.transform.position.y);
        Assert.Equal(1, TheField.Tuks);
        // 11 − 5 = 6 pickups remain.
        Assert.Equal(6, Pickups.Length);
    }

    [Fact]
    public void ThePlugButtonJoinsTheNearestImplementAndUnplugsIt()
    {
        Load("game");
        int plugged = 0, unplugged = 0;
        Fields.TrailerPluged += () => plugged++;
        Fields.TrailerUnpluged += () => unplugged++;
        GameObject trailer = Find("GrainTrailer"), highlight = trailer.transform.Find("Zone/HighlightTrailer").gameObject;
        // A short run lets Free mode show every implement's highlight.
        EngineHost.Run(0.1f);
        Assert.True(highlight.activeSelf);                      // Free mode: every implement is shown

        PlugAt("GrainTrailer");
        // Plugging joins the trailer to the car's rigidbody through its ConfigurableJoint, shows
        // that trailer's panel, hides its highlight and fires the plug event once.
        Assert.Same(trailer.GetComponent<TraktorInstrument>(), Fields.currentInstrument);
        Assert.Same(GameManager.instance.playerTransform.GetComponent<Rigidbody>(), trailer.GetComponent<ConfigurableJoint>().connectedBody);
        Assert.True(GameManager.instance.trailersGUI[(int)TraktorInstrumentType.PricepContainer].activeSelf);
        Assert.False(highlight.activeSelf);
        Assert.Equal(1, plugged);

        // The second press undoes each of these, hides the button and fires the unplug event once.
        Fields.plugUnplugInstrument.onClick.Invoke();
        Assert.Null(Fields.currentInstrument);
        Assert.Null(trailer.GetComponent<ConfigurableJoint>().connectedBody);
        Assert.False(GameManager.instance.trailersGUI[(int)TraktorInstrumentType.PricepContainer].activeSelf);
        Assert.False(Fields.plugUnplugInstrument.gameObject.activeSelf);
        Assert.True(highlight.activeSelf);
        Assert.Equal(1, unplugged);

        // the button comes back when the tractor stands in the zone lined up with the implement, not across it
        GameObject head = GameManager.instance.playerTransform.Find("HeadTracktor").gameObject;
        Touch(trailer.GetComponentInChildren<TrailerZoneChecker>(), head, "OnTriggerStay");
        // Facing the way it did when plugging, a stay in the zone shows the button.
        Assert.True(Fields.plugUnplugInstrument.gameObject.activeSelf);
        // Turned 90° across the implement, the same stay hides it.
        GameManager.instance.playerTransform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Touch(trailer.GetComponentInChildren<TrailerZoneChecker>(), head, "OnTriggerStay");
        Assert.False(Fields.plugUnplugInstrument.gameObject.activeSelf);
        GameManager.instance.playerTransform.rotation = Quaternion.identity;   // lined up, then driven out of the zone
        Touch(trailer.GetComponentInChildren<TrailerZoneChecker>(), head, "OnTriggerStay");
        Touch(trailer.GetComponentInChildren<TrailerZoneChecker>(), head, "OnTriggerExit");
        Assert.False(Fields.plugUnplugInstrument.gameObject.activeSelf);
    }

    [Fact]
    public void AnUnpluggedScytheNoLongerCutsTheField()
    {
        Load("game");
        EngineHost.Run(12f);
        PlugAt("Scythe");
        // Released at once, so the cut below meets an unattached scythe and every cell stays ripe.
        Fields.plugUnplugInstrument.onClick.Invoke();
        Cut(Cells, "Scythe");
        Assert.All(Cells, c => Assert.Equal(FieldState.ReadyToCutting, c.cellInfo.state));
    }

    [Fact]
    public void InMissionsOnlyTheImplementTheFieldNeedsIsHighlighted()
    {
        PlayerData.GameRegime = GameRegime.Missions;
        // Level 1 is a bale-making task, as the first assertion checks, so only the baler is lit.
        PlayerData.missionLevel = 1;
        Load("game");
        Assert.Equal(ItemType.MakeTuk, GameManager.instance.taskController.currentTask.actionRequired);
        EngineHost.Run(0.1f);
        Assert.True(Find("TukMaker").transform.Find("Zone/HighlightTrailer").gameObject.activeSelf);
        Assert.False(Find("Scythe").transform.Find("Zone/HighlightTrailer").gameObject.activeSelf);
    }

    [Fact]
    public void TheHarvesterShowsItsFillInPercentAndPlaysItsWorkAnimation()
    {
        Load("game");
        // 12 s ripens the field before the harvester cuts.
        EngineHost.Run(12f);
        GameManager.instance.ChooseCar(CarType.Harvester);
        var percent = GameManager.instance.individualHarvesterGUI.Find("ContainerPercentage").GetComponentInChildren<UnityEngine.UI.Text>();
        Assert.Equal("0%", percent.text);
        GameObject reel = Find("HarvesterInstrument");
        // Fifty cells read as 5%, and cutting puts the reel's animator in its work state.
        Cut(Cells.Take(50), "HarvesterInstrument");
        Assert.Equal("5%", percent.text);
        Assert.True(reel.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("VehicleWorks"));
    }

    [Fact]
    public void TheHarvesterFillsTheContainerUntilFullAndTheSellPointBuysIt()
    {
        Load("game");
        EngineHost.Run(12f);
        GameManager.instance.ChooseCar(CarType.Harvester);
        // Ten cells give the harvester 10 units, as the 9 left after one transfer shows.
        Cut(Cells.Take(10), "HarvesterInstrument");
        var filler = Object.FindObjectOfType<ContainerFillerInstrument>();
        GameObject trailer = Find("GrainTrailer");
        var cargo = trailer.GetComponent<CargoContainer>();
        var sell = Object.FindObjectOfType<CargoSellPoint>();

        // An empty trailer at the sell point brings up no sell button.
        Touch(sell, trailer);                                   // an empty container sells nothing
        Assert.False(GameManager.instance.sellButton.gameObject.activeSelf);

        // Enter then stay starts the transfer: particles play and one unit moves, 10 → 9.
        Touch(filler, trailer);
        Touch(filler, trailer, "OnTriggerStay");
        Assert.True(filler.particles.isPlaying);
        Assert.Equal(1, cargo.ContainerCapacity);
        Assert.Equal(9, GameManager.instance.currentPlayerCarInfo.Capacity);
        // The cargo marker reaching the upper marker shows the one-unit trailer is full.
        Assert.Equal(trailer.transform.Find("UpperLevel").localPosition.y, trailer.transform.Find("CargoLevel").localPosition.y);
        Touch(filler, trailer, "OnTriggerStay");                // locked for 0.3 s
        Assert.Equal(9, GameManager.instance.currentPlayerCarInfo.Capacity);
        // 0.32 s is past the 0.3 s lock.
        EngineHost.Run(0.32f);
        Touch(filler, trailer, "OnTriggerStay");
        Assert.Equal((1, 9), (cargo.ContainerCapacity, GameManager.instance.currentPlayerCarInfo.Capacity)); // full: refused with a floating popup, the harvester keeps its unit
        Assert.Equal("Trailer is full!", Object.FindObjectOfType<InGamePopup>().text.text);
        Touch(filler, trailer, "OnTriggerExit");
        Assert.False(filler.particles.isPlaying);

        int gold = PlayerData.Gold;
        // With a unit aboard the sell button appears; one press pays 500, empties the trailer and
        // hides the button.
        Touch(sell, trailer);
        Assert.True(GameManager.instance.sellButton.gameObject.activeSelf);
        GameManager.instance.sellButton.onClick.Invoke();
        Assert.Equal(gold + 500, PlayerData.Gold);
        Assert.Equal(0, cargo.ContainerCapacity);
        Assert.False(GameManager.instance.sellButton.gameObject.activeSelf);
    }

    // a Free game: a car moved, 60 cells cut, a bale from five pickups, farm stocks set; then quit
    static void PlayAndQuit()
    {
        Load("game");
        EngineHost.Run(12f);
        PlayerData.Gold = 777;
        GameManager.instance.cars[1].view.transform.position = new Vector3(60f, 0f, 70f);
        PlugAt("Scythe");
        // Fifty cuts give one pickup per tenth, five in all, which the baler turns into one bale.
        Cut(Cells.Take(50), "Scythe");
        Fields.plugUnplugInstrument.onClick.Invoke();
        PlugAt("TukMaker");
        Cut(Pickups.Take(5), "TukMaker");
        Fields.plugUnplugInstrument.onClick.Invoke();
        PlugAt("Scythe");
        // Ten more cuts reach 60 and make a sixth pickup, left on the field.
        Cut(Cells.Skip(50).Take(10), "Scythe");
        foreach (CowFeeder feeder in Object.FindObjectsOfType<CowFeeder>()) feeder.FillingLevel = 40f;
        Object.FindObjectOfType<Paddock>().PigsCount = 3;
        Object.FindObjectOfType<WaterTanks>().FillingLevel = 70f;
        Object.FindObjectOfType<Pricep>().FeedCount = 1;
        PlayerData.instance.GetCarOfType(CarType.Harvester).Capacity = 30;
        // One step before Quit so the changes made here are in place when the world is saved.
        EngineHost.Step();
        EngineHost.Quit();
    }

    [Fact]
    public void TheFreeWorldIsSavedOnQuitAndComesBackOnTheNextStart()
    {
        PlayAndQuit();
        // The bale's position is noted before restarting, to compare with the restored one.
        Vector3 bale = PlayerData.instance.hay[0].transform.position;
        Restart();
        Load("game");

        Assert.Equal(777, PlayerData.Gold);
        Assert.Equal(new Vector3(60f, 0f, 70f), GameManager.instance.cars[1].view.transform.position);
        Assert.Equal(30, PlayerData.instance.GetCarOfType(CarType.Harvester).Capacity);
        Assert.Equal(bale, Assert.Single(PlayerData.instance.hay).transform.position);
        // The one cut-grass object left is the pickup that was not baled, with its cut model
        // shown.
        FieldCell grass = Assert.Single(PlayerData.instance.cutGrass).GetComponent<FieldCell>();
        Assert.True(grass.cutGrass.activeSelf);
        // The 60 cut cells are growing again with short blades, and the 40 uncut stay ripe.
        Assert.Equal(60, Cells.Count(c => c.cellInfo.state == FieldState.PlantGrow && c.wheatGrass.transform.localScale.y < 0.1f));
        Assert.Equal(40, Cells.Count(c => c.cellInfo.state == FieldState.ReadyToCutting));
        Assert.Equal(40f, Object.FindObjectOfType<CowFeeder>().FillingLevel);
        Assert.Equal(3, Object.FindObjectOfType<Paddock>().PigsCount);
        Assert.Equal(3, PlayerData.instance.pigs.Count);
        Assert.Equal(70f, Object.FindObjectOfType<WaterTanks>().FillingLevel);
        Assert.Equal(1, Object.FindObjectOfType<Pricep>().FeedCount);

        UnityEngine.SceneManagement.SceneManager.LoadScene("game");    // entering the scene again restores it once
        EngineHost.Step();
        Assert.Single(PlayerData.instance.hay);
        // No bale, pickup or pig is doubled by the second load.
        Assert.Single(Pickups);
        Assert.Equal(3, PlayerData.instance.pigs.Count);
    }

    [Fact]
    public void TheFieldsCountsComeBackSoTheNextStartCutsOnWhereTheLastStopped()
    {
        PlayAndQuit();                                          // 60 of 100 cells cut, five pickups baled
        Restart();
        Load("game");
        // 60 cut, five pickups baled, one bale: all three counts came back.
        Assert.Equal((60, 5, 1), (TheField.CutCells, TheField.HarvestedCells, TheField.Tuks));
        PlugAt("Scythe");
        Cut(Cells, "Scythe");                                   // the 40 ripe ones: cuts 70 to 100
        Assert.Equal(6, Pickups.Length);                        // the saved one, a tenth each and one for the whole field
        Assert.Equal(1, GameManager.instance.taskController.Harvested);
        // Quit saves the finished field.
        EngineHost.Quit();
        Restart();
        Load("game");
        // After restarting, all 100 cells are growing and HarvestedCells is still 5.
        Assert.Equal((5, 100), (TheField.HarvestedCells, Cells.Count(c => c.cellInfo.state == FieldState.PlantGrow)));
    }

    [Fact]
    public void InMissionsTheSavedWorldIsNeitherRestoredNorRewritten()
    {
        PlayAndQuit();
        // The save file's write time shows whether a quit rewrote it.
        string save = Application.persistentDataPath + "/playerDatav0_2.dat";
        var written = System.IO.File.GetLastWriteTimeUtc(save);
        Restart();
        PlayerData.GameRegime = GameRegime.Missions;
        PlayerData.missionLevel = 1;
        Load("game");
        // Gold carries over from the Free game, but the car is at its default place, there is no
        // hay and the field is bare.
        Assert.Equal(777, PlayerData.Gold);
        Assert.Equal(new Vector3(20f, 0f, 0f), GameManager.instance.cars[1].view.transform.position);
        Assert.Empty(PlayerData.instance.hay);
        Assert.All(Cells, c => Assert.Equal(0f, c.wheatGrass.transform.localScale.y));
        PlayerData.Gold = 800;
        EngineHost.Quit();
        // The Missions quit stores gold under the PlayerPrefs key GoldCurrent and leaves the save
        // file's write time unchanged.
        Assert.Equal(800, PlayerPrefs.GetInt("GoldCurrent"));
        Assert.Equal(written, System.IO.File.GetLastWriteTimeUtc(save));
    }

    [Fact]
    public void TheFirstGameStartedFromTheMenuSavesItsFreshWorldAtOnce()
    {
        Load("menu");
        var menu = Object.FindObjectOfType<MenuController>();
        // Choosing the scene and starting it from the menu, then one step, leaves a save holding
        // one field of 100 cells in a non-empty file.
        menu.OnSceneChonsen("game");
        menu.StartGame();
        EngineHost.Step();
        Assert.Equal(100, PlayerData.instance.fieldInfos.Single().cells.Length);
        Assert.True(new System.IO.FileInfo(Application.persistentDataPath + "/playerDatav0_2.dat").Length > 0);
    }
}
