// The menu jobs J1–J4 on the example's menu scene, played through its buttons.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    MenuController menu;

    public MenuTests() { Open(); }

    void Open() { Load("menu"); menu = Object.FindObjectOfType<MenuController>(); }
    /// <summary>
    /// Paths are relative to the MenuController's transform, for example "Garage/Buy/Cost", so
    /// every helper below depends on menu having been set by Open.
    /// </summary>
    Transform Ui(string path) { return menu.transform.Find(path); }
    /// <summary>
    /// This calls the listeners directly, so it fires even when the button is not interactable; the
    /// maxed-upgrade check relies on this to show that a second press buys nothing.
    /// </summary>
    void Click(string path) { Ui(path).GetComponent<Button>().onClick.Invoke(); }
    /// <summary>
    /// This reads activeSelf, the object's own flag, so a panel counts as shown even if a parent
    /// were hidden.
    /// </summary>
    bool Active(string path) { return Ui(path).gameObject.activeSelf; }
    bool On(string path) { return Ui(path).GetComponent<Button>().interactable; }
    string Text(string path) { return Ui(path).GetComponent<Text>().text; }
    static bool Shown(GameObject model) { return model.activeSelf; }
    /// <summary>
    /// This is the index of the first active model in CarList, or -1 when none is active.
    /// </summary>
    static int ShownIndex(GarageTrailerMenu t) { return t.CarList.FindIndex(Shown); }

    /// <summary>
    /// The Step after New Game runs a frame, so the garage's texts are filled in before any test
    /// reads them.
    /// </summary>
    void OpenGarage() { Click("ChooseGameMode/Free"); Click("NewGameOrLoad/NewGame"); EngineHost.Step(); }

    [Fact]
    public void J1_MissionLevelStartsTheGame()
    {
        // Setting highestLevel to 3 before opening Levels unlocks buttons 0–2, or levels 1–3; from
        // index 3 on, the lock image (child 1) is shown instead.
        PlayerData.highestLevel = 3;
        Click("Next");
        Click("ChooseSteering/Steering1");
        // Choosing Steering1 must land in both PlayerPrefs and PlayerData.steeringType.
        Assert.Equal(1, PlayerPrefs.GetInt("SteeringType"));
        Assert.Equal(1, PlayerData.steeringType);
        Click("ChooseGameMode/Missions");
        Assert.True(Active("Levels"));
        for (int i = 0; i < 9; i++)
        {
            Assert.Equal(i < 3, menu.lvl_buttons[i].interactable);
            Assert.Equal(i >= 3, menu.lvl_buttons[i].transform.GetChild(1).GetComponent<Image>().enabled);
        }
        // Index 2 is level 3, the highest level opened, which shows the lvl_opened sprite.
        Assert.Same(menu.lvl_opened, menu.lvl_buttons[2].image.sprite);
        Click("Levels/Level3");
        Click("Upgrades/StartButton");
        // The ad call is seen only through its log line, which the base class gathers into log.
        Assert.Contains("Ads: interstitial show", log);
        Assert.Equal(GameRegime.Missions, PlayerData.GameRegime);
        Assert.Equal(3, PlayerData.missionLevel);
        // The Loading panel shows at once, but the scene changes to "game" only on the next Step.
        Assert.True(Active("Loading"));
        EngineHost.Step();
        Assert.Equal("game", EngineHost.ActiveScene);
    }

    [Fact]
    public void NextOpensSteeringOnFirstRunThenGameMode()
    {
        Click("Next");
        Assert.True(Active("ChooseSteering"));
        Assert.False(Active("ChooseGameMode"));
        // The menu is reloaded without choosing a steering and without a Restart, so statics carry
        // over from the first Next press.
        SceneManager.LoadScene("menu");
        EngineHost.Step();
        // The old controller belonged to the replaced scene, so it is looked up again.
        menu = Object.FindObjectOfType<MenuController>();
        Click("Next");
        // After the reload, Next goes straight to game mode, though no steering was picked in the
        // first pass.
        Assert.False(Active("ChooseSteering"));
        Assert.True(Active("ChooseGameMode"));
    }

    void StartFreeGame() { OpenGarage(); Click("Garage/Buy"); EngineHost.Step(); }
    /// <summary>
    /// The save lives in the per-test temporary persistentDataPath, so each test starts without
    /// one.
    /// </summary>
    string SaveFile { get { return Application.persistentDataPath + "/playerDatav0_2.dat"; } }

    [Fact]
    public void LoadGameShownOnlyWithASave_NewGameClearsProgress()
    {
        Click("ChooseGameMode/Free");
        // With no save yet, Load Game stays hidden.
        Assert.False(Active("NewGameOrLoad/LoadGame"));
        StartFreeGame();
        // highestLevel is set after the free game starts, so the 5 seen after the restart comes
        // from the save kept across Quit.
        PlayerData.highestLevel = 5;
        EngineHost.Quit();
        // Restart resets the world and statics but keeps the folder, like a second launch.
        Restart();
        Open();
        Click("ChooseGameMode/Free");
        Assert.True(Active("NewGameOrLoad/LoadGame"));
        Assert.Equal(5, PlayerData.highestLevel);

        // Gold and the engine upgrade are dirtied first, so the asserts below prove New Game
        // resets them.
        PlayerData.Gold = 99;
        PlayerData.instance.playerCars[0].engineUpgrade = 4;
        Click("NewGameOrLoad/NewGame");
        EngineHost.Step();
        // New Game puts back 1500 gold, level 1 and engine upgrade 1, and deletes the save file.
        Assert.Equal(1500, PlayerData.Gold);
        Assert.Equal(1, PlayerData.highestLevel);
        Assert.Equal(1, PlayerData.instance.playerCars[0].engineUpgrade);
        Assert.True(Active("Garage"));
        Assert.False(System.IO.File.Exists(SaveFile));
        Click("Garage/Buy");
        EngineHost.Step();
        // Starting the game after the reset must not bring back the old highestLevel.
        Assert.Equal(1, PlayerData.highestLevel);
    }

    [Fact]
    public void GameStartedAfterAMenuRunStartsItsCarAndSavesItsWorld()
    {
        Click("Next");
        Click("ChooseSteering/Steering0");
        // Only the steering choice was made before quitting; the game scene is then loaded
        // directly after the restart.
        EngineHost.Quit();
        Restart();
        Load("game");
        Assert.NotNull(GameManager.instance.playerCar);
        Assert.NotEmpty(Object.FindObjectsOfType<CarAI>());
        // By the time the game scene has loaded, a non-empty save file exists.
        Assert.True(new System.IO.FileInfo(SaveFile).Length > 0);
    }

    [Fact]
    public void MenuUpgradesAndTheChosenCarReachTheGame_GarageOpensAgain()
    {
        OpenGarage();
        Click("Garage/Upgrades");
        // The engine upgrade applies to the car shown first, the Traktor: 1500 − 1000 leaves 500
        // gold and engine level 2.
        Click("Upgrades/EngineButton");
        Click("Upgrades/GarageButton");
        // Right then selects the Harvester, and that is the car the game starts with.
        Click("Garage/Right");
        Click("Garage/Buy");
        EngineHost.Step();
        GameManager gm = GameManager.instance;
        Assert.Equal(CarType.Harvester, gm.playerCar.type);
        Assert.Equal(2, PlayerData.instance.GetCarOfType(CarType.Traktor).engineUpgrade);
        Assert.Equal(500, PlayerData.Gold);

        // This runs twice to check that the in-game garage reopens after its Buy button has closed
        // it, and that the garage button comes back each time.
        for (int i = 0; i < 2; i++)
        {
            gm.garageButton.onClick.Invoke();
            EngineHost.Step();
            Assert.True(gm.garageMenu.gameObject.activeSelf);
            gm.garageMenu.transform.Find("Buy").GetComponent<Button>().onClick.Invoke();
            Assert.True(gm.garageButton.gameObject.activeSelf);
        }
    }

    [Fact]
    public void J2_GarageBrowsesBuysAndStarts()
    {
        OpenGarage();
        var garage = Object.FindObjectOfType<GarageMenu>();
        // The harvester is made unowned with price 1000 so that Buy goes through the purchase
        // path; owned cars show "GO" padded with spaces.
        PlayerCar harvester = PlayerData.instance.playerCars[1];
        harvester.bought = false;
        harvester.price = 1000;
        Assert.Equal("GO     ", Text("Garage/Buy/Cost"));
        Assert.Equal("SPEED: 44", Text("Garage/Engine"));
        // Left is off on the first car.
        Assert.False(On("Garage/Left"));
        Click("Garage/Right");
        Assert.Equal(new[] { false, true, false }, garage.CarList.Select(Shown));
        Assert.Equal("1000", Text("Garage/Buy/Cost"));
        Assert.True(garage.CoinSpriteImage.enabled);
        Assert.Equal("SPEED: 36", Text("Garage/Engine"));
        Assert.Equal("BREAKS: 6", Text("Garage/Breaks"));
        Assert.Equal("TIRES 6", Text("Garage/Tires"));
        // Fuel is lowered first to show that buying refills it.
        PlayerData.Fuel = 10;
        Click("Garage/Buy");
        Assert.True(harvester.bought);
        // 1500 − 1000 = 500 gold, and fuel and durability are both set to 100.
        Assert.Equal(500, PlayerData.Gold);
        Assert.Equal(100, PlayerData.Fuel);
        Assert.Equal(100, PlayerData.Durability);
        Assert.Equal("GO     ", Text("Garage/Buy/Cost"));
        Assert.Equal("500", Text("Garage/Money"));
        // A second press on an owned car starts the game: one ad, Free regime, and the Loading
        // panel.
        Click("Garage/Buy");
        Assert.Contains("Ads: interstitial show", log);
        Assert.Equal(GameRegime.Free, PlayerData.GameRegime);
        Assert.True(Active("Loading"));
    }

    [Fact]
    public void GarageInTheGameChoosesTheCarAndCloses()
    {
        Load("game");
        GameManager gm = GameManager.instance;
        gm.garageButton.onClick.Invoke();
        EngineHost.Step();
        gm.garageMenu.RightButton.onClick.Invoke();
        gm.garageMenu.transform.Find("Buy").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(CarType.Harvester, gm.playerCar.type);
        Assert.False(gm.garageMenu.gameObject.activeSelf || gm.garageMenu.CameraGameObject.activeSelf);
        Assert.True(gm.rccCanvas.activeSelf);
    }

    [Fact]
    public void CheatOnlyInADebugBuild()
    {
        OpenGarage();
        // The cheat buttons are shown only in a debug build, but Click fires them anyway: 1500 +
        // 10000 = 11500 gold.
        Assert.Equal(Debug.isDebugBuild, Active("Garage/Cheat"));
        Click("Garage/Trailers");
        Assert.Equal(Debug.isDebugBuild, Active("GarageTrailers/cheat"));
        Click("GarageTrailers/cheat");
        Assert.Equal(11500, PlayerData.Gold);
    }

    [Fact]
    public void J3_TrailerGarageBuysATrailer()
    {
        OpenGarage();
        // Trailer 2 is made unowned at 500; the buy button stays hidden while the owned first
        // trailer is shown.
        PlayerTrailer water = PlayerData.instance.playerTrailers[2];
        water.bought = false;
        water.price = 500;
        Click("Garage/Trailers");
        Assert.False(Active("GarageTrailers/buy"));
        // Two Right presses move from index 0 to index 2.
        Click("GarageTrailers/Right");
        Click("GarageTrailers/Right");
        Assert.Equal("500", Text("GarageTrailers/Cost"));
        Assert.Equal("SPEED: 30", Text("GarageTrailers/Engine"));
        Assert.True(Active("GarageTrailers/buy"));
        Click("GarageTrailers/buy");
        Assert.True(water.bought);
        // 1500 − 500 = 1000 gold; once bought, the cost shows GO and buy hides again.
        Assert.Equal(1000, PlayerData.Gold);
        Assert.Equal("GO     ", Text("GarageTrailers/Cost"));
        Assert.False(Active("GarageTrailers/buy"));
    }

    [Fact]
    public void TrailerGarageBrowsesBothEnds_ReopensOnTheChosenTrailer()
    {
        OpenGarage();
        Click("Garage/Trailers");
        var t = Object.FindObjectOfType<GarageTrailerMenu>();
        // last Right presses move from index 0 to the last index, where Right turns off.
        int last = PlayerData.instance.playerTrailers.Length - 1;
        for (int i = 0; i < last; i++) Click("GarageTrailers/Right");
        Assert.False(On("GarageTrailers/Right"));
        Assert.Equal(last, ShownIndex(t));
        Assert.Equal("SPEED: 40", Text("GarageTrailers/Engine"));
        // Leaving and reopening shows the last trailer again, because browsing marked it current.
        Click("GarageTrailers/Back");
        Click("Garage/Trailers");
        Assert.Equal(last, ShownIndex(t));
        Assert.True(PlayerData.instance.playerTrailers[last].current);
        for (int i = 0; i < last; i++) Click("GarageTrailers/Left");
        Assert.False(On("GarageTrailers/Left"));
        Assert.Equal(0, ShownIndex(t));
    }

    [Fact]
    public void J4_UpgradesSpendTheLevelPriceAndSave()
    {
        OpenGarage();
        Click("Garage/Upgrades");
        var up = Object.FindObjectOfType<UpgradeController>();
        // In free mode the upgrade screen shows the main and garage cameras and the garage button;
        // the mission camera, mission button and start button stay off.
        Assert.True(up.mainCamera.activeSelf && up.garageCamera.activeSelf && up.garageButton.activeSelf);
        Assert.False(up.loggingCamera.activeSelf || up.missionButton.activeSelf || up.startButton.activeSelf);
        // Engine level 1 costs 1000, and after buying, level 2 shows 1500.
        Assert.Equal("1000", Text("Upgrades/EnginePrice"));
        Click("Upgrades/EngineButton");
        Assert.Equal(500, PlayerData.Gold);
        Assert.Equal(500, PlayerPrefs.GetInt("GoldCurrent"));
        Assert.Equal(2, PlayerData.instance.playerCars[0].engineUpgrade);
        Assert.Equal("1500", Text("Upgrades/EnginePrice"));
        Assert.StartsWith("2", Text("Upgrades/EngineLevel"));
        Assert.Equal("500", Text("Upgrades/Money"));
        // With 3000 gold, brakes and steering at level 1 cost 1000 each, which leaves 1000.
        PlayerData.Gold = 3000;
        Click("Upgrades/BreaksButton");
        Click("Upgrades/SteerButton");
        Assert.Equal(1000, PlayerData.Gold);
        Assert.Equal(2, PlayerData.instance.playerCars[0].brakeUpgrade);
        Assert.Equal(2, PlayerData.instance.playerCars[0].steerUpgrade);
    }

    [Fact]
    public void MissionUpgradesShowTheMissionCarCameraAndStart()
    {
        // Level 2 is unlocked so its button can be clicked; it opens upgrades for car index 1,
        // whose brake level 3 is priced at 2000.
        PlayerData.highestLevel = 2;
        Click("ChooseGameMode/Missions");
        PlayerData.instance.playerCars[1].brakeUpgrade = 3;
        Click("Levels/Level2"); // the harvest level's car
        var up = Object.FindObjectOfType<UpgradeController>();
        Assert.True(up.loggingCamera.activeSelf && up.missionButton.activeSelf && up.startButton.activeSelf);
        Assert.False(up.mainCamera.activeSelf || up.garageCamera.activeSelf || up.garageButton.activeSelf);
        Assert.Equal("2000", Text("Upgrades/BreaksPrice"));
    }

    [Fact]
    public void TooLittleGoldChangesNothing_MaxedPartIsOff()
    {
        OpenGarage();
        // The car and trailer are priced at 5000 against 1500 gold, so neither purchase may go
        // through.
        PlayerData.instance.playerCars[1].bought = false;
        PlayerData.instance.playerCars[1].price = 5000;
        PlayerData.instance.playerTrailers[1].bought = false;
        PlayerData.instance.playerTrailers[1].price = 5000;
        Click("Garage/Right");
        Click("Garage/Buy");
        Click("Garage/Trailers");
        Click("GarageTrailers/Right");
        Click("GarageTrailers/buy");
        Assert.False(PlayerData.instance.playerCars[1].bought || PlayerData.instance.playerTrailers[1].bought);
        Assert.Equal("5000", Text("GarageTrailers/Cost"));
        Click("GarageTrailers/Back");
        // Going back to car 0 lets the upgrade screen be tested on the Traktor.
        Click("Garage/Left");
        Click("Garage/Upgrades");
        // With 500 gold, the 1000 engine upgrade is refused and nothing changes.
        PlayerData.Gold = 500;
        Click("Upgrades/EngineButton");
        Assert.Equal(500, PlayerData.Gold);
        Assert.Equal(1, PlayerData.instance.playerCars[0].engineUpgrade);

        PlayerData.Gold = 20000;
        // Steering at level 10 costs 20000 − 13000 = 7000 and reaches 11, where its button turns
        // off.
        PlayerData.instance.playerCars[0].steerUpgrade = 10;
        Click("Upgrades/SteerButton");
        Assert.Equal(13000, PlayerData.Gold);
        Assert.False(On("Upgrades/SteerButton"));
        Click("Upgrades/SteerButton"); // pressed again when maxed: nothing is bought
        Assert.Equal((13000, 11), (PlayerData.Gold, PlayerData.instance.playerCars[0].steerUpgrade));
        // The saved gold in PlayerPrefs matches after the refused press, while the other parts
        // stay buyable.
        Assert.Equal(13000, PlayerPrefs.GetInt("GoldCurrent"));
        Assert.True(On("Upgrades/EngineButton"));
    }
}
