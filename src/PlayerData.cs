/*
 * Keeps the player's progress in one MonoBehaviour that survives scene loads, mostly in static
 * fields so other code can read them without a reference. Gold, highest level and the main
 * tutorial flag go to PlayerPrefs. Everything else is written to a BinaryFormatter file under
 * Application.persistentDataPath. Awake runs LoadData once. LoadData treats the "GoldCurrent" key
 * as the sign of an earlier save: without it defaults are built, with it the file is read. In the
 * "game" scene, in Free regime and with a GameManager present, the file also restores feeders,
 * paddock, trailers, pigs, hay, cut grass and feed. SaveData writes the file only under that same
 * scene and regime test, taking a snapshot of the live scene objects.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;
using UnityEngine.SceneManagement;
using System.Linq;

public class PlayerData : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the first PlayerData; any later copy destroys itself, so SetSteeringType and
    /// the save code can rely on this one object.
    /// </summary>
    public static PlayerData instance;
    /// <summary>
    /// Raised from the Fuel setter on every assignment, even when the value does not change.
    /// </summary>
    public static event Action FuelChanged;
    /// <summary>
    /// Initialize and LoadBinaryFile assign through this property rather than the field, so
    /// FuelChanged listeners are told about loaded values too.
    /// </summary>
    public static float Fuel
    {
        get { return fuel; }
        set
        {
            fuel = value;
            if (FuelChanged != null)
            {
                FuelChanged();
            }
        }
    }

    /// <summary>
    /// Raised from the Durability setter on every assignment, in the same way as FuelChanged.
    /// </summary>
    public static event Action DurabilityChanged;
    public static float Durability
    {
        get { return durability; }
        set
        {
            durability = value;
            if (DurabilityChanged != null)
            {
                DurabilityChanged();
            }
        }
    }

    /// <summary>
    /// Only GameRegime.Free lets SaveData write the binary file and lets LoadBinaryFile rebuild
    /// scene objects.
    /// </summary>
    public static GameRegime GameRegime { get; set; }

    /// <summary>
    /// LoadData writes the backing field gold directly, so loading a saved amount does not raise
    /// GoldChanged; only assignments through this property do.
    /// </summary>
    public static int Gold
    {
        get { return gold; }
        set
        {
            gold = value;
            if (GoldChanged != null)
            {
                GoldChanged();
            }
        }
    }

    public static int playerLevel;
    public static int missionLevel;
    /// <summary>
    /// Saved both in PlayerPrefs and in the binary file; LoadData keeps the larger of the two.
    /// </summary>
    public static int highestLevel;
    public int paddockPigsCount;
    public int paddockHayCount;
    public float feedersFillingLevel;
    public float waterPricepFilling;
    public int pricepFeedCount;
    public int pricepPigsCount;
        
    public float waterTanksFillingLevel;

    /// <summary>
    /// Kept only in the binary file, so it is persisted only when SaveData runs in the "game" scene
    /// in Free regime.
    /// </summary>
    public static int steeringType;
    // Status of ended tutorial
    public static int tutorialCompleted;
    /// <summary>
    /// Stored in GameData under the name tutorialCompletedLogging and copied back from it on load.
    /// </summary>
    public static int tutorialCompletedTimber;
    public static int tutorialCompletedTow;
    public static int menuSteeringChoose;

    /// <summary>
    /// A plain public static delegate rather than an event, so any code can invoke or overwrite it,
    /// not only subscribe.
    /// </summary>
    public static Action GoldChanged;
    /// <summary>
    /// Shared by all three tutorial methods, so a listener cannot tell which tutorial was finished.
    /// </summary>
    public static Action TutorialComplitedEvent;
    public bool goToUpgradeMenuFlag;

    //Player game data
    public PlayerCar[] playerCars;
    public PlayerTrailer[] playerTrailers;

    /// <summary>
    /// After a save this holds what fieldsController.SaveFields left in it; Initialize resets it to
    /// an empty list.
    /// </summary>
    public List<FieldInformation> fieldInfos;

    /// <summary>
    /// Cache of car transforms taken on the last save in the "game" scene; a save from the "menu"
    /// scene copies these cached values into the file instead.
    /// </summary>
    public Vector3Serializer[] carPositions;
    public QuaternionSerializer[] carRotations;
    /// <summary>
    /// References to spawned objects, filled while loading. Clearing them in LoadBinaryFile drops
    /// the references but does not destroy the objects.
    /// </summary>
    public List<GameObject> hay;
    public List<GameObject> cutGrass;
    public List<GameObject> feed;
    public List<GameObject> pigs;
    /// <summary>
    /// Cache of transforms taken on the last save in the "game" scene, used the same way as
    /// carPositions.
    /// </summary>
    public List<Vector3Serializer> hayPositions;
    public List<QuaternionSerializer> hayRotations;
    public List<Vector3Serializer> cutGrassPositions;
    public List<QuaternionSerializer> cutGrassRotations;
    public List<Vector3Serializer> feedPositions;
    public List<QuaternionSerializer> feedRotations;

    /// <summary>
    /// Read from the file on load, but SaveToBinaryFile always writes 0; the selected car is found
    /// through PlayerCar.current by GetCurrentCar.
    /// </summary>
    public static int currentCar;

    /// <summary>
    /// Set by Initialize to the first car's starting tank volume; loading from the file does not
    /// change it.
    /// </summary>
    public static float MaxFuel;
    private static float fuel;

    public static float MaxDurability;
    private static float durability;

    private static int gold;

    /// <summary>
    /// Appended directly to Application.persistentDataPath, so the leading slash acts as the path
    /// separator.
    /// </summary>
    private string savePath = "/playerDatav0_2.dat";

    // Уровни улучшений

    public static Dictionary<int, int> EngineUpgrade = new Dictionary<int, int>()
    {
        {1, 1000},
        {2, 1500},
        {3, 2000},
        {4, 2500},
        {5, 3000},
        {6, 3500},
        {7, 4000},
        {8, 5000},
        {9, 6000},
        {10, 7000},
        {11, 10000}
    };
    
    /// <summary>
    /// Holds the same level-to-value table as EngineUpgrade and SteerUpgrade, with keys 1 to 11.
    /// Reading a key outside that range with the indexer throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<int, int> BreaksUpgrade = new Dictionary<int, int>()
    {
        {1, 1000},
        {2, 1500},
        {3, 2000},
        {4, 2500},
        {5, 3000},
        {6, 3500},
        {7, 4000},
        {8, 5000},
        {9, 6000},
        {10, 7000},
        {11, 10000}
    };
        
    public static Dictionary<int, int> SteerUpgrade = new Dictionary<int, int>()
    {
        {1, 1000},
        {2, 1500},
        {3, 2000},
        {4, 2500},
        {5, 3000},
        {6, 3500},
        {7, 4000},
        {8, 5000},
        {9, 6000},
        {10, 7000},
        {11, 10000}
    };
        
    /// <summary>
    /// The first PlayerData becomes the persistent singleton and loads data; copies created when a
    /// scene with this object loads again are destroyed.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            // Marked to survive scene loads before anything else uses it, so state loaded next is
            // not lost on the next scene change.
            DontDestroyOnLoad(gameObject);
            instance = this;
            goToUpgradeMenuFlag = false;
            // Runs before Awake of later objects only if Unity happens to order it so; subscribers
            // to the change events that attach after this call miss the load-time notifications.
            LoadData();
            goToUpgradeMenuFlag = false;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Загрузка данных
    public void LoadData()
    {
        Debug.Log("Load data");
        
        // The key is missing on a first run and after ClearData, because PlayerPrefs.DeleteAll
        // removes it.
        if (!PlayerPrefs.HasKey("GoldCurrent"))
        {
            LoadDefault();
        }
        else
        {
            // Gold is read before LoadBinaryFile because the binary file does not contain gold.
            gold = PlayerPrefs.GetInt("GoldCurrent");
            LoadBinaryFile();
            // LoadBinaryFile has just set highestLevel from the file, so the larger value wins: a
            // file value of 3 and a PlayerPrefs value of 5 leave 5.
            highestLevel = Math.Max(highestLevel, PlayerPrefs.GetInt("HighestLevel"));
            tutorialCompleted = Math.Max(tutorialCompleted, PlayerPrefs.GetInt("TutorialCompleted"));
        }
    }

    /// <summary>
    /// Nothing is written here; the defaults stay in memory only until something calls SaveData.
    /// </summary>
    void LoadDefault()
    {
        // Assigned to the field, not the Gold property, so GoldChanged is not raised.
        gold = 1500;
        playerLevel = 1;
        highestLevel = 1;
        tutorialCompleted = 0;
        menuSteeringChoose = 1;
        
        Initialize();
    }

    /// <summary>
    /// Switches the flag from 0 to 1 once and raises TutorialComplitedEvent only on that change;
    /// later calls do nothing. The flag is stored only when SaveData runs.
    /// </summary>
    public void TutorialCompleted()
    {
        if (tutorialCompleted == 0)
        {
            tutorialCompleted = 1;
            if (TutorialComplitedEvent != null)
            {
                TutorialComplitedEvent();
            }
        }
    }
    
        /// <summary>
        /// Works like TutorialCompleted, but for tutorialCompletedTimber.
        /// </summary>
        public void TutorialCompletedTimber()
    {
        if (tutorialCompletedTimber == 0)
        {
            tutorialCompletedTimber = 1;
            if (TutorialComplitedEvent != null)
            {
                TutorialComplitedEvent();
            }
        }
    }
    
            /// <summary>
            /// Works like TutorialCompleted, but for tutorialCompletedTow.
            /// </summary>
            public void TutorialCompletedTow()
    {
        if (tutorialCompletedTow == 0)
        {
            tutorialCompletedTow = 1;
            if (TutorialComplitedEvent != null)
            {
                TutorialComplitedEvent();
            }
        }
    }

    
    // Сохранение данных
    public void SaveData()
    {
        // These three PlayerPrefs values are written on every call, whatever the scene or regime.
        PlayerPrefs.SetInt("GoldCurrent", gold);
        PlayerPrefs.SetInt("HighestLevel", highestLevel);
        PlayerPrefs.SetInt("TutorialCompleted", tutorialCompleted);

        PlayerPrefs.Save();
        // Outside the "game" scene, or outside Free regime, the binary file is left as it was.
        if (SceneManager.GetActiveScene().name == "game" && GameRegime == GameRegime.Free)
        {
            SaveToBinaryFile();
        }
    }

    void OnApplicationQuit()
    {
    }

    /// <summary>
    /// Goes through the static instance, so it needs Awake to have run on some PlayerData first.
    /// </summary>
    public void SetSteeringType(int type)
    {
        steeringType = type;
        instance.SaveData();
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, not only the ones set here, and then deletes the save file.
    /// Initialize resets cars, trailers and fields, but gold, levels and tutorial flags keep their
    /// in-memory values until the next LoadData.
    /// </summary>
    [ContextMenu("Clear")]
    public void ClearData()
    {
        PlayerPrefs.DeleteAll();
        File.Delete(Application.persistentDataPath + savePath);
        Initialize();
    }
    /// <summary>
    /// Each FindObjectOfType below returns null when the scene has no such component, and reading a
    /// member from it then throws. So this needs one CowFeeder, Paddock, WaterPricep, Pricep,
    /// PigsPricep and WaterTanks in the scene.
    /// </summary>
    void SaveToBinaryFile()
    {
        PlayerPrefs.SetInt("saveExist", 1);
        // The data is serialized to memory first and written with one WriteAllBytes call, so if
        // Serialize throws, the existing file is not touched.
        using (var file = new MemoryStream())
        {
            var formatter = new BinaryFormatter();
            Debug.Log("<b>File saved at: </b>" + Application.persistentDataPath + savePath);
            // Feeder values come from whichever CowFeeder FindObjectOfType returns, while
            // LoadBinaryFile writes them back to every feeder.
            GameData data = new GameData()
            {
                playerLevel = playerLevel,
                highestLevel = highestLevel,
                steeringType = steeringType,
                tutorialCompleted = tutorialCompleted,
                tutorialCompletedLogging = tutorialCompletedTimber,
                tutorialCompletedTow = tutorialCompletedTow,
                menuSteeringChoose = menuSteeringChoose,
                cars = playerCars,
                trailers = playerTrailers,
                currentCar = 0,
                
                feederFull = FindObjectOfType<CowFeeder>().full,
                feederLevelFilling = FindObjectOfType<CowFeeder>().FillingLevel,
                feederFilling = FindObjectOfType<CowFeeder>().filling,
                
                paddockPigsCount = FindObjectOfType<Paddock>().PigsCount,
                paddockHayCount = FindObjectOfType<Paddock>().HayCount,
                
                feedersFillingLevel = FindObjectOfType<CowFeeder>().FillingLevel,
                
                waterPricepFilling = FindObjectOfType<WaterPricep>().FillingLevel,
                
                pricepFeedCount = FindObjectOfType<Pricep>().FeedCount,
                pricepPigsCount = FindObjectOfType<PigsPricep>().PigsCount,
                waterTanksFillingLevel = FindObjectOfType<WaterTanks>().FillingLevel
                
            };
            // When a fields controller exists, SaveFields runs first and fieldInfos is saved after
            // it. Otherwise the previously loaded fieldInfos is saved as it is.
            if (GameManager.instance != null && GameManager.instance.fieldsController != null)
            {
                GameManager.instance.fieldsController.SaveFields();
                data.fields = instance.fieldInfos;
            }
            else if (instance.fieldInfos != null)
            {  
                
                    data.fields = instance.fieldInfos;
            }

            // data.cars refers to the same array as playerCars, so writing Fuel and Durability
            // into the current car here still reaches the serialized data.
            PlayerCar currentCar = GetCurrentCar();
            if (currentCar != null)
            {
                GetCurrentCar().tankVolume = Fuel;
                GetCurrentCar().durability = Durability;
            }

            // In the "game" scene every cache is replaced, then refilled from the live objects
            // below.
            if (SceneManager.GetActiveScene().name == "game")
            {
                carPositions = new Vector3Serializer[playerCars.Length];
                carRotations = new QuaternionSerializer[playerCars.Length];
                hayPositions = new List<Vector3Serializer>();
                hayRotations = new List<QuaternionSerializer>();
                cutGrassPositions = new List<Vector3Serializer>();
                cutGrassRotations = new List<QuaternionSerializer>();
                feedPositions = new List<Vector3Serializer>();
                feedRotations = new List<QuaternionSerializer>();
            }

          // The arrays are sized from GameManager.instance.cars but filled by index up to
          // playerCars.Length, so the two are expected to match index for index.
          if (carPositions != null && carPositions.Length > 0)
            {
                data.carPositions = new Vector3Serializer[GameManager.instance.cars.Length];
                data.carRotations = new QuaternionSerializer[GameManager.instance.cars.Length];

                for (int i = 0; i < playerCars.Length; i++)
                {
                    if (SceneManager.GetActiveScene().name == "game")
                    {
                        data.carPositions[i] = new Vector3Serializer(GameManager.instance.cars[i].view.transform.position);
                        data.carRotations[i] = new QuaternionSerializer(GameManager.instance.cars[i].view.transform.rotation);

                        carPositions[i] = new Vector3Serializer(GameManager.instance.cars[i].view.transform.position);
                        carRotations[i] = new QuaternionSerializer(GameManager.instance.cars[i].view.transform.rotation);
                    }
                    else if (SceneManager.GetActiveScene().name == "menu")
                    {
                        data.carPositions[i] = carPositions[i];
                        data.carRotations[i] = carRotations[i];
                    }
                }
            }

            // Entered only when at least one hay object is tracked; with none, data.hayPositions
            // stays unset and loading spawns no hay.
            if (hayPositions != null && hay.Count > 0)
            {
                data.hayPositions = new List<Vector3Serializer>();
                data.hayRotations = new List<QuaternionSerializer>();

                for (int i = 0; i < hay.Count; i++)
                {
                    if (SceneManager.GetActiveScene().name == "game")
                    {
                        data.hayPositions.Add(new Vector3Serializer(hay[i].transform.position));
                        data.hayRotations.Add(new QuaternionSerializer(hay[i].transform.rotation));

                        hayPositions.Add(new Vector3Serializer(hay[i].transform.position));
                        hayRotations.Add(new QuaternionSerializer(hay[i].transform.rotation));
                    }
                    else if (SceneManager.GetActiveScene().name == "menu")
                    {
                        data.hayPositions[i] = hayPositions[i];
                        data.hayRotations[i] = hayRotations[i];
                    }
                }
            }
            
            // Works like the hay block, for cut grass.
            if (cutGrassPositions != null && cutGrass.Count > 0)
            {
                data.cutGrassPositions = new List<Vector3Serializer>();
                data.cutGrassRotations = new List<QuaternionSerializer>();

                for (int i = 0; i < cutGrass.Count; i++)
                {
                    if (SceneManager.GetActiveScene().name == "game")
                    {
                        data.cutGrassPositions.Add(new Vector3Serializer(cutGrass[i].transform.position));
                        data.cutGrassRotations.Add(new QuaternionSerializer(cutGrass[i].transform.rotation));

                        cutGrassPositions.Add(new Vector3Serializer(cutGrass[i].transform.position));
                        cutGrassRotations.Add(new QuaternionSerializer(cutGrass[i].transform.rotation));
                        Debug.Log("Скошенная трава сохранена");
                    }
                    else if (SceneManager.GetActiveScene().name == "menu")
                    {
                        data.cutGrassPositions[i] = cutGrassPositions[i];
                        data.cutGrassRotations[i] = cutGrassRotations[i];
                    }
                }
                Debug.Log(data.cutGrassPositions);
                Debug.Log(data.cutGrassRotations);
            }
            
            // Works like the hay block, for feed packages.
            if (feedPositions != null && feed.Count > 0)
            {
                data.feedPositions = new List<Vector3Serializer>();
                data.feedRotations = new List<QuaternionSerializer>();

                for (int i = 0; i < feed.Count; i++)
                {
                    if (SceneManager.GetActiveScene().name == "game")
                    {
                        data.feedPositions.Add(new Vector3Serializer(feed[i].transform.position));
                        data.feedRotations.Add(new QuaternionSerializer(feed[i].transform.rotation));

                        feedPositions.Add(new Vector3Serializer(feed[i].transform.position));
                        feedRotations.Add(new QuaternionSerializer(feed[i].transform.rotation));
                    }
                    else if (SceneManager.GetActiveScene().name == "menu")
                    {
                        data.feedPositions[i] = feedPositions[i];
                        data.feedRotations[i] = feedRotations[i];
                    }
                }
            }

            formatter.Serialize(file, data);
            File.WriteAllBytes(Application.persistentDataPath + savePath, file.ToArray());
        }
    }

    /// <summary>
    /// Without a file, defaults are built and, in the "game" scene in Free regime, written at once;
    /// with a file, values go into the statics first and scene objects are rebuilt after.
    /// </summary>
    void LoadBinaryFile()
    {
        if (File.Exists(Application.persistentDataPath + savePath))
        {
            using (var file = File.Open(Application.persistentDataPath + savePath, FileMode.Open))
            {
                var formatter = new BinaryFormatter();
                // The cast throws if the file holds anything other than a GameData graph.
                GameData data = (GameData) formatter.Deserialize(file);

                playerLevel = data.playerLevel;
                highestLevel = data.highestLevel;
                steeringType = data.steeringType;
                tutorialCompleted = data.tutorialCompleted;
                tutorialCompletedTimber = data.tutorialCompletedLogging;
                tutorialCompletedTow = data.tutorialCompletedTow;
                menuSteeringChoose = data.menuSteeringChoose;
                playerCars = data.cars;
                currentCar = data.currentCar;
                playerTrailers = data.trailers;
                
                fieldInfos = data.fields;
                
                if (SceneManager.GetActiveScene().name == "game" && GameRegime == GameRegime.Free && GameManager.instance != null)
                {
                    hay.Clear(); cutGrass.Clear(); feed.Clear(); pigs.Clear();
                    CowFeeder[] feeders = FindObjectsOfType<CowFeeder>();
                    foreach (var feeder in feeders)
                    {
                        Debug.Log(")))))))))))))))))))))))))))))))))))))))))))))))))");
                        // Every feeder gets the same saved values, because GameData holds one set
                        // of them.
                        feeder.full = data.feederFull;
                        feeder.FillingLevel = data.feederLevelFilling;
                        feeder.filling = data.feederFilling;
                    }
                    FindObjectOfType<Paddock>().PigsCount = data.paddockPigsCount;
                    FindObjectOfType<Paddock>().HayCount = data.paddockHayCount;

                    FindObjectOfType<WaterPricep>().FillingLevel = data.waterPricepFilling;
                    
                    FindObjectOfType<Pricep>().FeedCount = data.pricepFeedCount;
                    FindObjectOfType<PigsPricep>().PigsCount = data.pricepPigsCount;
                    
                    FindObjectOfType<WaterTanks>().FillingLevel = data.waterTanksFillingLevel;

                    // Pigs are spawned from the restored PigsCount, each at a random spawnPoints
                    // child. Random.Range over ints excludes its upper bound, so with 3 children
                    // it picks index 0, 1 or 2.
                    Paddock paddock = FindObjectOfType<Paddock>();
                    for (var i = 0; i < paddock.PigsCount; i++)
                    {
                        GameObject pig = Instantiate(paddock.pig, paddock.spawnPoints.GetChild(
                        UnityEngine.Random.Range(0, paddock.spawnPoints.childCount)).position, Quaternion.identity);
                        instance.pigs.Add(pig);
                    }

                }
                PlayerCar car = GetCurrentCar();
                if (car != null)
                {
                    // Assigned through the properties, so FuelChanged and DurabilityChanged fire
                    // with the loaded values.
                    Fuel = GetCurrentCar().tankVolume;
                    Durability = GetCurrentCar().durability;
                    Debug.Log("!!!!!!!!");
                }

                if (SceneManager.GetActiveScene().name == "game" && GameRegime == GameRegime.Free && GameManager.instance != null)
                    if (data.carPositions != null)
                    {
                        for (int i = 0; i < playerCars.Length; i++)
                        {
                            // Cars are matched by index: saved entry i moves
                            // GameManager.instance.cars[i].
                            GameManager.instance.cars[i].view.transform.position = data.carPositions[i].V3;
                            GameManager.instance.cars[i].view.transform.rotation = data.carRotations[i].Q;
                        }
                    }
        

                if (SceneManager.GetActiveScene().name == "game" && GameRegime == GameRegime.Free && GameManager.instance != null)
                        if (data.hayPositions != null)
                        {
                            for (int i = 0; i < data.hayPositions.Count; i++)
                            {
                                // Each saved hay transform gets a new instance of
                                // GameManager.instance.hay, and the instance is tracked again for
                                // the next save.
                                GameObject hayBale = Instantiate(GameManager.instance.hay, data.hayPositions[i].V3, data.hayRotations[i].Q);
                                hay.Add(hayBale);
                            }
                        }
                
                if (SceneManager.GetActiveScene().name == "game" && GameRegime == GameRegime.Free && GameManager.instance != null)
                        if (data.cutGrassPositions != null)
                        {
                            Debug.Log(data.cutGrassPositions.Count);
                            for (int i = 0; i < data.cutGrassPositions.Count; i++)
                            {
                                Debug.Log("Загружаем скошенную траву 3");
                                GameObject cutGrassCell = Instantiate(GameManager.instance.cutGrass, data.cutGrassPositions[i].V3, data.cutGrassRotations[i].Q);

                                cutGrass.Add(cutGrassCell);
                                
                                var generatorInstance = GameManager.instance.fieldsController;
                                // SampleHeight gives a height relative to the terrain, so the
                                // terrain's world y is added: a terrain at y 2 with a sampled
                                // height of 5 puts the cell at y 7.
                                var terrainY = generatorInstance.terrain.transform.position.y;

                                cutGrassCell.name = "cell_for_harvesting ";
                        
                                Vector3 pos = cutGrassCell.transform.position;
                                pos.y = generatorInstance.terrain.SampleHeight(cutGrassCell.transform.position) + terrainY;
                                cutGrassCell.transform.position = pos;
                                var cell = cutGrassCell.GetComponent<FieldCell>();
                                Debug.Log(cell);
                                // The restored cell is put back into the ReadyToTukMake state and
                                // bound to the first Field found, with its cut-grass visual turned
                                // on.
                                cell.ChangeStateTo(FieldState.ReadyToTukMake);
                                var field = FindObjectOfType<Field>();
                                cell.fieldRef = field;

                                cell.cutGrass.SetActive(true);

                            }
                        }
                
                
                 if (SceneManager.GetActiveScene().name == "game" && GameRegime == GameRegime.Free && GameManager.instance != null)
                        if (data.feedPositions != null)
                        {
                            for (int i = 0; i < data.feedPositions.Count; i++)
                            {
                                // Each saved feed transform gets a new instance of
                                // GameManager.instance.feedPackage, tracked for the next save.
                                GameObject feedPackage = Instantiate(GameManager.instance.feedPackage, data.feedPositions[i].V3, data.feedRotations[i].Q);
                                feed.Add(feedPackage);
                            }
                        }
            }
        }
        else
        {
            Debug.Log("777777777777");
            Initialize();

            if (SceneManager.GetActiveScene().name == "game" && GameRegime == GameRegime.Free && GameManager.instance != null)
            {
                SaveToBinaryFile();
            }
        }
    }

    /// <summary>
    /// Builds the default car and trailer lists, all marked as bought. Fuel, MaxFuel, Durability
    /// and MaxDurability are taken from the first car.
    /// </summary>
    void Initialize()
    {	
        playerCars = new PlayerCar[]
        {
            new PlayerCar(CarType.Traktor, 0, true, 100, 100, 0),
            new PlayerCar(CarType.Harvester, 0, true, 100, 100, 1000),
            new PlayerCar(CarType.JCB, 0, true, 100, 100, 0)
        };
        
        Fuel = playerCars[0].tankVolume;
        MaxFuel = Fuel;
        
        Durability = playerCars[0].durability;
        MaxDurability = Durability;

        playerTrailers = new PlayerTrailer[]
        {
            new PlayerTrailer(TraktorInstrumentType.PricepContainer,0,true,0,1),
            new PlayerTrailer(TraktorInstrumentType.Mixer,0,true,0,100),
            new PlayerTrailer(TraktorInstrumentType.WaterPricep,0,true,0,100),
            new PlayerTrailer(TraktorInstrumentType.TentPricep,0,true,0,100)
        };
        
        fieldInfos = null;
        // A fresh, empty list, so SaveToBinaryFile can store fields even before a fields
        // controller has run.
        fieldInfos = new List<FieldInformation>();
    }
    
    
    /// <summary>
    /// Returns the first car of the given type, or null when none matches. It throws if playerCars
    /// has not been set.
    /// </summary>
    public PlayerCar GetCarOfType(CarType type)
    {
        return playerCars.FirstOrDefault(car => car.type == type);
    }
    
    /// <summary>
    /// Returns the first car flagged as current, or null; callers such as the save and load code
    /// check for null before using it.
    /// </summary>
    public PlayerCar GetCurrentCar()
    {
        return playerCars.FirstOrDefault(car => car.current);
    }

    /// <summary>
    /// Goes through the Fuel property, so FuelChanged fires.
    /// </summary>
    [ContextMenu("Make fuel tank empty")]
    public void MakeTankEmpty()
    {
        Fuel = 0;
    }
}

#region My classes

/// <summary>
/// Marked Serializable so BinaryFormatter can write it inside GameData.trailers; BinaryFormatter
/// writes its private capacity fields as well.
/// </summary>
[Serializable]
public class PlayerTrailer
{
    public TraktorInstrumentType type;
    public int price;
    public bool bought;
    public bool current;
    
    private int _capacity;
    private int _maxCapacity;
    
    /// <summary>
    /// A new trailer is never current; capacity and max capacity default to 0.
    /// </summary>
    public PlayerTrailer(TraktorInstrumentType type, int price, bool bought, int capacity = 0, int maxcapacity = 0)
    {
        this.type = type;
        this.price = price;
        this.bought = bought;
        _capacity = capacity;
        _maxCapacity = maxcapacity;
        current = false;
    }
    
    public int Capacity
    {
        get { return _capacity; }
        set { _capacity = value; }
    }

    public int MaxCapacity
    {
        get { return _maxCapacity; }
        set { _maxCapacity = value; }
    }
}

#endregion
