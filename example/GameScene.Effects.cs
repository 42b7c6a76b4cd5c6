// The game scene, built in code: Effects (vehicle controls and HUD, ads and links, world effects).
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Water;
using static SceneKit;

public static partial class GameScene
{
    /// <summary>
    /// Builds the vehicle controls, the on-foot GUI, the harvester reel and sprayer, the cheats,
    /// the banner and links, and the world effects. It reads tractor.view, person, harvester.view
    /// and the GUI objects on gm, so these must be assigned before this runs, or the first
    /// dereference throws.
    /// </summary>
    static void BuildEffects()
    {
        Transform gui = gm.commonGUI.transform;
        // This one pair of sprite objects is assigned to both the reel controller (46–47) and the
        // sprinkler controller (57–58), so both hold the same instances as their work and drive
        // states.
        Sprite work = new Sprite { name = "work" }, drive = new Sprite { name = "drive" };

        // vehicle controls
        var lights = Add<HeadLights>("HeadLights", tractor.view.transform);
        // Each light is a child of the HeadLights object, and the array order is left, then right.
        lights.lights = new[] { Add<Light>("LightL", lights.transform), Add<Light>("LightR", lights.transform) };
        // The lambda captures this HeadLights instance, so the button toggles these two lights.
        Btn("LightsButton", gui, () => lights.ChangeLight());
        // AddComponent returns the new component, and .gameObject goes back to the button's own
        // object, so both AudioSource and HornButton end up on the button.
        Btn("HornButton", gui).gameObject.AddComponent<AudioSource>().gameObject.AddComponent<HornButton>();
        var wheel = Panel("SteeringWheel", gm.rccCanvas.transform).AddComponent<HideSteeringWheel>();
        // The image is looked up on the wheel panel itself, not on a child.
        wheel.steeringWheelImage = wheel.GetComponent<Image>();
        GameObject slider = Panel("FuelSlider", gm.rccCanvas.transform);
        // A Slider's default range is 0 to 1, so 1 starts the fuel bar at its maximum.
        slider.AddComponent<Slider>().value = 1f;
        // The Fill Area child is created before SliderKostil is added. AddComponent runs Awake at
        // once on an active object, so the child already exists by then.
        Obj("Fill Area", slider.transform);
        slider.AddComponent<SliderKostil>();

        // the person's GUI: a floating joystick, and the look area shown while the person is on foot
        GameObject pad = Panel("JoystickArea", hud);
        pad.AddComponent<JoystickDraw>();
        Panel("Back", pad.transform);
        GameObject stick = Panel("Joystick", pad.transform);
        stick.AddComponent<Joystick>();
        var fp = person.gameObject.AddComponent<FirstPersonControllerGUI>();
        // The controller is given the stick's Image, not its Joystick component.
        fp.joystick = stick.GetComponent<Image>();
        fp.playerCanvas = Panel("PlayerCanvas", hud, false);
        fp.lookImage = Panel("Look", fp.playerCanvas.transform).GetComponent<Image>();
        Transform fpCamera = Obj("FirstPersonCamera", person, Vector3.up * 1.7f).transform;

        // the harvester's reel (its Harvester and HarvesterInstrument come from the Fields part) and the sprayer's sprinkler
        harvester.view.AddComponent<Animator>();
        // The button is created without a click handler.
        Btn("ReelToWorkStateButton", gm.individualHarvesterGUI);
        var reelController = Add<HarvesterController>("HarvesterController");
        reelController.workState = work;
        reelController.driveState = drive;
        // the sprayer, a trailed implement of no field type whose GUI is the fertilizer one
        GameObject sprayer = Trailed("UF1801_watering", TraktorInstrumentType.None, new Vector3(-30f, 0f, -8f));
        sprayer.tag = "Instrument";
        // Here the body's own collider is made a trigger, unlike the scythe, baler and grain
        // trailer, whose body colliders Trailed leaves solid.
        sprayer.GetComponent<BoxCollider>().isTrigger = true;
        // The x position i * 2 - 1 gives -1 for i = 0 and 1 for i = 1. The two emitters sit side
        // by side, 1 up and 1 back.
        for (int i = 0; i < 2; i++) Obj("Spray" + i, sprayer.transform, new Vector3(i * 2f - 1f, 1f, -1f), typeof(ParticleSystem));
        Btn("SprinklerButton", gm.individualFertilizerGUI);
        // trailersGUI is indexed by the enum's int value. The None slot gets the fertilizer GUI,
        // so an implement of type None maps to that panel.
        gm.trailersGUI[(int)TraktorInstrumentType.None] = gm.individualFertilizerGUI.gameObject;
        gm.individualFertilizerGUI.gameObject.SetActive(false);
        var sprinkler = Add<SprinklerController>("SprinklerController");
        sprinkler.workState = work;
        sprinkler.driveState = drive;

        // debug teleports and the reset
        var cheats = Panel("Cheats", gui).AddComponent<Cheats>();
        cheats.cheatsButton = Btn("CheatsButton", cheats.transform);
        cheats.cheatsMenu = Panel("CheatsMenu", cheats.transform);
        cheats.closeCheatsButton = Btn("Close", cheats.cheatsMenu.transform);
        cheats.buttonContainer = Panel("Buttons", cheats.cheatsMenu.transform);
        cheats.teleportButtons = new[] { new Cheats.TeleportButton { name = "ToLake", position = Obj("TeleportLake", null, new Vector3(300f, 1f, 300f)).transform } };
        Add<ForcedReset>("ForcedReset");

        // ads and links
        GameObject banner = Obj("BannerCanvas", hud, Vector3.zero, typeof(RectTransform), typeof(Canvas));
        // The canvas starts disabled.
        banner.GetComponent<Canvas>().enabled = false;
        var promo = banner.AddComponent<CrossPromoBanner>();
        // The chained assignment sets both flags to true.
        promo.showOnStart = promo.removeThisApp = true;
        promo.bannerServerURL = new System.Uri(Path.Combine(Application.persistentDataPath, "banners", "{0}_{1}.txt")).AbsoluteUri.Replace("%7B", "{").Replace("%7D", "}");
        // Clicking the banner button calls promo.BtnBanner, and the button's Image is kept as
        // uiBannerImg.
        promo.uiBannerImg = Btn("Banner", banner.transform, promo.BtnBanner).image;
        var links = Panel("Links", gui).AddComponent<URLButton>();
        Btn("FreeGames", links.transform, links.FreeGamesBtn);
        Btn("RateUs", links.transform, links.RateUs);
        var site = Btn("Site", links.transform).gameObject.AddComponent<OpenUrl>();
        site.link = "market://details?id=" + Application.identifier;
        site.GetComponent<Button>().onClick.AddListener(site.OpenLink);
        gm.gameObject.AddComponent<TakeScreenshot>();

        // world effects
        Add<BillboardSprite>("Billboard", null, new Vector3(60f, 3f, 0f)).firstPersonCharCamera = fpCamera;
        Add<FillingIndicator>("FillingIndicator", null, new Vector3(60f, 3f, 10f)).firstPersonCharCamera = fpCamera;
        Add<SmoothLookAt>("LookAtCamera", null, new Vector3(0f, 20f, -20f)).target = tractor.view.transform;
        Add<SmoothFollowTarget>("FollowTarget").target = tractor.view.transform;
        Add<FlyThrough>("FlyCamera", null, new Vector3(0f, 50f, 0f));
        // The MeshRenderer is added after UVScroller_water, on the same River object.
        Add<UVScroller_water>("River", null, new Vector3(300f, 0f, 0f)).gameObject.AddComponent<MeshRenderer>();
        var lake = Obj("Lake", null, new Vector3(300f, 0f, 300f), typeof(MeshRenderer), typeof(WaterBasic)).GetComponent<MeshRenderer>();
        lake.sharedMaterial = new Material { name = "Water" };
        lake.sharedMaterial.SetVector("WaveSpeed", new Vector4(0.8f, 0.4f, -0.4f, -0.2f));
        lake.sharedMaterial.SetFloat("_WaveScale", 0.5f);
        var queue = Add<SetRenderQueue>("Glass", null, new Vector3(60f, 0f, 20f));
        queue.GetComponent<Renderer>().sharedMaterials = new[] { new Material(), new Material() };
        // 3000 is Unity's Transparent render queue, and 3100 is a step above it.
        queue.queue = 3000;
        queue.queues = new[] { 3000, 3100 };
        var dayNight = Add<DayNightController>("DayNight");
        var cull = GameObject.Find("Main Camera").AddComponent<CullDistances>();
        cull.distances = Enumerable.Repeat(150f, 32).ToArray();
        cull.nightDistances = Enumerable.Repeat(220f, 32).ToArray();
        cull.dnc = dayNight;
        Add<TerrainSurface>("TerrainSurface");
        Add<EasyRoads3DTerrainID>("TerrainID").terrainid = "farm";

        Trigger<BreakableObject>("Fence", new Vector3(80f, 0f, 0f)).destrucitonForce = 500f;
        Transform trees = Obj("Trees", null, new Vector3(80f, 0f, 40f)).transform;
        // All three children share the Trees origin, and each gets its own BoxCollider and the
        // "Tree" tag.
        foreach (string n in new[] { "Tree", "Stump", "Branch" }) Obj(n, trees, Vector3.zero, typeof(BoxCollider)).tag = "Tree";
        var breaker = Trigger<ObjectBreaker>("WinchHand", new Vector3(80f, 1f, 40f));
        breaker.winchButtonClose = Btn("WinchClose", gui);
        var forest = Add<TreesKostil>("Forest", null, new Vector3(100f, 0f, 40f));
        // Two cubes at x = 0 and x = 5 under the forest.
        for (int i = 0; i < 2; i++) Obj("TreeCube" + i, forest.transform, new Vector3(i * 5f, 0f, 0f));
        forest.treesContainer = Obj("TreesContainer", forest.transform).transform;
        forest.log = Prefab("Log");
        forest.treeRopeZone = Prefab("TreeRopeZone");
        Trigger<PlayerCloseToTarget>("TargetMarker", new Vector3(120f, 0f, 0f)).gameObject.AddComponent<MeshRenderer>();
        Trigger<DirtTrigger>("Dirt", new Vector3(140f, 0f, 0f));
        Trigger<SnowTrigger>("Snow", new Vector3(160f, 0f, 0f));
        Trigger<GameOver>("Cliff", new Vector3(180f, 0f, 0f));
        Trigger<LoseTrigger>("Abyss", new Vector3(200f, 0f, 0f));
        Trigger<OpenCloseBarrier>("Barrier", new Vector3(220f, 0f, 0f));
        var smoke = Obj("Smoke", null, new Vector3(240f, 0f, 0f), typeof(ParticleSystem), typeof(CFX_AutoDestructShuriken), typeof(CFX_InspectorHelp));
        // Play starts the smoke at once. OnlyDeactivate is then set to true.
        smoke.GetComponent<ParticleSystem>().Play();
        smoke.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        smoke.GetComponent<CFX_InspectorHelp>().Title = "Auto destruct";
        Add<CowWaypoint>("CowWaypoint", null, new Vector3(-300f, 50f, 300f));
        var road = Add<MarkerScript>("RoadMarker", null, new Vector3(260f, 0f, 80f));
        road.objectScript = Add<EasyRoads3Dv3.RoadObjectScript>("Road");
        road.objectScript.surfaceOpacity = 0.5f;
        Obj("Surface", road.transform, Vector3.zero, typeof(MeshRenderer), typeof(SurfaceScript));
        Add<PlayerAnimSounds>("AnimSounds", tractor.view.transform);
        // FindObjectOfType returns null when no active AudioManager exists, and the next line
        // would then throw.
        var audio = Object.FindObjectOfType<AudioManager>();
        // Concat builds a new array, so the existing clips keep their order and the hydraulic clip
        // is placed last.
        audio.clips = audio.clips.Concat(new[] { new AudioClip { name = "hydraulic", length = 3f } }).ToArray();
    }

    /// <summary>
    /// Each zone is created at the scene root with a trigger BoxCollider. The added component of
    /// type T is returned, so callers can set its fields directly.
    /// </summary>
    static T Trigger<T>(string name, Vector3 position) where T : Component
    {
        var zone = Obj(name, null, position, typeof(BoxCollider));
        zone.GetComponent<BoxCollider>().isTrigger = true;
        return zone.AddComponent<T>();
    }
}
