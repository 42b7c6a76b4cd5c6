/*
 * Drives the upgrade screen. When enabled, it picks the car being upgraded, sets which cameras and
 * buttons show, and fills in the price and level texts. The three upgrade methods, called from
 * buttons, each spend gold on the next level of one part, raise that level, refresh the texts and
 * save. The PlayerData price tables are indexed by the car's current level, so a level is both the
 * number of upgrades bought and the index of the next price.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UpgradeController : MonoBehaviour
{
    public Button Earn;
    public MenuController menu;
    public Text moneyText;
    public Text engineText;
    public Text breaksText;
    public Text steerText;
    public Text engineLevelText;
    public Text breaksLevelText;
    public Text steerLevelText;
    public GameObject missionButton;
    public GameObject garageButton;
    public GameObject garageCamera;
    public Button engineButton;
    public Button breaksButton;
    public Button towButton;
    public GameObject startButton;
    /// <summary>
    /// Car whose levels are shown and raised; it is set only in OnEnable, so every other method
    /// relies on OnEnable having run first.
    /// </summary>
    private PlayerCar plCar;

    [Header("Camera")]
    public GameObject mainCamera;

    [Header("Camera")]
    public GameObject towCamera;

    [Header("Camera")]
    public GameObject loggingCamera;

    [Header("Camera")]
    public GameObject harvesterCamera;

    [Header("Camera")]
    public GameObject kirovetsCamera;

    [Header("Camera")]
    public GameObject uazCamera;

    [Header("Camera")]
    public GameObject krazCamera;

    [Header("Camera")]
    public GameObject fuelTruckCamera;

    [Header("Camera")]
    public GameObject loggingTractorCamera;

    [Header("Camera")]
    public GameObject mazCamera;

    void OnEnable()
    {
        // In the menu scene the car follows the menu's regime and chosen car type; in any other
        // scene it is the car of the GameManager's player.
        if (SceneManager.GetActiveScene().name == "menu")
        {
            if (menu.gameRegime == GameRegime.Free)
            {
                plCar = PlayerData.instance.GetCurrentCar();
            }
            else
            {
                plCar = PlayerData.instance.GetCarOfType(menu.carType);
            }

            // Every camera is switched off first so that only the ones chosen below end up on.
            garageCamera.SetActive(false);
            mainCamera.SetActive(false);
            towCamera.SetActive(false);
            loggingCamera.SetActive(false);
            harvesterCamera.SetActive(false);
            kirovetsCamera.SetActive(false);
            uazCamera.SetActive(false);
            krazCamera.SetActive(false);
            fuelTruckCamera.SetActive(false);
            loggingTractorCamera.SetActive(false);
            mazCamera.SetActive(false);

            // In Missions only two car types switch on a camera: Fuse shows the harvester camera
            // and Harvester the logging camera, and any other type leaves every camera off.
            if (menu.gameRegime == GameRegime.Missions)
            {
                switch (menu.carType)
                {
                    case CarType.Fuse:
                        {
                            harvesterCamera.SetActive(true);
                            break;
                        }
                    case CarType.Harvester:
                        {
                            loggingCamera.SetActive(true);
                            break;
                        }
                }
            }
            else
            {
                if (menu.gameRegime == GameRegime.Free)
                {
                    mainCamera.SetActive(true);
                    garageCamera.SetActive(true);
                    towCamera.SetActive(false);
                    loggingCamera.SetActive(false);
                    harvesterCamera.SetActive(false);
                    kirovetsCamera.SetActive(false);
                    uazCamera.SetActive(false);
                    krazCamera.SetActive(false);
                    fuelTruckCamera.SetActive(false);
                    loggingTractorCamera.SetActive(false);
                    mazCamera.SetActive(false);
                }
            }

            // The mission and start buttons show only in Missions, and the garage button and
            // garage camera only in Free; this overrides the garage camera state set above.
            missionButton.SetActive(menu.gameRegime == GameRegime.Missions ? true : false);
            garageButton.SetActive(menu.gameRegime == GameRegime.Free ? true : false);
            garageCamera.SetActive(menu.gameRegime == GameRegime.Free ? true : false);
            startButton.SetActive(menu.gameRegime == GameRegime.Missions ? true : false);
        }
        else
        {
            plCar = PlayerData.instance.GetCarOfType(GameManager.instance.playerCar.type);
        }

        UpdateValues();
    }

    /// <summary>
    /// Refreshes every text from the current gold and plCar's levels; the price shown for a part is
    /// its table entry at the current level, which is the cost of the next upgrade.
    /// </summary>
    private void UpdateValues()
    {
        moneyText.text = PlayerData.Gold.ToString();
        engineText.text = PlayerData.EngineUpgrade[plCar.engineUpgrade].ToString();
        breaksText.text = PlayerData.BreaksUpgrade[plCar.brakeUpgrade].ToString();
        steerText.text = PlayerData.SteerUpgrade[plCar.steerUpgrade].ToString();
        engineLevelText.text = plCar.engineUpgrade + "��";
        breaksLevelText.text = plCar.brakeUpgrade + "��";
        steerLevelText.text = plCar.steerUpgrade + "��";

        // A button is disabled once its level equals its table's length; with three engine prices,
        // for example, the engine button turns off at level 3.
        if (plCar.engineUpgrade == PlayerData.EngineUpgrade.Count)
            engineButton.interactable = false;
        else
            engineButton.interactable = true;

        if (plCar.brakeUpgrade == PlayerData.BreaksUpgrade.Count)
            breaksButton.interactable = false;
        else
            breaksButton.interactable = true;

        if (plCar.steerUpgrade == PlayerData.SteerUpgrade.Count)
            towButton.interactable = false;
        else
            towButton.interactable = true;
    }

    /// <summary>
    /// Looks up the price at the current level and buys only if gold covers it; with too little
    /// gold nothing happens and no message appears.
    /// </summary>
    public void UpgradeEngine()
    {
        if (plCar.engineUpgrade < PlayerData.EngineUpgrade.Count)
        {
            int cost = PlayerData.EngineUpgrade[plCar.engineUpgrade];
            if (cost <= PlayerData.Gold)
            {
                // Gold is taken before the level rises and the texts refresh, and SaveData runs
                // only after both changes.
                PlayerData.Gold -= cost;
                plCar.engineUpgrade++;
                UpdateValues();
                PlayerData.instance.SaveData();
            }
        }
    }

    /// <summary>
    /// Same steps as UpgradeEngine, using the brake level and the brake price table.
    /// </summary>
    public void UpgradeBreaks()
    {
        if (plCar.brakeUpgrade < PlayerData.BreaksUpgrade.Count)
        {
            int cost = PlayerData.BreaksUpgrade[plCar.brakeUpgrade];
            if (cost <= PlayerData.Gold)
            {
                PlayerData.Gold -= cost;
                plCar.brakeUpgrade++;
                UpdateValues();
                PlayerData.instance.SaveData();
            }
        }
    }

    /// <summary>
    /// Same steps again for the steering level; its button is the one held in towButton.
    /// </summary>
    public void UpgradeSteering()
    {
        if (plCar.steerUpgrade < PlayerData.SteerUpgrade.Count)
        {
            int cost = PlayerData.SteerUpgrade[plCar.steerUpgrade];
            if (cost <= PlayerData.Gold)
            {
                PlayerData.Gold -= cost;
                plCar.steerUpgrade++;

                UpdateValues();
                PlayerData.instance.SaveData();
            }
        }
    }

    /// <summary>
    /// Adds a fixed 50 gold, saves and shows the new total, so 120 gold becomes 170.
    /// </summary>
    private void GiveReward()
    {
        PlayerData.Gold += 50;
        PlayerData.instance.SaveData();
        moneyText.text = PlayerData.Gold.ToString(); // UPDATE MONEY
    }

    void OnDisable()
    {
        
    }

    public void EarnButton()
    {
        
    }

    void Update()
    {
        if(Earn != null)
        {
        }
    }
}
