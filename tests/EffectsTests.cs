// Vehicle controls and HUD, ads and links, world effects and helpers (J18–J21) on the example's scenes.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>
/// Scene-driven tests. The helpers below find objects by name with GameObject.Find and call trigger
/// handlers by SendMessage, so every test depends on the object names in the loaded scene.
/// </summary>
public class EffectsTests : GameTest
{
    static GameManager Gm { get { return GameManager.instance; } }
    static GameObject Go(string name) { return GameObject.Find(name); }
    static T Get<T>(string name) { return Go(name).GetComponent<T>(); }
    static void Click(string name) { Get<Button>(name).onClick.Invoke(); }
    /// <summary>
    /// Pointer data at a given x, with y fixed at 100. The joystick test's expected position uses
    /// that y.
    /// </summary>
    static PointerEventData At(float x) { return new PointerEventData(null) { position = new Vector2(x, 100) }; }
    /// <summary>
    /// Compares directions only: both vectors are normalized, and a distance of 0.02 between unit
    /// vectors is about 1.15 degrees (2·asin(0.01)).
    /// </summary>
    static bool Along(Vector3 a, Vector3 b) { return Vector3.Distance(a.normalized, b.normalized) < 0.02f; }
    static Collider Player { get { return Gm.playerTransform.GetComponent<Collider>(); } }
    /// <summary>
    /// Stands in for a physics contact by calling the zone's handler with the collider. The message
    /// defaults to OnTriggerEnter; pass OnTriggerExit to leave.
    /// </summary>
    static void Send(string zone, Collider c, string message = "OnTriggerEnter") { Go(zone).SendMessage(message, c); }
    /// <summary>
    /// A fresh object with a BoxCollider and the given tag, "Untagged" by default. It lets zones be
    /// tried with something other than the player.
    /// </summary>
    static Collider Body(string name, string tag = "Untagged") { return new GameObject(name, typeof(BoxCollider)) { tag = tag }.GetComponent<Collider>(); }

    [Fact]
    public void J18_LightsCycle_HornPlaysWhileHeld_WheelHides_FuelFillDropsNearEmptyAfterTheGarage()
    {
        Load("game");
        Light[] lights = Get<HeadLights>("HeadLights").lights;
        Assert.All(lights, l => Assert.False(l.enabled));
        // Three presses of LightsButton step the head lights through (30, 3, on), then (50, 8,
        // on), then off; range and intensity stay at 50 and 8 when switched off.
        foreach (var (range, intensity, on) in new[] { (30f, 3f, true), (50f, 8f, true), (50f, 8f, false) })
        {
            Click("LightsButton");
            Assert.All(lights, l => Assert.True(l.range == range && l.intensity == intensity && l.enabled == on));
        }
        var horn = Get<HornButton>("HornButton");
        horn.OnPointerDown(At(0));
        // The horn is held for half a second. After release, one Step is expected to be enough for
        // its AudioSource to stop.
        EngineHost.Run(0.5f);
        Assert.True(Get<AudioSource>("HornButton").isPlaying);
        horn.OnPointerUp(At(0));
        EngineHost.Step();
        Assert.False(Get<AudioSource>("HornButton").isPlaying);

        Get<HideSteeringWheel>("SteeringWheel").SetInactive();
        Assert.False(Get<Image>("SteeringWheel").enabled);
        Get<HideSteeringWheel>("SteeringWheel").SetActive();
        Assert.True(Get<Image>("SteeringWheel").enabled);
        var slider = Get<Slider>("FuelSlider");
        int heard = 0;           // another component's listener on the same slider
        slider.onValueChanged.AddListener(v => heard++);
        Click("GarageButton");   // the garage hides the controls' canvas, its GO shows it again
        Click("Buy");
        foreach (float v in new[] { 0.01f, 0.5f })
        {
            slider.value = v;
            // The fill area is shown only above 0.02: 0.01 hides it and 0.5 shows it.
            Assert.Equal(v > 0.02f, slider.transform.Find("Fill Area").gameObject.activeSelf);
        }
        // The Slider stub invokes onValueChanged only when the clamped value changes. Both values
        // differ from the previous one, so the extra listener hears two changes.
        Assert.Equal(2, heard);
    }

