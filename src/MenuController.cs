/*
 * Drives the main menu. UI callbacks store the chosen regime, scene, car type and level on this
 * component. StartGame then shows an ad, and the private LoadLevel writes the regime and level
 * into PlayerData, saves, and loads the scene. OpenLevels unlocks level buttons up to
 * PlayerData.highestLevel, or nine when openAllLevels is set. Other methods clear data, store the
 * steering choice and show the new-game or load panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    public Sprite lvl_opened;
    public Sprite lvl_completed;
    public Sprite lvl_blocked;
    public Button[] lvl_buttons;
    public GameObject levelsContainer;
    public GameObject newGameOrLoad;
    public GameObject Title;
    [SerializeField] bool openAllLevels = false;
    /// <summary>
    /// Set by the public LoadLevel(int) and used by StartGame; it is zero until a level button sets
    /// it.
    /// </summary>
    int currentLevel;
    public GameRegime gameRegime = GameRegime.Free;
    public string levelName = string.Empty;
    public CarType carType;
    public GameObject loadingScreen;

    public void SetGameRegimeFree()
    {
        gameRegime = GameRegime.Free;
    }

    public void SetGameRegimeMissions()
    {
        gameRegime = GameRegime.Missions;
    }

    void Start()
    {
        PlayerData.instance.LoadData();
        Title.SetActive(true);
    }

    void Update()
    {
    }

    /// <summary>
    /// Only the Missions regime opens the level grid; in Free the scene name is just stored.
    /// </summary>
    public void OnSceneChonsen(string sceneName)
    {
        levelName = sceneName;
        if(gameRegime == GameRegime.Missions)
            OpenLevels();
        else if(gameRegime == GameRegime.Free)
        {
        }
        
    }

    public void OpenLevels()
    {
        int levelsToOpen;
        if (openAllLevels)
        {
            levelsToOpen = 9;
        }
        else
        {
            levelsToOpen = PlayerData.highestLevel;
        }

        int i;
        // Needs lvl_buttons to hold at least levelsToOpen entries. Each unlocked button hides its
        // second child's image and shows its text.
        for (i = 0; i < levelsToOpen; i++)
        {
            lvl_buttons[i].interactable = true;
            lvl_buttons[i].gameObject.transform.GetChild(1).GetComponent<Image>().enabled = false;
            lvl_buttons[i].GetComponentInChildren<Text>().enabled = true;
        }

        // A highestLevel of zero is raised to one in PlayerData, so index highestLevel - 1 points
        // at the first button.
        if(PlayerData.highestLevel - 1 < 0)
        {
            ++PlayerData.highestLevel;

        }
        lvl_buttons[PlayerData.highestLevel - 1].interactable = true;
        lvl_buttons[PlayerData.highestLevel - 1].GetComponent<Image>().sprite = lvl_opened;

        

        lvl_buttons[0].gameObject.transform.GetChild(1).GetComponent<Image>().enabled = false;
        lvl_buttons[0].GetComponentInChildren<Text>().enabled = true;
    }

    public void SetCarType(string type)
    {
        // Enum.Parse throws if the string matches no CarType name.
        carType = (CarType)System.Enum.Parse(typeof(CarType), type);
    }

    public void StartGame()
    {
        myAdController._AdController.ShowAD();
        LoadLevel(currentLevel, levelName);
    }

    public void LoadLevel(int lvl)
    {
        currentLevel = lvl;
    }

    void LoadLevel(int lvl, string scene)
    {
        // Regime and level are written before SaveData; PlayerData.GameRegime is what in-game
        // components read to choose Free or mission behaviour.
        PlayerData.GameRegime = this.gameRegime;
        PlayerData.missionLevel = lvl;
        PlayerData.instance.SaveData();
        SceneManager.LoadScene(scene);
        loadingScreen.SetActive(true);
    }

    [ContextMenu("Clear")]
    public void ClearData()
    {
        PlayerData.instance.ClearData();
        PlayerData.instance.LoadData();
    }

    public void SetSteering(int type)
    {
        PlayerPrefs.SetInt("SteeringType", type);
        PlayerData.instance.SetSteeringType(type);
    }

    public void ShowNewGameOrLoad()
    {
        newGameOrLoad.SetActive(true);
        // The LoadGame child is hidden when the saveExist preference is missing or zero.
        if (PlayerPrefs.GetInt("saveExist", 0) == 0)
        {
            newGameOrLoad.transform.Find("LoadGame").gameObject.SetActive(false);
        }
    }
}
