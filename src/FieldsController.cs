/*
 * Manages the tractor's attachable instruments and the harvest bookkeeping for the farm. Awake
 * gathers the fields, the instrument components and the capacity labels. Start and the car-change
 * handler select the harvester instrument whenever the player drives a harvester. Setting
 * TraktorNearTrailer decides whether the plug button shows. That button either attaches the
 * nearest instrument through a ConfigurableJoint or detaches the current one, then raises
 * TrailerPluged or TrailerUnpluged. Harvested adds to the current car's capacity, redraws the
 * percentage label and throttles the full-harvester popup, and SaveFields copies cell states and
 * wheat heights into PlayerData.
 */
using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class FieldsController : MonoBehaviour
{
    /// <summary>
    /// Set from outside when the tractor enters or leaves an instrument's range, and every set,
    /// even to the same value, reruns the button visibility check.
    /// </summary>
    public bool TraktorNearTrailer
    {
        get { return _traktorNearTrailer; }
        set
        {
            _traktorNearTrailer = value;
            CheckIfPlayerAndTrailerCollinear();
        }
    }

    public event Action TrailerPluged;
    public event Action TrailerUnpluged;
    public event Action<TraktorInstrumentType> FieldChangedByVehicle;

    [Header("Instruments")] public Button plugUnplugInstrument;

    public Transform[] instrumentTransforms;

    public TraktorInstrumentType type;

    public Text capacityText;

    [HideInInspector] 
    public Terrain terrain;
    [HideInInspector]
    public TraktorInstrument currentInstrument;
    
    

    public PlayerTrailer CurrentTrailer
    {
        get { return _currentTrailer; }
    }

    /// <summary>
    /// Reads and writes go to the trailer chosen when an instrument was plugged in, so they need
    /// one plugged, because unplugging sets _currentTrailer to null.
    /// </summary>
    public int CurrentTrailerCapacity
    {
        get { return _currentTrailer.Capacity; }
        set { _currentTrailer.Capacity = value; }
    }

    public int CurrentTrailerMaxCapacity
    {
        get { return _currentTrailer.MaxCapacity; }
        set { _currentTrailer.MaxCapacity = value; }
    }

    [HideInInspector] public Field[] farmFields;
    private bool _traktorNearTrailer;
    /// <summary>
    /// Each flag stays true during its popup's 10-second cooldown, so the same message is not shown
    /// again in that time.
    /// </summary>
    private bool _messageFullHarvesterBlocker;
    private bool _messageEmptySeederBlocker;
    private bool _messageEmptyFertilizerBlocker;

    /// <summary>
    /// Built in Awake in the same order as instrumentTransforms, which lets FindClosestInstrument
    /// use a transform index directly as an index into this array.
    /// </summary>
    private TraktorInstrument[] _instruments;

    private Text harvesterCapacity;
    private Text fertilizerCapacity;
    private Text seededCapacity;

    private PlayerTrailer _currentTrailer;
    

    /// <summary>
    /// Touches only the first entry of farmFields, whose order comes from FindObjectsOfType, and
    /// each cell gets its seed before its state change.
    /// </summary>
    public void SetAllCellsTo(FieldState fieldState, Agriculture agriculture = Agriculture.Wheat)
    {
        var cells = farmFields[0].fieldCells;
        var xLength = cells.GetLength(0);
        var yLength = cells.GetLength(1);

        for (int x = 0; x < xLength; x++)
        {
            for (int y = 0; y < yLength; y++)
            {
                var cell = cells[x, y];
                cell.ChooseSeed(agriculture);
                cell.ChangeStateTo(fieldState);
            }
        }
    }

    public void SetFieldRequirement(TraktorInstrumentType type)
    {
        Debug.Log(type);
        farmFields[0].fieldRequiresInstrument = type;
    }

    /// <summary>
    /// Returns the first instrument with a matching type, or null when none matches.
    /// </summary>
    public TraktorInstrument GetInstrumentOfType(TraktorInstrumentType type)
    {
        Debug.Log(type);
        return _instruments.FirstOrDefault(i => i.type == type);
    }

    private void Awake()
    {
        _traktorNearTrailer = false;
        farmFields = FindObjectsOfType<Field>();

        _instruments = new TraktorInstrument[instrumentTransforms.Length];
        for (int i = 0; i < instrumentTransforms.Length; i++)
        {
            _instruments[i] = instrumentTransforms[i].GetComponent<TraktorInstrument>();
        }

        // The scene is searched only when no terrain was assigned in the Inspector.
        if (terrain == null)
        {
            terrain = FindObjectOfType<Terrain>();
        }

        ButtonUnplugInstrumentLogic();
        // Each label is the Text found under a child named ContainerPercentage of the matching GUI
        // panel held by GameManager.
        harvesterCapacity = GameManager.instance.individualHarvesterGUI.Find("ContainerPercentage").GetComponentInChildren<Text>();
        fertilizerCapacity = GameManager.instance.individualFertilizerGUI.Find("ContainerPercentage").GetComponentInChildren<Text>();
        seededCapacity = GameManager.instance.individualSeederGUI.Find("ContainerPercentage").GetComponentInChildren<Text>();

        _messageFullHarvesterBlocker = false;
        _messageEmptyFertilizerBlocker = false;
        _messageEmptySeederBlocker = false;
    }

    private void Start()
    {
        var playerInstrument = GameManager.instance.playerTransform.GetComponentInChildren<TraktorInstrument>();
        // A harvester that already carries its instrument starts with it selected, and a
        // zero-count Harvested call draws its fill label.
        if (playerInstrument &&
            playerInstrument.type == TraktorInstrumentType.Harvester)
        {
            ChangeInstrument(TraktorInstrumentType.Harvester);
            Harvested(Agriculture.Wheat,0);
        }

        // Each plug refreshes the label. Each car change clears the instrument for non-harvesters
        // or selects the harvester one, then refreshes.
        TrailerPluged += RenewContainerText;
        GameManager.instance.CarChanged += () =>
        {
            if (GameManager.instance.currentPlayerCarInfo.type != CarType.Harvester)
            {
                currentInstrument = null;
            }
            else
            {
                ChangeInstrument(TraktorInstrumentType.Harvester);
            }
            
            
            RenewContainerText();
        }; 
    }

    void RenewContainerText()
    {
        // A zero count adds nothing and skips FieldChangedByVehicle, so this call only redraws the
        // percentage.
        Harvested(Agriculture.Wheat,0);
    }

    public void ChangeInstrument(TraktorInstrumentType type)
    {
        // If this is called before this component's Awake, initialisation runs first so the lookup
        // has an array to search. A type with no instrument leaves currentInstrument null while
        // type still changes.
        if (_instruments == null)
        {
            Awake();
        }
        this.type = type;
        
        currentInstrument = _instruments.FirstOrDefault(i => i.type == type);
        

    }

    void ButtonUnplugInstrumentLogic()
    {
        plugUnplugInstrument.onClick.AddListener(UnplugOrPlugInstrument);
    }

    TraktorInstrument FindClosestInstrument()
    {
        // Linear scan for the smallest distance to the player, where ties keep the earlier index.
        float min = Single.MaxValue;
        int index = 0;
        var playerPosition = GameManager.instance.playerTransform.position;
        for (int i = 0; i < instrumentTransforms.Length; i++)
        {
            if (Vector3.Distance(playerPosition, instrumentTransforms[i].position) < min)
            {
                min = Vector3.Distance(playerPosition, instrumentTransforms[i].position);
                index = i;
            }
        }
        return _instruments[index];
    }

    public void UnplugOrPlugInstrument()
    {
        Debug.Log("@!#@#");
        // An attached instrument means this press detaches it, otherwise the nearest instrument is
        // attached.
        if (currentInstrument != null)
        {
            Debug.Log("2");
            // The collider is enabled while the instrument stands free and disabled while it is
            // attached.
            TurnAntiSpaceCollider(currentInstrument, true);

            var jointComponent = currentInstrument.GetComponent<ConfigurableJoint>();
            if (jointComponent)
            {
                jointComponent.connectedBody = null;
                jointComponent.autoConfigureConnectedAnchor = false;
                // Making the detached instrument kinematic keeps physics from moving it once the
                // joint has no connected body.
                currentInstrument.GetComponent<Rigidbody>().isKinematic = true;

                // Instruments whose name contains UF1801 are also lowered by one unit.
                if (currentInstrument.name.Contains("UF1801"))
                {
                    currentInstrument.gameObject.transform.position =
                        currentInstrument.gameObject.transform.position - Vector3.up;
                }
            }
            currentInstrument = null;
            type = TraktorInstrumentType.None;
            // GUI, trailer and button are cleared before TrailerUnpluged listeners run, so those
            // listeners see the unplugged state.
            GameManager.instance.SetOffTrailersGUI();
            _currentTrailer = null;
            plugUnplugInstrument.gameObject.SetActive(false);
            if (TrailerUnpluged != null)
            {
                TrailerUnpluged();
            }
        }
        else
        {
            
            
            currentInstrument = FindClosestInstrument();
            // Rotation is set first because the anchor offset below is computed with
            // TransformPoint in the instrument's current rotation.
            currentInstrument.gameObject.transform.rotation = GameManager.instance.playerTransform.rotation;
            var jointComponent = currentInstrument.GetComponent<ConfigurableJoint>();
            if (jointComponent)
            {
                

                // Moves the instrument so that its joint anchor, in world space, lands on the
                // player's TrailerConnectionPoint, using new position = connection point − (anchor
                // world point − current position). For example, a connection point at (0,0,-3) and
                // an instrument at (5,0,0) with its anchor at (5,0,2) give (0,0,-5).
                currentInstrument.gameObject.transform.position = GameManager.instance.playerTransform
                    .Find("TrailerConnectionPoint").position - (currentInstrument.transform.TransformPoint(jointComponent.anchor) -
                                                                currentInstrument.gameObject.transform.position);

                jointComponent.connectedBody = GameManager.instance.playerTransform.GetComponent<Rigidbody>();
                // The player's body is held kinematic while the joint attaches, and the coroutine
                // below releases it after 0.5 seconds.
                GameManager.instance.playerTransform.GetComponent<Rigidbody>().isKinematic = true;

                jointComponent.connectedAnchor = currentInstrument.jointConnectedAnchorSettings;

                currentInstrument.GetComponent<Rigidbody>().isKinematic = false;

                StartCoroutine(
                    MakeInstrumentNotKinematic(
                        GameManager.instance.playerTransform.GetComponent<Rigidbody>())
                );
            }

            Debug.Log(currentInstrument.type);
            type = currentInstrument.type;
            // The PlayerData trailer with the same type becomes the current trailer, or null if
            // there is none.
            _currentTrailer =
                PlayerData.instance.playerTrailers.FirstOrDefault(i => i.type == currentInstrument.type);
            GameManager.instance.SetOnTrailersGUI(type);
            TurnAntiSpaceCollider(currentInstrument, false);
            Debug.Log("3");
            // Subscribers, including RenewContainerText from Start, run after type, trailer, GUI
            // and collider are set.
            if (TrailerPluged != null)
            {
                TrailerPluged();
            }
        }


    }
    
    void TurnAntiSpaceCollider(TraktorInstrument instrument, bool colliderEnabled)
    {
        instrument.transform.Find("AnitSpaceCollider").GetComponent<BoxCollider>().enabled = colliderEnabled;
    }

    /// <summary>
    /// Waits 0.5 seconds, then clears isKinematic on the body passed in, which the plug path
    /// supplies as the player's rigidbody.
    /// </summary>
    System.Collections.IEnumerator MakeInstrumentNotKinematic(Rigidbody instrumentRigidbody)
    {
        yield return new WaitForSeconds(0.5f);
        instrumentRigidbody.isKinematic = false;
        yield break;
    }

    void CheckIfPlayerAndTrailerCollinear()
    {
        // A harvester with a selected instrument always shows the button.
        if (currentInstrument != null && GameManager.instance.currentPlayerCarInfo.type == CarType.Harvester)
        {
            Debug.Log("1");
            plugUnplugInstrument.gameObject.SetActive(true);
        
        }
        else
        {
            var closestInstrument = FindClosestInstrument();
            // Otherwise the button shows only when the tractor is near and both forward vectors
            // point the same way. A dot product above 0.8 means they are less than about 37
            // degrees apart. In a harvester this branch leaves the button as it was.
            if (_traktorNearTrailer && Vector3.Dot(GameManager.instance.playerTransform.forward, closestInstrument.transform.forward) > 0.8f)
            {
                Debug.Log("2");
                if (GameManager.instance.currentPlayerCarInfo.type != CarType.Harvester)
                {
                    plugUnplugInstrument.gameObject.SetActive(true);
                }
            }
            else
            {
                plugUnplugInstrument.gameObject.SetActive(false);
            }
        }
        
        
    }

    /// <summary>
    /// Adds count to the current car's Capacity, not to the trailer's. For example, a Capacity of
    /// 240 plus 10 with a MaxCapacity of 1000 shows 25%.
    /// </summary>
    public void Harvested(Agriculture type = Agriculture.Wheat, int count = 1)
    {
        if (FieldChangedByVehicle != null && count > 0)
        {
            FieldChangedByVehicle(this.type);
        }

       
            GameManager.instance.currentPlayerCarInfo.Capacity += count;

            // A zero maximum is replaced by 1000 and the label is left unchanged for this call,
            // which avoids dividing by zero.
            if (GameManager.instance.currentPlayerCarInfo.MaxCapacity == 0)
            {
                Debug.LogWarning("CurrentTrailerMaxCapacity равна нулю.");
                GameManager.instance.currentPlayerCarInfo.MaxCapacity = 1000;
            }
            else
            {
                harvesterCapacity.text =
                    Mathf.RoundToInt(
                        (float) GameManager.instance.currentPlayerCarInfo.Capacity /
                        (float) GameManager.instance.currentPlayerCarInfo.MaxCapacity * 100.0f) + "%";
            }
            
            // Если прицеп сейчас подсоединен 
            if (currentInstrument != null && GameManager.instance.currentPlayerCarInfo.Capacity == GameManager.instance.currentPlayerCarInfo.MaxCapacity && !_messageFullHarvesterBlocker &&
                currentInstrument.type == TraktorInstrumentType.Harvester)
            {
                // The popup fires only when Capacity equals MaxCapacity exactly with a harvester
                // instrument selected, and at most once per 10-second window.
                _messageFullHarvesterBlocker = true;
                StartCoroutine(ShowMessageHarvested());
            }
    }

    System.Collections.IEnumerator ShowMessageHarvested()
    {
        // The blocker is cleared 10 seconds after the popup, which allows the message again.
        GameManager.instance.popupInfo.Show(
            "Your harvester is Full");
        
        yield return new WaitForSeconds(10.0f);
        _messageFullHarvesterBlocker = false;
    }

    System.Collections.IEnumerator ShowMessageFertilizer()
    {
        GameManager.instance.popupInfo.Show(
            "Your fertilizer machine is empty. Buy some fertilizers.");
        yield return new WaitForSeconds(10.0f);
        _messageEmptyFertilizerBlocker = false;
    }

    /// <summary>
    /// Editor context-menu shortcut that adds 100 units and writes the label as "capacity / max"
    /// instead of a percentage.
    /// </summary>
    [ContextMenu("Harvest Cheat")]
    public void AddHarvestedUnits()
    {
        GameManager.instance.currentPlayerCarInfo.Capacity += 100;
        harvesterCapacity.text =
            GameManager.instance.currentPlayerCarInfo.Capacity + " / " +
            GameManager.instance.currentPlayerCarInfo.MaxCapacity;
    }

    /// <summary>
    /// A full, non-empty container is worth 500. Otherwise the value is 17 percent of the load
    /// rounded down, so 100 units give 17 and 5 units give 0.
    /// </summary>
    public int CountCargoValue(CargoContainer cargoContainer)
    {
        if (cargoContainer.ContainerCapacity > 0 &&
            cargoContainer.ContainerCapacity == cargoContainer.MaxCapacity)
            return 500;


        return Mathf.FloorToInt(cargoContainer.ContainerCapacity * 0.17f);
    }

    public void SaveFields()
    {
        // Saving happens only on mission level 1 or in free mode.
        if (PlayerData.missionLevel == 1 || PlayerData.GameRegime == GameRegime.Free)
        {
           
        
        
        Field[] fields = FindObjectsOfType<Field>();

        // fieldInfos is rebuilt so that index i matches fields[i], and each cell stores its state
        // and its wheatGrass Y scale.
        PlayerData.instance.fieldInfos.Clear();
        for (int i = 0; i < fields.Length; i++)
        {
            PlayerData.instance.fieldInfos.Add(fields[i].fieldInfo);
            for (int j = 0; j < fields[i].fieldInfo.cells.GetLength(0); j++)
            {
                for (int k = 0; k < fields[i].fieldInfo.cells.GetLength(1); k++)
                {
                    PlayerData.instance.fieldInfos[i].cells[j, k].state = fields[i].fieldCells[j, k].cellInfo.state;
                    PlayerData.instance.fieldInfos[i].cells[j, k].cellScaleY = fields[i].fieldCells[j, k].wheatGrass.transform.localScale.y;
                }
            }
        }
        }
    }

    
}