    [Fact]
    public void JoystickFloatsOnlyWhileThePersonIsOnFoot()
    {
        Load("game");
        var pad = Get<JoystickDraw>("JoystickArea");
        Image stick = pad.transform.Find("Joystick").GetComponent<Image>(), back = pad.transform.Find("Back").GetComponent<Image>();
        ((IBeginDragHandler)pad).OnBeginDrag(At(100));
        // While the person object is inactive, a drag start leaves both joystick images hidden.
        Assert.False(stick.enabled || back.enabled);
        Gm.playerPerson.gameObject.SetActive(true);
        GameObject canvas = Go("PlayerCanvas");
        ((IBeginDragHandler)pad).OnBeginDrag(At(100));
        ((IDragHandler)pad).OnDrag(At(400));
        Assert.True(stick.enabled && back.enabled && canvas.activeSelf);
        // A drag that begins at x 100 and moves to x 400 is expected to put the stick at x 200,
        // with y taken from At's fixed 100.
        Assert.Equal(new Vector3(200, 100, 0), stick.transform.position);
        ((IPointerUpHandler)pad).OnPointerUp(At(400));
        Assert.False(stick.enabled || back.enabled);
        Gm.playerPerson.gameObject.SetActive(false);
        // Deactivating the person object is expected to hide PlayerCanvas as well.
        Assert.False(canvas.activeSelf);
    }

    [Fact]
    public void HarvesterReelTogglesAnimatorTriggerAndSprite()
    {
        Load("game");
        Animator reel = UnityEngine.Object.FindObjectOfType<Harvester>().GetComponent<Animator>();
        Collider trigger = Get<Collider>("HarvesterInstrument");
        var controller = Get<HarvesterController>("HarvesterController");
        var button = Gm.individualHarvesterGUI.Find("ReelToWorkStateButton").GetComponent<Button>();
        // The instrument's trigger stays off until the reel button is first pressed.
        Assert.False(trigger.enabled);
        foreach (bool on in new[] { true, false })
        {
            button.onClick.Invoke();
            Assert.True(reel.GetBool("Active") == on && trigger.enabled == on);
            // While the reel works the button shows controller.driveState; after the second press
            // it shows workState.
            Assert.Same(on ? controller.driveState : controller.workState, button.image.overrideSprite);
        }
    }

    [Fact]
    public void SprinklerSpraysFromThePluggedSprayerAndStopsWhenUnplugged()
    {
        Load("game");
        GameObject sprayer = Go("UF1801_watering"), gui = Gm.individualFertilizerGUI.gameObject;
        ParticleSystem[] sprays = sprayer.GetComponentsInChildren<ParticleSystem>();
        Button plug = Gm.fieldsController.plugUnplugInstrument;
        Assert.False(gui.activeSelf);
        // The player is placed 5 units in front of the sprayer before plugging.
        Gm.playerTransform.position = sprayer.transform.position + Vector3.forward * 5;
        // Unplugging at 3 s comes before the spray's delayed start, and at 10.1 s just after it.
        // In both rounds everything is expected to end up off.
        foreach (float sprayFor in new[] { 3f, 10.1f })
        {
            plug.onClick.Invoke();
            Assert.True(gui.activeSelf);
            Click("SprinklerButton");
            Assert.True(sprayer.GetComponent<Animator>().GetBool("Active"));
            // The sprinkler button is expected to be locked while the spray starts. The last round
            // expects it interactable again after 10.1 s.
            Assert.False(Get<Button>("SprinklerButton").interactable);
            EngineHost.Run(sprayFor);
            plug.onClick.Invoke();
            Assert.False(sprayer.GetComponent<Animator>().GetBool("Active") || gui.activeSelf);
            EngineHost.Run(10.1f);   // the spray's start, 10 s after the press, finds it off
            Assert.All(sprays, p => Assert.False(p.isPlaying));
            Assert.False(sprayer.GetComponent<Collider>().enabled);
        }
        // A final plug-and-press without unplugging is expected to leave the collider on, every
        // child particle system playing and the button showing driveState.
        plug.onClick.Invoke();
        Click("SprinklerButton");
        EngineHost.Run(10.1f);
        Assert.True(sprayer.GetComponent<Collider>().enabled && Get<Button>("SprinklerButton").interactable);
        Assert.All(sprays, p => Assert.True(p.isPlaying));
        Assert.Same(Get<SprinklerController>("SprinklerController").driveState, Get<Image>("SprinklerButton").overrideSprite);
    }

