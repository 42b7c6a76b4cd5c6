// The game scene, built in code as Unity's scene file would hold it: this part lays out the core (the
// GameManager and what it references, the HUD, the cars, the terrain); each area of the game has its
// own part in GameScene.*.cs.
using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class GameScene
{
    /// <summary>
    /// Cars' child views and the person go on PlayerLayer, and the terrain on GroundLayer; the
    /// traffic builder's spawn mask is built from GroundLayer, so these numbers must stay in step
    /// with it.
    /// </summary>
    public const int PlayerLayer = 8, GroundLayer = 9;

    /// <summary>
    /// State shared across the partial parts: BuildCore fills these, and the area builders that run
    /// after it hang their objects on them (traffic uses gm, hud, terrain, pool and bots).
    /// </summary>
    static GameManager gm;
    static Transform hud;
    static Terrain terrain;
    static CarView tractor, harvester, loader;
    static Transform person;
    static TaskController taskController;
    static FreeRideTaskController freeRide;
    static FieldsController fieldsController;
    static MonoPull pool;
    static BotController bots;

    public static void Build()
    {
        // BuildCore must run first, since every later builder reads gm, hud, pool or bots and
        // would hit null fields otherwise.
        BuildCore();
        BuildFields();
        BuildFarm();
        BuildMissions();
        BuildTraffic();
        BuildEffects();
    }

    static void BuildCore()
    {
        Add<PlayerData>("PlayerData");
        Add<myAdController>("AdController");
        Add<EventCounter>("EventCounter");
        // The MainCamera tag is what Camera.main looks up.
        var camera = Add<Camera>("Main Camera", null, new Vector3(0f, 30f, -30f));
        camera.tag = "MainCamera";

        var audio = Add<AudioManager>("AudioManager");
        audio.musicSource = Add<AudioSource>("Music", audio.transform);
        audio.soundSource = Add<AudioSource>("Sound", audio.transform);
        // AudioManager finds clips by name, so these names are the keys callers must pass; each
        // clip is two seconds long.
        audio.clips = Array.ConvertAll(new[] { "farm", "forest", "industrial_zones", "win" }, n => new AudioClip { name = n, length = 2f });

        // One TerrainData is shared by the Terrain and its collider; offset by -500, the 1000-unit
        // terrain spans -500 to 500 on x and z, centred on the origin.
        var data = new TerrainData { size = new Vector3(1000f, 100f, 1000f) };
        GameObject ground = Obj("Terrain", null, new Vector3(-500f, 0f, -500f), typeof(Terrain), typeof(TerrainCollider));
        ground.name = "Terrain";
        ground.layer = GroundLayer;
        terrain = ground.GetComponent<Terrain>();
        terrain.terrainData = data;
        ground.GetComponent<TerrainCollider>().terrainData = data;

        gm = Add<GameManager>("GameManager");
        // Prefabs sit under the inactive holder, so these templates never run themselves.
        gm.hay = Prefab("hay", typeof(BoxCollider), typeof(Rigidbody));
        gm.hay.tag = "hay";
        gm.feedPackage = Prefab("feedPackage", typeof(BoxCollider), typeof(Rigidbody));
        gm.feedPackage.tag = "feedPackage";

        // the HUD
        hud = Obj("HUD", null, Vector3.zero, typeof(RectTransform), typeof(Canvas)).transform;
        gm.rccCanvas = Panel("RCCCanvas", hud);
        gm.commonGUI = Panel("CommonGUI", hud);
        // One slot per CarType value; Traktor to Fuse are 0 to 3, so (int)t indexes the array
        // directly.
        gm.carsGUI = new GameObject[4];
        foreach (CarType t in Enum.GetValues(typeof(CarType))) gm.carsGUI[(int)t] = Panel(t + "GUI", hud);  // on at Awake (FieldsController reads one); ChooseCar hides them
        gm.trailersGUI = new GameObject[9];
        // None gets no panel and its slot stays null; the other trailer panels start hidden.
        foreach (TraktorInstrumentType t in Enum.GetValues(typeof(TraktorInstrumentType)))
            if (t != TraktorInstrumentType.None) gm.trailersGUI[(int)t] = Panel(t + "GUI", hud, false);
        // Parented under the Harvester car panel, so it is shown and hidden together with that
        // panel.
        gm.individualHarvesterGUI = IndividualGUI("HarvesterGUI", gm.carsGUI[(int)CarType.Harvester].transform);
        gm.individualFertilizerGUI = IndividualGUI("FertilizerGUI", hud);
        gm.individualSeederGUI = IndividualGUI("SeederGUI", hud);
        gm.individualJCBGUI = IndividualGUI("JCBGUI", gm.carsGUI[(int)CarType.JCB].transform);
        // Each container text lives under its trailer's panel and shows only while that panel is
        // active.
        gm.containerPricepText = Txt("ContainerPricepText", gm.trailersGUI[(int)TraktorInstrumentType.PricepContainer].transform);
        gm.containerPigsPricepText = Txt("ContainerPigsPricepText", gm.trailersGUI[(int)TraktorInstrumentType.TentPricep].transform);
        gm.containerWaterPricepText = Txt("ContainerWaterPricepText", gm.trailersGUI[(int)TraktorInstrumentType.WaterPricep].transform);
        gm.containerMilkTruckText = Txt("ContainerMilkTruckText", hud);
        gm.lostLogMessage = Panel("LostLogMessage", hud, false);
        gm.treeBreak = Add<AudioSource>("TreeBreak", hud);
        gm.fuelButton = Btn("FuelButton", hud);
        gm.repairButton = Btn("RepairButton", hud);
        gm.sellButton = Btn("SellButton", hud, null, "SELL");
        gm.garageButton = Btn("GarageButton", gm.commonGUI.transform);
        // The fuel, repair and sell buttons start hidden.
        foreach (Button b in new[] { gm.fuelButton, gm.repairButton, gm.sellButton }) b.gameObject.SetActive(false);

        gm.popupInfo = Panel("PopupInfo", hud, false).AddComponent<PopupInfo>();
        gm.popupInfo.label = Txt("Label", gm.popupInfo.transform);
        gm.popupInfo.show_time = 2f;
        gm.popupInfo.flash_time = 1f;
        gm.textManager = TextPanel("FreeRideText");

        // the pool of pooled objects: each kind's first child is its template
        pool = gm.monoPull = Add<MonoPull>("Pool");
        // The Popup kind has InGamePopup as its first child and template; it is deactivated so the
        // template itself never runs.
        Transform popups = Obj("Popup", pool.transform).transform;
        var popup = Obj("InGamePopup", popups, Vector3.zero, typeof(TextMesh), typeof(InGamePopup)).GetComponent<InGamePopup>();
        popup.text = popup.GetComponent<TextMesh>();
        popup.TTL = 2f;
        popup.speed = 1f;
        popup.gameObject.SetActive(false);

        // the cars of PlayerData and the person on foot
        GameObject carsRoot = Obj("Cars");
        tractor = Car(carsRoot.transform, CarType.Traktor, "Traktor", new Vector3(0f, 0f, 0f));
        harvester = Car(carsRoot.transform, CarType.Harvester, "Harvester", new Vector3(20f, 0f, 0f));
        loader = Car(carsRoot.transform, CarType.JCB, "PlayerJCB", new Vector3(40f, 0f, 0f));
        // The order here is the order of the garage previews that GarageMenuPanel builds from
        // gm.cars.
        gm.cars = new[] { tractor, harvester, loader };
        person = Obj("Person", null, new Vector3(0f, 0f, -10f), typeof(CharacterController)).transform;
        person.tag = "Player";
        person.gameObject.layer = PlayerLayer;
        // The person on foot starts inactive, so play begins on the tractor's view, which
        // playerTransform points at.
        person.gameObject.SetActive(false);
        gm.playerPerson = person;
        gm.playerTransform = tractor.view.transform;

        // Must follow the gm.cars assignment, because the garage builds one preview per entry of
        // gm.cars.
        gm.garageMenu = GarageMenuPanel();

        // the controllers GameManager starts; each area fills its own
        taskController = gm.taskController = Add<TaskController>("TaskController");
        taskController.GetComponent<SphereCollider>().isTrigger = true;
        taskController.arrow = Obj("Arrow", gm.commonGUI.transform).transform;
        taskController.textManager = gm.textManager;
        taskController.textManagerCareerRegime = TextPanel("CareerText");
        taskController.gameGUI = gm.commonGUI;
        taskController.lose_screen = Panel("LoseScreen", hud, false);
        taskController.win_screen = Panel("WinScreen", hud, false).AddComponent<WinScreen>();
        taskController.win_screen.rewardText = Txt("Reward", taskController.win_screen.transform);
        // An empty array rather than null, so code that walks the tasks finds none until a mission
        // area supplies them.
        taskController.tasks = new Task[0];
        freeRide = gm.freeRideTaskController = Add<FreeRideTaskController>("FreeRideTaskController");
        freeRide.GetComponent<SphereCollider>().isTrigger = true;
        fieldsController = gm.fieldsController = Add<FieldsController>("FieldsController");
        fieldsController.plugUnplugInstrument = Btn("PlugButton", hud);
        fieldsController.capacityText = Txt("CapacityText", hud);
        fieldsController.instrumentTransforms = new Transform[0];
        bots = gm.botController = Add<BotController>("BotController");
        // Empty here; BuildTraffic later replaces it with a car set and a truck set.
        bots.setOfBot = new BotSet[0];
    }

    /// <summary>
    /// A visible panel holding a ContainerPercentage child with its Text; the panel's transform is
    /// returned.
    /// </summary>
    static Transform IndividualGUI(string name, Transform parent)
    {
        Transform gui = Panel(name, parent).transform;
        Txt("Text", Obj("ContainerPercentage", gui).transform);
        return gui;
    }

    /// <summary>
    /// Uses hud, so it can only be called after hud is set; the panel starts hidden, with its text
    /// and an OK button.
    /// </summary>
    static TextManager TextPanel(string name)
    {
        var manager = Panel(name, hud, false).AddComponent<TextManager>();
        manager.text = Txt("Text", manager.transform);
        manager.button = Btn("OK", manager.transform);
        return manager;
    }

    /// <summary>
    /// The CarView object is named after the type, and its child, named by the caller, carries the
    /// physics, the car controller, the Player tag and PlayerLayer.
    /// </summary>
    static CarView Car(Transform parent, CarType type, string name, Vector3 position)
    {
        var view = Add<CarView>(type + "View", parent, position);
        view.type = type;
        view.view = Obj(name, view.transform, Vector3.zero, typeof(BoxCollider), typeof(Rigidbody), typeof(RCCCarControllerV2));
        view.view.tag = "Player";
        view.view.layer = PlayerLayer;
        view.view.GetComponent<BoxCollider>().size = new Vector3(3f, 3f, 6f);
        return view;
    }

    static GarageMenu GarageMenuPanel()
    {
        GameObject panel = Panel("GarageMenu", hud, false);
        var garage = panel.AddComponent<GarageMenu>();
        garage.MoneyText = Txt("Money", panel.transform);
        garage.CostText = Txt("Cost", panel.transform);
        garage.EngineText = Txt("Engine", panel.transform);
        garage.BreaksText = Txt("Breaks", panel.transform);
        garage.TiresText = Txt("Tires", panel.transform);
        // The arrows pass 0 and 1 to ClickButtonArrow.
        garage.LeftButton = Btn("Left", panel.transform, () => garage.ClickButtonArrow(0));
        garage.RightButton = Btn("Right", panel.transform, () => garage.ClickButtonArrow(1));
        Btn("Buy", panel.transform, garage.ClickButtonBuy);
        garage.cheatButton = Btn("Cheat", panel.transform, garage.ClickButtonCheat).gameObject;
        garage.CoinSpriteImage = Obj("Coin", Obj("Price", panel.transform).transform, Vector3.zero, typeof(Image)).GetComponent<Image>();
        garage.CameraGameObject = Obj("GarageCamera", null, new Vector3(0f, 500f, 0f), typeof(Camera));
        garage.CameraGameObject.SetActive(false);
        Transform previews = Obj("Previews", garage.CameraGameObject.transform).transform;
        foreach (CarView car in gm.cars) garage.CarList.Add(Obj(car.type + "Preview", previews));
        // Three speeds and three factors, matching the three cars, by index.
        garage.SpeedList.AddRange(new[] { 40f, 30f, 25f });
        garage.KList.AddRange(new[] { 1f, 1f, 1f });
        // rccCanvas is a private field, so it is set through reflection.
        SetField(garage, "rccCanvas", gm.rccCanvas);
        return garage;
    }
}
