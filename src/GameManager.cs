/*
 * The game scene's hub. Awake sets instance; Start restores the save, chooses the current car and
 * starts the pool, traffic, missions and free ride. It opens the shops, shows the station and sell
 * buttons, popups and implement GUIs, pauses and resumes play and ends the game or the mission.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Holds the scene's controllers, cars, prefabs and GUI references, which the scene builder fills
/// in before Start runs; other objects reach it through the static instance.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it can be read from any Start onward.
    /// </summary>
    public static GameManager instance;

    /// <summary>
    /// Raised at the end of ChooseCar, after playerCar, playerTransform and currentPlayerCarInfo
    /// already point at the new car.
    /// </summary>
    public event Action CarChanged;
    public event Action YouLose;

    [Header("Controllers")]
    public TaskController taskController;
    public FreeRideTaskController freeRideTaskController;
    public FieldsController fieldsController;
    public MonoPull monoPull;
    public BotController botController;
    public TextManager textManager;
    public PopupInfo popupInfo;

    [Header("Cars")]
    public CarView[] cars;
    public CarView playerCar;
    public Transform playerTransform;
    public Transform playerPerson;
    public PlayerCar currentPlayerCarInfo;
    public bool inDirt;

    [Header("Prefabs")]
    public GameObject hay;
    public GameObject cutGrass;
    public GameObject feedPackage;

    [Header("GUI")]
    public GameObject rccCanvas;
    public GameObject commonGUI;
    /// <summary>
    /// SetGUI skips indices past the end and null entries, so these arrays may be shorter than
    /// their enums or have gaps.
    /// </summary>
    public GameObject[] carsGUI;        // by CarType
    public GameObject[] trailersGUI;    // by TraktorInstrumentType
    public Transform individualHarvesterGUI;
    public Transform individualFertilizerGUI;
    public Transform individualSeederGUI;
    public Transform individualJCBGUI;
    public Text containerPricepText;
    public Text containerPigsPricepText;
    public Text containerWaterPricepText;
    public Text containerMilkTruckText;
    public GameObject lostLogMessage;
    public AudioSource treeBreak;

    [Header("Stations")]
    public Button fuelButton;
    public Button repairButton;
    public Button sellButton;
    public Button garageButton;
    public GarageMenu garageMenu;
    public Shop shop;
    public Dealer dealer;
    public WaterShop waterShop;

    /// <summary>
    /// The container the visible sell button will empty; SetSellButton sets it and SellCargo reads
    /// it.
    /// </summary>
    CargoContainer sellContainer;
    /// <summary>
    /// Latched true by EndMission; nothing in this class clears it, so a second end is ignored.
    /// </summary>
    bool missionEnded;
    bool counting;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        sellButton.onClick.AddListener(SellCargo);
        if (garageButton != null)
        {
            garageButton.onClick.AddListener(() =>
            {
                rccCanvas.SetActive(false);
                garageMenu.gameObject.SetActive(true);
            });
        }

        // LoadData restores the saved world; the cars and trailers bought, upgraded or chosen since (in
        // the menu, which writes no save file) are the running game's and stay.
        PlayerCar[] playerCars = PlayerData.instance.playerCars;
        PlayerTrailer[] playerTrailers = PlayerData.instance.playerTrailers;
        PlayerData.instance.LoadData();
        PlayerData.instance.playerCars = playerCars;
        PlayerData.instance.playerTrailers = playerTrailers;
        PlayerCar current = PlayerData.instance.GetCurrentCar();
        // If no saved car is marked current, the first owned car is chosen, so playerCars must not
        // be empty.
        ChooseCar(current != null ? current.type : PlayerData.instance.playerCars[0].type);

        monoPull.Init();
        botController.Init();
        // The counting handlers that Init adds run between these two, so a MissionCompleted raised
        // while counting comes from a reached quantity and not from CompleteMission itself.
        taskController.ItemIncremented += c => counting = true;
        taskController.Init();
        taskController.ItemIncremented += c => counting = false;
        taskController.MissionCompleted += EndMission;
        freeRideTaskController.Init();
    }

    // Ends the mission once, whether the count or the FinishMission trigger comes first.
    void EndMission()
    {
        if (missionEnded)
            return;
        // Set before CompleteMission is called, so if that call raises MissionCompleted again, the
        // reentrant EndMission returns at once. Example: quantity 2, second increment, counting
        // true, EndMission, CompleteMission, MissionCompleted, EndMission, return.
        missionEnded = true;
        // Hides every finish marker in the scene, including the free-ride ones, once any mission
        // ends.
        foreach (FinishMission finish in FindObjectsOfType<FinishMission>())
            finish.gameObject.SetActive(false);
        // Only an end caused by a reached quantity calls CompleteMission here; an end raised any
        // other way does not call it from this method.
        if (counting)
            taskController.CompleteMission();
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
            PlayerData.instance.SaveData();
    }

    void OnApplicationQuit()
    {
        PlayerData.instance.SaveData();
    }

    public void ChooseCar(CarType type)
    {
        // The cars array must hold a view of this type; otherwise Find returns null and the next
        // line throws.
        playerCar = Array.Find(cars, c => c.type == type);
        playerCar.view.SetActive(true);
        playerTransform = playerCar.view.transform;
        currentPlayerCarInfo = PlayerData.instance.GetCarOfType(type);
        // Marks exactly one PlayerCar as current, compared by reference with the entry
        // GetCarOfType returned.
        foreach (PlayerCar car in PlayerData.instance.playerCars)
            car.current = car == currentPlayerCarInfo;
        // All car GUIs are switched off first, so only the chosen car's GUI stays on.
        TurnOffCarsGUI();
        SetGUI(carsGUI, (int)type, true);
        if (CarChanged != null)
            CarChanged();
    }

    public void Play()
    {
        Time.timeScale = 1f;
    }

    public void Pause()
    {
        // With timeScale 0, Time.deltaTime is 0, so code that steps by it, such as
        // DayNightController's clock, stands still until Play.
        Time.timeScale = 0f;
    }

    public void Popup(string text)
    {
        // The popup appears 3 units above the player car's position at the moment of the call.
        MonoPull.Instance.Pop("Popup").GetComponent<InGamePopup>()
            .Show(playerTransform.position + Vector3.up * 3f, Color.white, text);
    }

    public void GameOver()
    {
        taskController.lose_screen.SetActive(true);
        if (YouLose != null)
            YouLose();
        Pause();
    }

    public void SetSellButton(bool show, CargoContainer container)
    {
        sellContainer = container;
        sellButton.gameObject.SetActive(show);
    }

    void SellCargo()
    {
        // The cargo's value is counted before its capacity is zeroed.
        PlayerData.Gold += fieldsController.CountCargoValue(sellContainer);
        sellContainer.ContainerCapacity = 0;
        SetSellButton(false, null);
    }

    public void SetFuelInteractionButton(bool show, string text, UnityAction action, bool interactable, bool hideOnClick)
    {
        SetInteractionButton(fuelButton, show, text, action, interactable, hideOnClick);
    }

    public void SetRepairInteractionButton(bool show, string text, UnityAction action, bool interactable, bool hideOnClick)
    {
        SetInteractionButton(repairButton, show, text, action, interactable, hideOnClick);
    }

    void SetInteractionButton(Button button, bool show, string text, UnityAction action, bool interactable, bool hideOnClick)
    {
        button.gameObject.SetActive(show);
        // Listeners are cleared on every call, even when hiding, so an action from an earlier
        // station never carries over to the next one.
        button.onClick.RemoveAllListeners();
        if (!show)
            return;
        button.GetComponentInChildren<Text>().text = text;
        button.interactable = interactable;
        button.onClick.AddListener(action);
        if (hideOnClick)
            button.onClick.AddListener(() => button.gameObject.SetActive(false));
    }

    public void SetShop(bool show)
    {
        SetPanel(shop.gameObject, show);
    }

    public void SetDealer(bool show)
    {
        SetPanel(dealer.gameObject, show);
    }

    public void SetWaterShop(bool show)
    {
        SetPanel(waterShop.gameObject, show);
    }

    void SetPanel(GameObject panel, bool show)
    {
        panel.SetActive(show);
        // A shop panel and the driving canvas are never shown together, and play is paused exactly
        // while the panel is open.
        rccCanvas.SetActive(!show);
        if (show)
            Pause();
        else
            Play();
    }

    public void SetHomeStore(ShopCargo cargo)
    {
        cargo.SeedsBought = false;
        cargo.FertilizerBought = false;
        // Unity's bool conversion of a component is false for an unassigned or destroyed one, so
        // the counter is skipped when there is no task controller.
        if (taskController)
            taskController.DeliveredToHomeStore++;
    }

    public void SetOnTrailersGUI(TraktorInstrumentType type)
    {
        SetOffTrailersGUI();
        SetGUI(trailersGUI, (int)type, true);
    }

    public void SetOffTrailersGUI()
    {
        for (int i = 0; i < trailersGUI.Length; i++)
            SetGUI(trailersGUI, i, false);
    }

    public void TurnOffCarsGUI()
    {
        for (int i = 0; i < carsGUI.Length; i++)
            SetGUI(carsGUI, i, false);
    }

    static void SetGUI(GameObject[] guis, int index, bool active)
    {
        if (index < guis.Length && guis[index] != null)
            guis[index].SetActive(active);
    }

    public void TutorialCompleted()
    {
        PlayerData.instance.TutorialCompleted();
        // Saved at once, so the tutorial is marked done even if the game later quits without a
        // save.
        PlayerData.instance.SaveData();
    }
}