    [Fact]
    public void PopupInfoShowsOneTextAndFadesEvenWhilePaused_InGamePopupFadesAtTheEnd()
    {
        Load("game");
        PopupInfo info = Gm.popupInfo;
        info.Show("No money");
        info.Show("Other");
        // The second Show comes while the first text is still up. The label is expected to keep
        // the first text.
        Assert.Equal("No money", info.label.text);
        Gm.Pause();
        // The fade is expected to go on though Pause has set timeScale to 0: the label is half
        // faded at 1.5 s and hidden by 2.1 s.
        EngineHost.Run(1.5f);
        Assert.InRange(info.label.color.a, 0.3f, 0.7f);
        EngineHost.Run(0.6f);
        Assert.False(info.gameObject.activeSelf);
        Gm.Play();
        Gm.Popup("FULL");
        InGamePopup popup = UnityEngine.Object.FindObjectOfType<InGamePopup>();
        EngineHost.Run(0.5f);
        // The in-game popup stays fully opaque at 0.5 s and is about half faded by 1.5 s.
        Assert.Equal(1f, popup.text.color.a);
        EngineHost.Run(1f);
        Assert.InRange(popup.text.color.a, 0.3f, 0.7f);
    }

    [Fact]
    public void RatePromptAtFirstThirdAndFifthCountsUntilRated()
    {
        Load("game");
        for (int i = 0; i < 15; i++) EventCounter.instance.Counter++;
        Assert.Equal(8, log.Count(m => m == "Rate us window asked for"));   // 1, 3, 5, 6, 9, 10, 12, 15
        PlayerPrefs.SetInt("rateUse", 1);
        // With rateUse set to 1, raising the counter to 30 is expected to add no prompt, so the
        // count stays at 8.
        EventCounter.instance.Counter = 30;
        Assert.Equal(8, log.Count(m => m == "Rate us window asked for"));
    }

    [Fact]
    public void CheatsMenuTeleportsThePlayer_ResetReloadsTheScene()
    {
        Load("game");
        // One Step lets the scene's start-up run. The cheats menu is then expected to be absent
        // until CheatsButton creates it.
        EngineHost.Step();
        Assert.Null(Go("CheatsMenu"));
        Click("CheatsButton");
        Click("ToLake");
        EngineHost.Step();
        Assert.Equal(new Vector3(300f, 0f, 300f), Gm.playerTransform.position);
        Click("Close");
        Assert.Null(Go("CheatsMenu"));
        GameManager before = Gm;
        // Pressing ResetObject is expected to reload the game scene: a new GameManager instance
        // appears and the active scene is still "game".
        CrossPlatformInputManager.SetButtonDown("ResetObject");
        EngineHost.Run(0.1f);
        Assert.NotSame(before, Gm);
        Assert.Equal("game", EngineHost.ActiveScene);
    }

    [Fact]
    public void J19_AdsStartFetchShowAndOpenTheTestSuiteOnRequest()
    {
        Load("menu");
        // Loading the menu is expected to log exactly two Ads lines, in this order.
        Assert.Equal(new[] { "Ads: start YOUR_HEYZAP_PUBLISHER_ID options 0", "Ads: interstitial fetch" }, log.Where(m => m.StartsWith("Ads")));
        var ads = new GameObject("TestAds");
        // The component is added to an inactive object, so its start-up runs only on
        // SetActive(true), after test_ads is set.
        ads.SetActive(false);
        ads.AddComponent<GMHZ_Init>().test_ads = true;
        ads.SetActive(true);
        Assert.Contains("Ads: mediation test suite asked for", log);
        myAdController._AdController.ShowAD();
        Assert.Contains("Ads: interstitial show", log);
    }

