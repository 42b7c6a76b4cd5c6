// The menu scene, built in code: the start screen, steering and game-mode choice, new game or load, the
// mission levels, the upgrade panel, the car and trailer garages with their preview models and cameras.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static SceneKit;

public static class MenuScene
{
    /// <summary>
    /// The order matters: Build assigns cams by index to the upgrade controller's camera fields,
    /// and index 0 becomes the main camera.
    /// </summary>
    static readonly string[] cameraNames = { "Main Camera", "GarageCamera", "TowCamera", "LoggingCamera", "HarvesterCamera",
        "KirovetsCamera", "UazCamera", "KrazCamera", "FuelTruckCamera", "LoggingTractorCamera", "MazCamera" };

    public static void Build()
    {
        new GameObject("PlayerData", typeof(PlayerData));
        new GameObject("AdController", typeof(myAdController), typeof(GMHZ_Init));
        new GameObject("EventCounter", typeof(EventCounter));
        // Every camera is created at the origin; only the first stays active and tagged, and the
        // rest are switched off.
        GameObject[] cams = cameraNames.Select(n => Obj(n, null, Vector3.zero, typeof(Camera))).ToArray();
        cams[0].tag = "MainCamera";
        foreach (GameObject c in cams.Skip(1)) c.SetActive(false);
        // Each list keeps the order of the names; the garages use these lists as their CarList.
        List<GameObject> cars = Models("CarPreviews", "Traktor", "Harvester", "JCB");
        List<GameObject> trailers = Models("TrailerPreviews", "PricepContainer", "Mixer", "WaterPricep", "TentPricep");

        Transform canvas = Obj("Canvas", null, Vector3.zero, typeof(Canvas), typeof(MenuController)).transform;
        var menu = canvas.GetComponent<MenuController>();
        menu.lvl_opened = new Sprite { name = "lvl_opened" };
        menu.lvl_completed = new Sprite { name = "lvl_completed" };
        menu.lvl_blocked = new Sprite { name = "lvl_blocked" };
        menu.Title = Obj("Title", canvas);
        // Panel and Btn here resolve to MenuScene's own methods rather than SceneKit's, so every
        // panel starts inactive and buttons carry no label text.
        GameObject steering = Panel("ChooseSteering", canvas), mode = Panel("ChooseGameMode", canvas);
        GameObject newOrLoad = menu.newGameOrLoad = Panel("NewGameOrLoad", canvas);
        GameObject levels = menu.levelsContainer = Panel("Levels", canvas);
        menu.loadingScreen = Panel("Loading", canvas);
        GameObject upgrades = Panel("Upgrades", canvas, typeof(UpgradeController));
        GameObject garage = Panel("Garage", canvas, typeof(GarageMenu));
        GameObject trailerGarage = Panel("GarageTrailers", canvas, typeof(GarageTrailerMenu));

        var next = Btn("Next", canvas).gameObject.AddComponent<ChooseNextMenu>();
        next.chooseSteering = steering;
        next.chooseGameMode = mode;
        for (int i = 0; i < 3; i++)
        {
            // The loop variable is copied so that each lambda captures its own value, 0 to 2;
            // capturing i would leave all three seeing 3.
            int type = i;
            // Listeners run in the order they were added: set the steering, hide this panel, then
            // show the mode choice.
            Btn("Steering" + i, steering.transform, () => menu.SetSteering(type), () => steering.SetActive(false), () => mode.SetActive(true));
        }
        Btn("Free", mode.transform, menu.SetGameRegimeFree, () => menu.OnSceneChonsen("game"), menu.ShowNewGameOrLoad);
        // Missions opens the level list, while Free goes on to the new-or-load choice.
        Btn("Missions", mode.transform, menu.SetGameRegimeMissions, () => levels.SetActive(true), () => menu.OnSceneChonsen("game"));
        // NewGame clears the data before opening the garage; LoadGame opens it with the data kept.
        Btn("NewGame", newOrLoad.transform, menu.ClearData, () => garage.SetActive(true));
        Btn("LoadGame", newOrLoad.transform, () => garage.SetActive(true));
        // a button for each career level up to 30, the highest that CompleteMission opens
        menu.lvl_buttons = new Button[GameScene.Levels.Length - 1];
        for (int i = 0; i < menu.lvl_buttons.Length; i++)
        {
            int lvl = i + 1;
            // The car is read once while building, and its string is captured for SetCarType.
            string car = GameScene.Levels[lvl].car.ToString();
            Button b = menu.lvl_buttons[i] = Btn("Level" + (i + 1), levels.transform, () => menu.LoadLevel(lvl), () => menu.SetCarType(car), () => upgrades.SetActive(true));
            // Each button starts locked: not interactable, showing the blocked sprite with its
            // number hidden, and with a Lock image on it.
            b.interactable = false;
            b.image.sprite = menu.lvl_blocked;
            Txt("Text", b.transform, (i + 1).ToString()).enabled = false;
            Obj("Lock", b.transform, Vector3.zero, typeof(Image));
        }

        var up = upgrades.GetComponent<UpgradeController>();
        up.menu = menu;
        up.Earn = Btn("Earn", upgrades.transform, up.EarnButton);
        up.moneyText = Txt("Money", upgrades.transform);
        up.engineText = Txt("EnginePrice", upgrades.transform);
        up.breaksText = Txt("BreaksPrice", upgrades.transform);
        up.steerText = Txt("SteerPrice", upgrades.transform);
        up.engineLevelText = Txt("EngineLevel", upgrades.transform);
        up.breaksLevelText = Txt("BreaksLevel", upgrades.transform);
        up.steerLevelText = Txt("SteerLevel", upgrades.transform);
        up.engineButton = Btn("EngineButton", upgrades.transform, up.UpgradeEngine);
        up.breaksButton = Btn("BreaksButton", upgrades.transform, up.UpgradeBreaks);
        up.towButton = Btn("SteerButton", upgrades.transform, up.UpgradeSteering);
        // The mission button only hides the upgrades; the garage button also opens the garage.
        up.missionButton = Btn("MissionButton", upgrades.transform, () => upgrades.SetActive(false)).gameObject;
        up.garageButton = Btn("GarageButton", upgrades.transform, () => upgrades.SetActive(false), () => garage.SetActive(true)).gameObject;
        up.startButton = Btn("StartButton", upgrades.transform, menu.StartGame).gameObject;
        // These indexes follow the order of cameraNames.
        up.mainCamera = cams[0]; up.garageCamera = cams[1]; up.towCamera = cams[2]; up.loggingCamera = cams[3];
        up.harvesterCamera = cams[4]; up.kirovetsCamera = cams[5]; up.uazCamera = cams[6]; up.krazCamera = cams[7];
        up.fuelTruckCamera = cams[8]; up.loggingTractorCamera = cams[9]; up.mazCamera = cams[10];

        var g = garage.GetComponent<GarageMenu>();
        g.Earn = Btn("Earn", garage.transform, g.EarnButton);
        g.MoneyText = Txt("Money", garage.transform);
        g.EngineText = Txt("Engine", garage.transform);
        g.BreaksText = Txt("Breaks", garage.transform);
        g.TiresText = Txt("Tires", garage.transform);
        g.LeftButton = Btn("Left", garage.transform, () => g.ClickButtonArrow(0));
        g.RightButton = Btn("Right", garage.transform, () => g.ClickButtonArrow(1));
        Button buy = Btn("Buy", garage.transform, g.ClickButtonBuy);
        // The cost text and the coin sit under the Buy button.
        g.CostText = Txt("Cost", buy.transform);
        g.CoinSpriteImage = Obj("Coin", Obj("Price", buy.transform).transform, Vector3.zero, typeof(Image)).GetComponent<Image>();
        g.cheatButton = Btn("Cheat", garage.transform, g.ClickButtonCheat).gameObject;
        Btn("Upgrades", garage.transform, () => garage.SetActive(false), () => upgrades.SetActive(true));
        Btn("Trailers", garage.transform, () => garage.SetActive(false), () => trailerGarage.SetActive(true));
        // The same GarageCamera object is also the upgrade controller's garageCamera.
        g.CameraGameObject = cams[1];
        g.CarList = cars;
        // Three entries each, index-aligned with the three car previews.
        g.SpeedList = new List<float> { 40, 30, 20 };
        g.KList = new List<float> { 2, 3, 1 };

        var t = trailerGarage.GetComponent<GarageTrailerMenu>();
        t.MoneyText = Txt("Money", trailerGarage.transform);
        t.CostText = Txt("Cost", trailerGarage.transform);
        t.EngineText = Txt("Engine", trailerGarage.transform);
        t.BreaksText = Txt("Breaks", trailerGarage.transform);
        t.TiresText = Txt("Tires", trailerGarage.transform);
        t.CoinSpriteImage = Obj("Coin", trailerGarage.transform, Vector3.zero, typeof(Image)).GetComponent<Image>();
        foreach (string n in new[] { "buy", "Left", "Right", "cheat" }) Btn(n, trailerGarage.transform);
        Btn("EarnButton", Obj("TopMenu", trailerGarage.transform).transform);
        Btn("Back", trailerGarage.transform, () => trailerGarage.SetActive(false), () => garage.SetActive(true));
        t.CarList = trailers;
        // Four factors, one for each trailer preview, in order.
        t.KList = new List<float> { 10, 20, 30, 40 };
    }

    /// <summary>
    /// Hides SceneKit.Panel inside this class: it adds only the components it is given and always
    /// leaves the object inactive.
    /// </summary>
    static GameObject Panel(string name, Transform parent, params Type[] comps)
    {
        GameObject go = Obj(name, parent, Vector3.zero, comps);
        go.SetActive(false);
        return go;
    }

    static Button Btn(string name, Transform parent, params UnityAction[] calls)
    {
        var b = Obj(name, parent, Vector3.zero, typeof(Image), typeof(Button)).GetComponent<Button>();
        // Each action is added as its own listener, in argument order, so one click runs them all
        // in that order.
        foreach (UnityAction call in calls) b.onClick.AddListener(call);
        return b;
    }

    static List<GameObject> Models(string holder, params string[] names)
    {
        // The holder stays active at the scene root, while every model under it is an inactive
        // panel with a MeshRenderer.
        Transform h = Obj(holder, null).transform;
        return names.Select(n => Panel(n, h, typeof(MeshRenderer))).ToList();
    }
}
