// The game scene's start and GameManager's hub work (issues 3 and 4).
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test loads the "game" scene through GameTest's Load and then drives GameManager.instance
/// directly. Assertions read the scene's objects and Time.timeScale.
/// </summary>
public class CoreTests : GameTest
{
    [Fact]
    public void GameSceneStartsItsControllersWithTheCurrentCar()
    {
        Load("game");
        GameManager gm = GameManager.instance;
        // The start-up car is expected to be Traktor and to sit first in gm.cars, so its view's
        // transform is the one the manager follows as the player.
        Assert.Same(gm.cars[0].view.transform, gm.playerTransform);
        Assert.Equal(CarType.Traktor, PlayerData.instance.GetCurrentCar().type);
        Assert.NotNull(MonoPull.Instance);
        Assert.NotNull(BotController.Instance);
        // carsGUI is indexed by the CarType value cast to int, so its order must match the enum's
        // order.
        Assert.True(gm.carsGUI[(int)CarType.Traktor].activeSelf);
    }

    [Fact]
    public void ChooseCarMakesThatCarThePlayersAndRaisesCarChanged()
    {
        Load("game");
        GameManager gm = GameManager.instance;
        int changed = 0;
        // The counter is attached after Load, so only the ChooseCar call below is counted, and the
        // test expects exactly one raise.
        gm.CarChanged += () => changed++;
        gm.ChooseCar(CarType.Harvester);
        Assert.Equal(1, changed);
        Assert.Same(gm.cars[1].view.transform, gm.playerTransform);
        Assert.True(gm.currentPlayerCarInfo.current);
        // Assert.Single with a predicate checks that switching cleared the old car's current flag,
        // leaving one current car in PlayerData.
        Assert.Single(PlayerData.instance.playerCars, c => c.current);
        Assert.True(gm.carsGUI[(int)CarType.Harvester].activeSelf);
        Assert.False(gm.carsGUI[(int)CarType.Traktor].activeSelf);
    }

    [Fact]
    public void PopupFloatsOverThePlayerAndGoesBackToItsPool()
    {
        Load("game");
        GameManager.instance.Popup("FULL");
        InGamePopup popup = Object.FindObjectOfType<InGamePopup>();
        Assert.Equal("FULL", popup.text.text);
        Assert.True(popup.transform.position.y > GameManager.instance.playerTransform.position.y);
        // Running TTL plus a tenth of a second lets the popup's lifetime pass. The test then
        // expects the popup deactivated, not destroyed, so its gameObject can still be read.
        EngineHost.Run(popup.TTL + 0.1f);
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void GameOverShowsTheLoseScreenAndPauses()
    {
        Load("game");
        bool lost = false;
        GameManager.instance.YouLose += () => lost = true;
        GameManager.instance.GameOver();
        Assert.True(lost);
        Assert.True(GameManager.instance.taskController.lose_screen.activeSelf);
        // Time.timeScale at 0 is how the pause is observed here and in the shop test below.
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void StationButtonShowsItsTextAndRunsItsActionOnce()
    {
        Load("game");
        GameManager gm = GameManager.instance;
        int pressed = 0;
        // With both trailing flags true, one click is expected to run the action once and hide the
        // fuel button.
        gm.SetFuelInteractionButton(true, "REFUEL 20", () => pressed++, true, true);
        Assert.Equal("REFUEL 20", gm.fuelButton.GetComponentInChildren<Text>().text);
        // OnPointerClick goes through Button's check of isActiveAndEnabled and interactable before
        // invoking onClick, unlike the onClick.Invoke calls in other tests.
        gm.fuelButton.OnPointerClick(new PointerEventData(null));
        Assert.Equal(1, pressed);
        Assert.False(gm.fuelButton.gameObject.activeSelf);

        gm.SetRepairInteractionButton(true, "REPAIR", () => pressed++, false, false);
        gm.repairButton.OnPointerClick(new PointerEventData(null));
        // With both trailing flags false, the click is expected not to run the action, so pressed
        // stays 1.
        Assert.Equal(1, pressed);
        // Passing false with a null action is expected to hide the button.
        gm.SetRepairInteractionButton(false, "", null, false, false);
        Assert.False(gm.repairButton.gameObject.activeSelf);
    }

    [Fact]
    public void ShopPanelPausesAndHidesTheDrivingControlsUntilClosed()
    {
        Load("game");
        GameManager gm = GameManager.instance;
        gm.SetShop(true);
        Assert.True(gm.shop.gameObject.activeSelf);
        Assert.False(gm.rccCanvas.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        gm.SetShop(false);
        Assert.False(gm.shop.gameObject.activeSelf);
        Assert.True(gm.rccCanvas.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void GarageButtonOpensTheGarageAndTextPanelButtonResumesPlay()
    {
        Load("game");
        GameManager gm = GameManager.instance;
        // Invoking onClick directly skips the interactable and active checks that OnPointerClick
        // applies.
        gm.garageButton.onClick.Invoke();
        Assert.True(gm.garageMenu.gameObject.activeSelf);
        Assert.False(gm.garageButton.gameObject.activeSelf);

        // Pausing first lets the test see that the text panel's button, not the panel opening,
        // brings timeScale back to 1.
        gm.Pause();
        gm.textManager.ShowText("task");
        Assert.Equal("task", gm.textManager.text.text);
        gm.textManager.button.onClick.Invoke();
        Assert.False(gm.textManager.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void QuittingTheGameSavesGoldAndTheFreeWorld()
    {
        Load("game");
        PlayerData.Gold = 777;
        // EngineHost.Quit is expected to run the game's quit handling, which stores gold under
        // "GoldCurrent" and writes the save file under persistentDataPath.
        EngineHost.Quit();
        Assert.Equal(777, PlayerPrefs.GetInt("GoldCurrent"));
        Assert.True(File.Exists(Application.persistentDataPath + "/playerDatav0_2.dat"));
    }

    [Fact]
    public void BackgroundMusicIsNotRestartedWhileItPlays()
    {
        Load("game");
        AudioManager audio = AudioManager.instance;
        audio.PlayBackgroundClip("farm", true);
        EngineHost.Step();
        // Stopping the source first shows that asking again for the same clip starts it when it is
        // not playing.
        audio.musicSource.Stop();
        audio.PlayBackgroundClip("farm", true);
        Assert.True(audio.musicSource.isPlaying);
        audio.PlayBackgroundClip("forest", true);
        Assert.Equal("forest", audio.musicSource.clip.name);
        audio.PlaySoundClip("win", true);
        audio.StopSoundClip();
        // In the AudioSource stub, Stop clears both the Play state and the one-shot end time, so
        // isPlaying turns false at once.
        Assert.False(audio.soundSource.isPlaying);
    }
}