    static string Png(string dir, string name, int w)
    {
        // Builds a 33-byte file whose first eight bytes are fixed. The width is written at byte
        // 16, in reversed BitConverter order. Returns the file's URI, which is used as the
        // banner's address in the list.
        var b = new byte[33];
        new byte[] { 0x89, 80, 78, 71, 13, 10, 26, 10 }.CopyTo(b, 0);
        BitConverter.GetBytes(w).Reverse().ToArray().CopyTo(b, 16);
        File.WriteAllBytes(Path.Combine(dir, name), b);
        return new Uri(Path.Combine(dir, name)).AbsoluteUri;
    }

    [Fact]
    public void BannerFromTheServerListSkipsThisAppAndOpensItsStore_NoListNoBanner()
    {
        Load("game");
        // With no banner list on disk, the canvas stays disabled after a second.
        EngineHost.Run(1f);
        Assert.False(Get<Canvas>("BannerCanvas").enabled);
        string dir = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "banners")).FullName;
        // Entries are separated by newlines, with an empty line between them, and each is "image
        // URI;package", with an optional extra field. The first entry is expected to be skipped as
        // this app, so the 640-wide image is the one shown.
        File.WriteAllText(Path.Combine(dir, "example_Default.txt"), Png(dir, "a.png", 320) + ";com.example.farm\n\n" + Png(dir, "b.png", 640) + ";com.other.game;123\n");
        Load("game");
        Canvas canvas = Get<Canvas>("BannerCanvas");
        // Polls up to 200 frames with 10 ms sleeps, about 2 s in all, and stops as soon as the
        // canvas turns on. The banner is expected to appear only after its image has loaded.
        for (int i = 0; i < 200 && !canvas.enabled; i++) { EngineHost.Step(); System.Threading.Thread.Sleep(10); }
        Assert.Equal(640, Get<CrossPromoBanner>("BannerCanvas").uiBannerImg.sprite.texture.width);
        Click("Banner");
        Assert.Contains("Application.OpenURL: market://details?id=com.other.game", log);
        // Clicking the banner opens the second entry's store page and hides the banner.
        Assert.False(canvas.enabled);
    }

    [Fact]
    public void LinksOpenTheStoreAndPublisher_F9TakesTheNextFreeScreenshot()
    {
        // The identifier and working directory are restored in finally, so later tests see their
        // usual values.
        string id = Application.identifier, cwd = Directory.GetCurrentDirectory();
        try
        {
            Application.identifier = "com.renvezo.tractorfarm";
            Load("game");
            foreach (string b in new[] { "FreeGames", "RateUs", "Site" }) Click(b);
            Assert.Contains("Application.OpenURL: market://search?q=pub:Tailspin+Labs", log);
            // Of the three buttons, two are expected to open this identifier's store page and one
            // the publisher search.
            Assert.Equal(2, log.Count(m => m == "Application.OpenURL: market://details?id=com.renvezo.tractorfarm"));
            Directory.SetCurrentDirectory(Application.persistentDataPath);
            // screenshot1.png already exists, so the two F9 presses are expected to write
            // screenshot2 and screenshot3, the next free names.
            File.WriteAllText("screenshot1.png", "");
            for (int n = 2; n <= 3; n++)
            {
                Input.PressKey("f9");
                EngineHost.Step();
                Assert.Equal(0x89, File.ReadAllBytes("screenshot" + n + ".png")[0]);   // a PNG
            }
        }
        finally { Application.identifier = id; Directory.SetCurrentDirectory(cwd); }
    }

    [Fact]
    public void J20_SpritesFaceTheViewingCamera_CamerasFollowAndFly()
    {
        Load("game");
        Transform main = Camera.main.transform, fp = Gm.playerPerson.Find("FirstPersonCamera");
        main.rotation = Quaternion.Euler(30f, 45f, 0f);
        // After 2.6 s the billboard is expected to face along the main camera's forward.
        EngineHost.Run(2.6f);
        Assert.True(Along(main.forward, Go("Billboard").transform.forward));
        Gm.playerPerson.gameObject.SetActive(true);
        fp.rotation = Quaternion.Euler(0f, -90f, 0f);
        // Once the person is active, the billboard and the filling indicator are expected to turn
        // toward the first-person camera instead.
        EngineHost.Run(2.6f);
        Assert.True(Along(fp.forward, Go("Billboard").transform.forward) && Along(fp.forward, Go("FillingIndicator").transform.forward));

        Gm.playerTransform.position = new Vector3(5f, 2f, 7f);
        EngineHost.Run(3f);
        Transform look = Go("LookAtCamera").transform, fly = Go("FlyCamera").transform;
        // After 3 s, LookAtCamera points at the player and FollowTarget has reached the player's
        // position.
        Assert.True(Along(look.forward, Gm.playerTransform.position - look.position));
        Assert.Equal(new Vector3(5f, 2f, 7f), Go("FollowTarget").transform.position);
        Input.SetAxis("Mouse X", 1f);
        Input.SetAxis("Vertical", 1f);
        EngineHost.Step();
        // One frame with Mouse X at 1 is expected to turn the fly camera to 15 degrees of yaw.
        // Vertical at 1 moves it forward past z 14.
        Assert.Equal(15f, fly.eulerAngles.y, 2);
        Assert.True(fly.position.z > 14f);
    }

    [Fact]
    public void WaterScrolls_RenderQueuesAndRoadSurfaceAreSet()
    {
        Load("game");
        EngineHost.Run(2f);
        // River is read through material. In the Renderer stub that returns the renderer's own
        // copy, and if the copy is first made here, its texture offsets are copied too. Lake is
        // read through sharedMaterial.
        Material river = Get<Renderer>("River").material, lake = Get<Renderer>("Lake").sharedMaterial;
        // Expected values follow from Time.time. If it were 2, offset is 0.2 and the river offset
        // is (0.1, 0.2). t is 0.05, giving the lake (0.04, 0.02, 0.98, 0.99).
        float offset = Time.time * 0.1f, t = Time.time / 20f * 0.5f;
        Assert.Equal(new Vector2(offset * 0.5f, offset), river.GetTextureOffset("_MainTex"));
        Assert.Equal(new Vector4(0.8f * t, 0.4f * t, 1f - 0.4f * t, 1f - 0.2f * t), lake.GetVector("_WaveOffset"));
        // The glass renderer's two materials are expected to have render queues 3000 and 3100, in
        // this order.
        Assert.Equal(new[] { 3000, 3100 }, Get<Renderer>("Glass").sharedMaterials.Select(m => m.renderQueue));
        Material road = Go("RoadMarker").transform.Find("Surface").GetComponent<Renderer>().sharedMaterial;
        // The road marker's surface is expected to use a cloned material at half alpha.
        Assert.Equal("surfaceMaterial(Clone)", road.name);
        Assert.Equal(0.5f, road.color.a);
    }

    [Fact]
    public void NightSwapsInTheNightCullDistancesAndFarPlane()
    {
        Load("game");
        Camera camera = Camera.main;
        var dayNight = Get<DayNightController>("DayNight");
        // Layer 8's cull distance starts at the day value of 150.
        Assert.Equal(150f, camera.layerCullDistances[8]);
        foreach (var (hour, far) in new[] { (17.99f, 220f), (6f, 150f) })
        {
            dayNight.timeOfDay = hour;
            // Setting the hour and running 5.1 s swaps in 220 for the far plane and layer 8 at
            // 17.99, and back to 150 at 6.
            EngineHost.Run(5.1f);
            Assert.True(camera.farClipPlane == far && camera.layerCullDistances[8] == far);
        }
    }

    [Fact]
    public void TerrainGivesItsMainLayer_WaypointLandsOnTheGround()
    {
        Load("game");
        Assert.Equal(0f, Go("CowWaypoint").transform.position.y, 3);
        TerrainData data = Terrain.activeTerrain.terrainData;
        data.terrainLayers = new TerrainLayer[3];
        data.SetAlphamaps(8, 8, new float[,,] { { { 0.2f, 0.1f, 0.7f } } });
        // This is the centre of texel (8, 8) on a 1000-wide terrain whose corner is at -500. For
        // example, with alphamapWidth 512, x = -500 + 8.5·1000/512 ≈ -483.4.
        Vector3 at = new Vector3(-500f + 8.5f * 1000f / data.alphamapWidth, 0f, -500f + 8.5f * 1000f / data.alphamapHeight);
        Assert.Equal(new[] { 0.2f, 0.1f, 0.7f }, TerrainSurface.GetTextureMix(at));
        // Of the weights 0.2, 0.1 and 0.7, the main layer is index 2, the largest. Near the
        // corner, the texel keeps layer 0.
        Assert.Equal(2, TerrainSurface.GetMainTexture(at));
        Assert.Equal(0, TerrainSurface.GetMainTexture(new Vector3(-499f, 0f, -499f)));
    }

    [Fact]
    public void BreakersKnockDownFencesAndTrees_ForestGetsLogsAndRopeZones()
    {
        Load("game");
        Collider blade = Body("Blade", "Breaker");
        blade.transform.position = new Vector3(3f, 0f, 4f);
        Send("Fence", blade);
        Send("Fence", blade);
        // A second hit by the breaker must not add another Rigidbody.
        Assert.Single(Go("Fence").GetComponents<Rigidbody>());
        Assert.True(Get<Rigidbody>("Fence").velocity == (Go("Fence").transform.position - blade.transform.position).normalized * 5f);   // 500 away from the breaker, 100 kg

        int closed = 0;
        Get<Button>("WinchClose").onClick.AddListener(() => closed++);
        Collider tree = Go("Trees").transform.Find("Tree").GetComponent<Collider>();
        Send("WinchHand", tree);
        Send("WinchHand", tree);
        // The second contact with the tree is expected not to close the winch again.
        Assert.Equal(1, closed);
        // The captured tree gets a 2000 kg body and the tree-break sound plays.
        Assert.True(tree.GetComponent<Rigidbody>().mass == 2000f && Gm.treeBreak.isPlaying);
        Assert.All(new[] { "Stump", "Branch" }, n => Assert.Same(tree.transform, Go(n).transform.parent));   // every sibling
        EngineHost.Run(5.1f);
        // After 5.1 s the tree's Rigidbody and Collider are expected to be removed.
        Assert.True(tree.GetComponent<Rigidbody>() == null && tree.GetComponent<Collider>() == null);

        Transform forest = Go("Forest").transform;   // every tree cube but the last child gets a log and a rope zone
        Assert.Equal(new[] { 2, 2, 0 }, Enumerable.Range(0, 3).Select(i => forest.GetChild(i).childCount));
    }

    [Fact]
    public void PlayerZonesHideTheMarkerSetDirtAndEndTheGame()
    {
        Load("game");
        Collider cow = Body("Cow");
        // Entering the target marker hides its mesh, and leaving shows it again.
        Send("TargetMarker", Player);
        Assert.False(Get<MeshRenderer>("TargetMarker").enabled);
        Send("TargetMarker", Player, "OnTriggerExit");
        Assert.True(Get<MeshRenderer>("TargetMarker").enabled);
        foreach (string zone in new[] { "Dirt", "Snow" })
        {
            Send(zone, cow);
            // Only the player's collider sets inDirt; a cow's entry leaves it false.
            Assert.False(Gm.inDirt);
            Send(zone, Player);
            Assert.True(Gm.inDirt);
            Send(zone, Player, "OnTriggerExit");
            Assert.False(Gm.inDirt);
        }
        // The barrier is only checked to take an enter and an exit without error.
        Send("Barrier", Player);
        Send("Barrier", Player, "OnTriggerExit");
        foreach (string zone in new[] { "Cliff", "Abyss" })
        {
            // The scene is reloaded for each zone, because the first game over pauses and shows
            // the lose screen.
            Load("game");
            Send(zone, Body("Cow"));
            Assert.False(Gm.taskController.lose_screen.activeSelf);
            Send(zone, Player);
            Assert.True(Gm.taskController.lose_screen.activeSelf && Time.timeScale == 0f);
        }
    }

    [Fact]
    public void SpentEffectSwitchesOffOrIsDestroyed_TowSoundStopsAfterItsTime()
    {
        Load("game");
        GameObject smoke = Go("Smoke");
        EngineHost.Run(1f);
        Assert.True(smoke.activeSelf);
        smoke.GetComponent<ParticleSystem>().Stop();
        EngineHost.Run(0.6f);
        // With the ParticleSystem stub, IsAlive turns false at Stop. Within 0.6 s the effect
        // object is expected to be deactivated.
        Assert.False(smoke.activeSelf);
        smoke.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = false;
        smoke.SetActive(true);
        EngineHost.Run(0.6f);
        // With OnlyDeactivate off, the object is expected to be destroyed. The null comparison
        // relies on UnityEngine.Object's equality for destroyed objects.
        Assert.True(smoke == null);

        var sounds = Get<PlayerAnimSounds>("AnimSounds");
        AudioSource source = AudioManager.instance.soundSource;
        // Each tow sound plays the "hydraulic" clip for its own time, 1 s or 10 s. It must still
        // play 0.1 s before that time and be stopped 0.1 s after it.
        foreach (var (play, time) in new[] { ((Action)sounds.PlayTowSound, 1f), (sounds.PlayLongTowSound, 10f) })
        {
            play();
            Assert.Equal("hydraulic", source.clip.name);
            EngineHost.Run(time - 0.1f);
            Assert.True(source.isPlaying);
            EngineHost.Run(0.2f);
            Assert.False(source.isPlaying);
        }
    }

    [Fact]
    public void J21_HelpersForCallers()
    {
        var map = new MultiKeyDictionary<string, int, float>();
        map["a"][1] = 2f;
        // The first indexer gives an inner map for "a". ContainsKey is true only when both keys
        // are present.
        Assert.True(map.ContainsKey("a", 1) && !map.ContainsKey("a", 2) && !map.ContainsKey("b", 1));

        var qs = new QuaternionSerializer(Quaternion.identity);
        qs.Fill(Quaternion.Euler(10f, 20f, 30f));
        Assert.Equal(Quaternion.Euler(10f, 20f, 30f), qs.Q);
        Assert.Equal(new Vector3(1f, 2f, 3f), new Vector3Serializer(new Vector3(1f, 2f, 3f)).V3);

        // Noise is reached by reflection in the assembly that holds PlayerData and is built with
        // one float argument. Update is then called once per frame.
        Type noiseType = typeof(PlayerData).Assembly.GetType("Noise");
        object noise = Activator.CreateInstance(noiseType, 1f), still = Activator.CreateInstance(noiseType, 0f);
        Func<object, float> next = n => (float)noiseType.GetMethod("Update").Invoke(n, null);
        float[] values = Enumerable.Range(0, 20).Select(i => { EngineHost.Step(); return next(noise); }).ToArray();
        // With 1, twenty frames give values within [-1, 1] and more than 10 distinct ones. With 0,
        // two calls give the same value.
        Assert.True(values.All(v => v >= -1f && v <= 1f) && values.Distinct().Count() > 10);
        Assert.Equal(next(still), next(still));

        var hand = new GameObject("Hand", typeof(BoxCollider)).AddComponent<HarvesterHand>();
        int changed = 0;
        hand.HandStateChanged = () => changed++;
        Collider tree = Body("Pine", "Tree");
        hand.SendMessage("OnTriggerEnter", Body("Rock"));
        hand.SendMessage("OnTriggerEnter", tree);
        // The untagged rock is ignored. The Tree-tagged collider is captured and raises
        // HandStateChanged once.
        Assert.True(hand.treeCaptured && hand.tree == tree.gameObject && changed == 1);
        hand.SendMessage("OnTriggerExit", tree);
        // Leaving the tree releases it and raises HandStateChanged a second time.
        Assert.True(!hand.treeCaptured && hand.tree == null && changed == 2);
    }
}
