// Vehicle controls and HUD, ads and links, world effects and helpers (J18–J21) on the example's scenes.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class EffectsTests : GameTest
{
    static GameManager Gm { get { return GameManager.instance; } }
    static GameObject Go(string name) { return GameObject.Find(name); }
    static T Get<T>(string name) { return Go(name).GetComponent<T>(); }
    static void Click(string name) { Get<Button>(name).onClick.Invoke(); }
    static PointerEventData At(float x, float y) { return new PointerEventData(null) { position = new Vector2(x, y) }; }
    static Collider Player { get { return Gm.playerTransform.GetComponent<Collider>(); } }
    static void Enter(string zone, Collider c, string message = "OnTriggerEnter") { Go(zone).SendMessage(message, c); }

    [Fact]
    public void J18_LightsCycleOffNearFar_HornPlaysWhileHeld()
    {
        Load("game");
        Light[] lights = Get<HeadLights>("HeadLights").lights;
        Assert.All(lights, l => Assert.False(l.enabled));
        Click("LightsButton");
        Assert.All(lights, l => Assert.True(l.enabled && l.range == 30 && l.intensity == 3));
        Click("LightsButton");
        Assert.All(lights, l => Assert.True(l.enabled && l.range == 50 && l.intensity == 8));
        Click("LightsButton");
        Assert.All(lights, l => Assert.False(l.enabled));

        var horn = Get<HornButton>("HornButton");
        horn.OnPointerDown(At(0, 0));
        EngineHost.Run(0.5f);
        Assert.True(horn.GetComponent<AudioSource>().isPlaying);
        horn.OnPointerUp(At(0, 0));
        EngineHost.Step();
        Assert.False(horn.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void JoystickFloatsOnlyWhileThePersonIsOnFoot()
    {
        Load("game");
        var pad = Get<JoystickDraw>("JoystickArea");
        Image stick = pad.transform.Find("Joystick").GetComponent<Image>(), back = pad.transform.Find("Back").GetComponent<Image>();
        ((IBeginDragHandler)pad).OnBeginDrag(At(100, 100));
        Assert.False(stick.enabled || back.enabled);

        Gm.playerPerson.gameObject.SetActive(true);
        GameObject canvas = Go("PlayerCanvas");
        Assert.True(canvas.activeSelf);
        ((IBeginDragHandler)pad).OnBeginDrag(At(100, 100));
        ((IDragHandler)pad).OnDrag(At(400, 100));
        Assert.True(stick.enabled && back.enabled);
        Assert.Equal(new Vector3(200, 100, 0), stick.transform.position);
        Assert.Equal(1f, CrossPlatformInputManager.GetAxis("Horizontal"));
        ((IPointerUpHandler)pad).OnPointerUp(At(400, 100));
        Assert.False(stick.enabled || back.enabled);
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Horizontal"));
        Gm.playerPerson.gameObject.SetActive(false);
        Assert.False(canvas.activeSelf);
    }

    [Fact]
    public void HarvesterReelTogglesAnimatorTriggerAndSprite()
    {
        Load("game");
        Animator reel = UnityEngine.Object.FindObjectOfType<Harvester>().GetComponent<Animator>();
        Collider trigger = Get<Collider>("HarvesterInstrument");
        var controller = Get<HarvesterController>("HarvesterController");
        Button button = Gm.individualHarvesterGUI.Find("ReelToWorkStateButton").GetComponent<Button>();
        Assert.False(trigger.enabled);
        button.onClick.Invoke();
        Assert.True(reel.GetBool("Active") && trigger.enabled);
        Assert.Same(controller.driveState, button.image.overrideSprite);
        button.onClick.Invoke();
        Assert.False(reel.GetBool("Active") || trigger.enabled);
        Assert.Same(controller.workState, button.image.overrideSprite);
    }

    [Fact]
    public void SprinklerSpraysFromThePluggedSprayerAndStopsWhenUnplugged()
    {
        Load("game");
        GameObject sprayer = Go("UF1801_watering"), gui = Gm.individualFertilizerGUI.gameObject;
        ParticleSystem[] sprays = sprayer.GetComponentsInChildren<ParticleSystem>();
        Button plug = Gm.fieldsController.plugUnplugInstrument;
        Assert.False(gui.activeSelf);
        Gm.playerTransform.position = sprayer.transform.position + Vector3.forward * 5;
        plug.onClick.Invoke();
        Assert.Same(sprayer, Gm.fieldsController.currentInstrument.gameObject);
        Assert.True(gui.activeSelf);
        var button = Get<Button>("SprinklerButton");
        Click("SprinklerButton");
        Assert.True(sprayer.GetComponent<Animator>().GetBool("Active"));
        Assert.False(button.interactable);
        EngineHost.Run(10.1f);
        Assert.True(sprayer.GetComponent<Collider>().enabled && button.interactable);
        Assert.All(sprays, p => Assert.True(p.isPlaying));

        plug.onClick.Invoke();
        Assert.False(sprayer.GetComponent<Animator>().GetBool("Active") || gui.activeSelf);
        Assert.All(sprays, p => Assert.False(p.isPlaying));
        Assert.Same(Get<SprinklerController>("SprinklerController").workState, button.image.overrideSprite);
        EngineHost.Run(8.1f);
        Assert.False(sprayer.GetComponent<Collider>().enabled);

        // unplugged before the spray starts: it never starts
        plug.onClick.Invoke();
        EngineHost.Run(2f);
        Click("SprinklerButton");
        EngineHost.Run(3f);
        plug.onClick.Invoke();
        EngineHost.Run(10f);
        Assert.False(sprayer.GetComponent<Animator>().GetBool("Active"));
        Assert.All(sprays, p => Assert.False(p.isPlaying));
    }

    [Fact]
    public void WheelHidesAndFuelSliderDropsItsFillNearEmpty()
    {
        Load("game");
        var wheel = Get<HideSteeringWheel>("SteeringWheel");
        wheel.SetInactive();
        Assert.False(wheel.steeringWheelImage.enabled);
        wheel.SetActive();
        Assert.True(wheel.steeringWheelImage.enabled);
        var slider = Get<Slider>("FuelSlider");
        GameObject fill = slider.transform.Find("Fill Area").gameObject;
        slider.value = 0.01f;
        Assert.False(fill.activeSelf);
        slider.value = 0.5f;
        Assert.True(fill.activeSelf);
    }

    [Fact]
    public void PopupInfoShowsOneTextAndFadesEvenWhilePaused_InGamePopupFadesAtTheEnd()
    {
        Load("game");
        PopupInfo info = Gm.popupInfo;
        info.Show("No money");
        info.Show("Other");
        Assert.Equal("No money", info.label.text);
        Gm.Pause();
        EngineHost.Run(1.5f);
        Assert.InRange(info.label.color.a, 0.3f, 0.7f);
        EngineHost.Run(0.6f);
        Assert.False(info.gameObject.activeSelf);
        Gm.Play();

        Gm.Popup("FULL");
        InGamePopup popup = UnityEngine.Object.FindObjectOfType<InGamePopup>();
        EngineHost.Run(0.5f);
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
        EventCounter.instance.Counter = 30;
        Assert.Equal(8, log.Count(m => m == "Rate us window asked for"));
    }

    [Fact]
    public void CheatsMenuTeleportsThePlayer_ResetReloadsTheScene()
    {
        Load("game");
        Assert.False(Go("Cheats").transform.Find("CheatsMenu").gameObject.activeSelf);
        Click("CheatsButton");
        Click("Lake");
        EngineHost.Step();
        Assert.Equal(new Vector3(300f, 0f, 300f), Gm.playerTransform.position);
        Click("Close");
        Assert.Null(Go("CheatsMenu"));

        GameManager before = Gm;
        CrossPlatformInputManager.SetButtonDown("ResetObject");
        EngineHost.Run(0.1f);
        Assert.NotSame(before, Gm);
        Assert.Equal("game", EngineHost.ActiveScene);
    }

    [Fact]
    public void J19_AdsStartFetchAndShow()
    {
        Load("menu");
        Assert.Contains("Ads: start YOUR_HEYZAP_PUBLISHER_ID options 0", log);
        Assert.Contains("Ads: interstitial fetch", log);
        Assert.DoesNotContain("Ads: mediation test suite asked for", log);
        var ads = new GameObject("TestAds");
        ads.SetActive(false);
        ads.AddComponent<GMHZ_Init>().test_ads = true;
        ads.SetActive(true);
        Assert.Contains("Ads: mediation test suite asked for", log);
        myAdController._AdController.ShowAD();
        Assert.Contains("Ads: interstitial show", log);
    }

    static string Png(string dir, string name, int w, int h)
    {
        var b = new byte[33];
        new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(b, 0);
        BitConverter.GetBytes(w).Reverse().ToArray().CopyTo(b, 16);
        BitConverter.GetBytes(h).Reverse().ToArray().CopyTo(b, 20);
        File.WriteAllBytes(Path.Combine(dir, name), b);
        return new Uri(Path.Combine(dir, name)).AbsoluteUri;
    }

    [Fact]
    public void BannerFromTheListSkipsThisAppAndOpensItsStore()
    {
        string dir = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "banners")).FullName;
        File.WriteAllText(Path.Combine(dir, "example_Default.txt"), Png(dir, "a.png", 320, 100) + ";com.example.farm\n\n" + Png(dir, "b.png", 640, 200) + ";com.other.game;123\n");
        Load("game");
        Canvas canvas = Get<Canvas>("BannerCanvas");
        for (int i = 0; i < 200 && !canvas.enabled; i++) EngineHost.Step();
        Assert.True(canvas.enabled);
        Assert.Equal(640, Get<CrossPromoBanner>("BannerCanvas").uiBannerImg.sprite.texture.width);
        Click("Banner");
        Assert.Contains("Application.OpenURL: market://details?id=com.other.game", log);
        Assert.False(canvas.enabled);
    }

    [Fact]
    public void NoBannerListShowsNoBanner()
    {
        Load("game");
        EngineHost.Run(1f);
        Assert.False(Get<Canvas>("BannerCanvas").enabled);
    }

    [Fact]
    public void LinksOpenTheStoreAndPublisher_F9PicksTheNextFreeScreenshotName()
    {
        string id = Application.identifier, cwd = Directory.GetCurrentDirectory();
        try
        {
            Application.identifier = "com.zalteza";
            Load("game");
            Click("FreeGames");
            Click("RateUs");
            Click("Site");
            Assert.Contains("Application.OpenURL: market://search?q=pub:Fabrikam+Apps", log);
            Assert.Equal(2, log.Count(m => m == "Application.OpenURL: market://details?id=com.zalteza"));

            Directory.SetCurrentDirectory(Application.persistentDataPath);
            File.WriteAllText("screenshot1.png", "");
            var shot = UnityEngine.Object.FindObjectOfType<TakeScreenshot>();
            var count = typeof(TakeScreenshot).GetField("screenshotCount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Input.PressKey("f9");
            EngineHost.Step();
            Assert.Equal(2, count.GetValue(shot));
            Input.PressKey("f9");
            EngineHost.Step();
            Assert.Equal(3, count.GetValue(shot));
        }
        finally { Application.identifier = id; Directory.SetCurrentDirectory(cwd); }
    }
}
