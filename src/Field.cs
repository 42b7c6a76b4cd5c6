/*
 * Lays a grid of crop cells over a field's box collider, grows them in a coroutine and tallies
 * mowing and baling in a serializable FieldInformation record. Awake builds a fresh grid or, in
 * Free mode with a saved record, restores each cell's state and height. A Scythe touching a ripe
 * FieldCell raises CutCells, whose setter spawns cut-grass pickups and advances task counters. A
 * TukMaker touching a pickup raises HarvestedCells, and every fifth one spawns a bale through
 * MakeTuk.
 */
using EasyRoads3Dv3;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Field : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    public int Raw { get; private set; }
    /// <summary>
    /// Pass-through to fieldInfo.grownCells; Awake sets it to the full cell count, which also calls
    /// CalculateCurrentState.
    /// </summary>
    public int GrownCells
    {
        get { return fieldInfo.grownCells; }
        set {
            fieldInfo.grownCells = value;
            if (value == fieldCellsLength)
            {
                CalculateCurrentState();
            }
        }
    }
    /// <summary>
    /// Values divisible by 10 spawn a pickup before storing; reaching GrownCells spawns one more
    /// and resets the stored count to 0 for the next pass. Example, 3x3 grid: GrownCells is 9, so
    /// cut 7 (9*80/100, floored) advances the counters and cut 9 spawns the pickup and resets.
    /// </summary>
    public int CutCells
    {
        get { return fieldInfo.cutCells; }
        set
        {
            if (value % 10 == 0)
            {
                MakeCellForTukMaker();
            }
            this.fieldInfo.cutCells = value;
            if (value == GrownCells)
            {
                MakeCellForTukMaker();
                CalculateCurrentState();
                fieldInfo.cutCells = 0;
            }
            if (GameManager.instance.taskController)
            {
                // value still holds the new count after the reset above, so this fires once per
                // pass, only when a task controller exists.
                if (value == GrownCells * 80 / 100)
                {
                    EventCounter.instance.Counter++;
                    GameManager.instance.taskController.Harvested++;
                }
            }
        }
    }
    /// <summary>
    /// Counts pickups collected by the TukMaker; it is stored before the check because MakeTuk
    /// reads it back, and 5, 10, 15 and so on each spawn a bale.
    /// </summary>
    public int HarvestedCells
    {
        get { return fieldInfo.HarvestedByTukemaker; }
        set
        {
            fieldInfo.HarvestedByTukemaker = value;
            if (value % 5 == 0)
            {
                MakeTuk();
            }
        }
    }

    public int Tuks
    {
        get { return fieldInfo.tuks; }
        set { fieldInfo.tuks = value; }
    }

    /// <summary>
    /// Spawns a bale at the TukMaker's ass transform, parents it to this field, drops it onto the
    /// terrain, counts it in Tuks and adds it to PlayerData.hay.
    /// </summary>
    void MakeTuk()
    {
        FieldsController fieldController = GameManager.instance.fieldsController;
        float terrainHeight = fieldController.terrain.transform.position.y;
        GameObject tuk = Instantiate(tukPrefab, TukMaker.instance.ass.position, Quaternion.identity);
        tuk.transform.SetParent(this.transform);
        tuk.name = "tuk ";
        Vector3 tukPos = tuk.transform.position;
        // SampleHeight gives height relative to the terrain's own position, so the terrain's world
        // y is added back.
        tukPos.y = fieldController.terrain.SampleHeight(tuk.transform.position) + terrainHeight;
        tuk.transform.position = tukPos;
        Tuks++;
        PlayerData.instance.hay.Add(tuk);

        // Only bales made at HarvestedCells 5 through 25 advance Tuked, one each; later bales
        // still appear but no longer count toward the task.
        if (GameManager.instance.taskController)
        {
            if (HarvestedCells == 5)
            {
                GameManager.instance.taskController.Tuked += 1;
            }
            else if (HarvestedCells == 10)
            {
                GameManager.instance.taskController.Tuked += 1;
            }
            else if (HarvestedCells == 15)
            {
                GameManager.instance.taskController.Tuked += 1;
            }
            else if (HarvestedCells == 20)
            {
                GameManager.instance.taskController.Tuked += 1;
            }
            else if (HarvestedCells == 25)
            {
                GameManager.instance.taskController.Tuked += 1;
            }
        }
    }

    public int CellsForTukemaker
    {
        get { return fieldInfo.CellsForTukemaker; }
        set { fieldInfo.CellsForTukemaker = value; }
    }

    /// <summary>
    /// Spawns a cut-grass pickup at the Harvester's ass position on the terrain and marks it
    /// ReadyToTukMake, the only state a FieldCell accepts from the TukMaker; it is tracked in
    /// PlayerData.cutGrass and CellsForTukemaker.
    /// </summary>
    public void MakeCellForTukMaker()
    {
        FieldsController fieldController = GameManager.instance.fieldsController;
        float terrainHeight = fieldController.terrain.transform.position.y;
        GameObject cell = Instantiate(cellPrefab, Harvester.instance.ass.position, Quaternion.identity);
        cell.transform.SetParent(this.transform);
        cell.name = "cell_for_harvesting ";
        Vector3 cellPos = cell.transform.position;
        cellPos.y = fieldController.terrain.SampleHeight(cell.transform.position) + terrainHeight;
        cell.transform.position = cellPos;
        FieldCell fieldCell = cell.GetComponent<FieldCell>();
        fieldCell.ChangeStateTo(FieldState.ReadyToTukMake);
        fieldCell.fieldRef = this;
        fieldCell.cutGrass.SetActive(true);
        PlayerData.instance.cutGrass.Add(cell);
        CellsForTukemaker++;
    }

    /// <summary>
    /// Serialized progress record; every counter property above reads and writes it, a fresh build
    /// hands this same object to PlayerData.fieldInfos, and a Free-mode restore takes the saved one.
    /// </summary>
    public FieldInformation fieldInfo;
    /// <summary>
    /// Spawned cell components, indexed by column along the collider's x and row along its z;
    /// filled in Awake and walked each GrowPlant tick.
    /// </summary>
    public FieldCell[,] fieldCells;

    public TraktorInstrumentType fieldRequiresInstrument;

    public Sprite plowSprite;
    public Sprite seedSprite;
    public Sprite wetSprite;
    public Sprite fertilizeSprite;
    public Sprite rawSprite;
    public Sprite harviestSprite;
    
    public GameObject cellPrefab;
    public GameObject tukPrefab;

    private BoxCollider boxCollider;

    private LayerMask playerLayer;

    private GameObject agricultureCellPrefab;


    private const string PLAYER_TAG = "Player";
    private int fieldCellsLength; // [3,3] = 9
    private int fieldCellsCutThreshold;

    // Awake, so that the grid stands before the first save, which GameManager.Start may make
    void Awake()
    {
        playerLayer = LayerMask.NameToLayer(PLAYER_TAG);

        // The GameObject name is the key for saved progress, so it is set before the lookup;
        // FirstOrDefault takes the first record with that name.
        fieldInfo.fieldName = this.name;
        boxCollider = GetComponent<BoxCollider>();

        FieldInformation savedField = null;
        if (PlayerData.instance.fieldInfos != null)
        {
            savedField = PlayerData.instance.fieldInfos.FirstOrDefault(i => (i.fieldName == fieldInfo.fieldName));
        }

        // Saved cells are restored only in Free mode when a matching record with cells exists; a
        // missing list, no match, null cells or any other regime all build a fresh grid.
        if (PlayerData.instance.fieldInfos == null || savedField == null || savedField.cells == null)
        {
            BuildUpField();
        }
        else if(PlayerData.GameRegime == GameRegime.Free)
        {
            SetUpField(savedField);
            fieldInfo = savedField;
        }
        else
        {
            BuildUpField();
        }

        // Grid size, e.g. 3 by 3 gives 9; storing it as GrownCells counts every cell as grown,
        // whatever state was restored.
        fieldCellsLength = fieldCells.GetLength(0) * fieldCells.GetLength(1);
        GrownCells = fieldCellsLength;

        spriteRenderer = GetComponentInChildren<SpriteRenderer>();

        SetInitialState();
        CellsForTukemaker++;
    }

    /// <summary>
    /// Every 2 seconds each PlantGrow cell under full height grows by ratio and copies its height
    /// into cellInfo; any cell at height 1 or more, in any state, becomes ReadyToCutting. At 0.2 a
    /// cell from 0 needs about five growth ticks before ripening, at 0.007 about 143.
    /// </summary>
    public IEnumerator GrowPlant()
    {
        WaitForSeconds wfs = new WaitForSeconds(2);
        while (true)
        {
            float ratio;
            // The fast rate applies in Campaign, or while firstRun is unset or 1, since GetInt
            // falls back to 1.
            if(PlayerData.GameRegime == GameRegime.Campaign || PlayerPrefs.GetInt("firstRun", 1) == 1)
            {
                ratio = 0.2f;
            }
            else
            {
                ratio = 0.007f;
            }
            for (int i = 0; i < fieldCells.GetLength(0); i++)
            {
                for (int j = 0; j < fieldCells.GetLength(1); j++)
                {
                    if (fieldCells[i, j].wheatGrass.transform.localScale.y < 1f)
                    {
                        if (fieldCells[i, j].cellInfo.state == FieldState.PlantGrow)
                        {
                            fieldCells[i, j].wheatGrass.transform.localScale += Vector3.up * ratio;
                            fieldCells[i,j].cellInfo.cellScaleY = fieldCells[i,j].wheatGrass.transform.localScale.y;
                        }
                    }
                    else
                    {
                        fieldCells[i, j].ChangeStateTo(FieldState.ReadyToCutting);
                        // The first cell to ripen clears firstRun, so Free-mode growth uses the
                        // slow rate from the next tick on.
                        if (PlayerData.GameRegime == GameRegime.Campaign || PlayerPrefs.GetInt("firstRun", 1) == 1)
                        {
                            PlayerPrefs.SetInt("firstRun", 0);
                        }
                    }
                }
            }
            if (PlayerData.GameRegime == GameRegime.Campaign || PlayerPrefs.GetInt("firstRun", 1) == 1)
            {
                ratio = 0.2f;
            }
            else
            {
                ratio = 0.015f;
            }
            // One WaitForSeconds is reused each pass; the loop has no exit, so it runs until Unity
            // stops the coroutine with this object.
            yield return wfs;
        }
    }

    /// <summary>
    /// Rebuilds the grid like BuildUpField but hands each saved cell's info (agriculture, state and
    /// height) to the spawned cell and to a new fieldInfo.cells; the saved array must be at least
    /// as large as the grid computed now.
    /// </summary>
    private void SetUpField(FieldInformation savedField)
    {
        Debug.Log("SetUpField");
        FieldsController fieldController = GameManager.instance.fieldsController;
        float terrainHeight = fieldController.terrain.transform.position.y;
        // firstPoint is the collider's minimum corner in local space; each cell offsets from it
        // and TransformPoint turns that into a world position.
        Vector3 firstPoint = boxCollider.center - (boxCollider.size / 2);
        
        // Partial cells are dropped: a collider 7 wide with cellStep 2 gives 3 columns, at local
        // offsets 0, 2 and 4 from firstPoint.
        int x = Mathf.FloorToInt(boxCollider.size.x / fieldInfo.cellStep);
        int y = Mathf.FloorToInt(boxCollider.size.z / fieldInfo.cellStep);
            
        fieldCells = new FieldCell[x,y];
        fieldInfo.cells = new FieldCellInformation[x,y];

        for (int i = 0; i < x; i++)
        {
            for (int j = 0; j < y; j++)
            {
                GameObject cell = Instantiate(cellPrefab,transform.TransformPoint(firstPoint + (Vector3.right * fieldInfo.cellStep * i) + (Vector3.forward * fieldInfo.cellStep * j)), Quaternion.identity);
                cell.transform.SetParent(this.transform);
                cell.name = "cell " + i + " " + j;
                Vector3 cellPos = cell.transform.position;
                cellPos.y = fieldController.terrain.SampleHeight(cell.transform.position) + terrainHeight;
                cell.transform.position = cellPos;
                fieldInfo.cells[i, j] = cell.GetComponent<FieldCell>().cellInfo = savedField.cells[i, j];
                fieldCells[i, j] = cell.GetComponent<FieldCell>();
                fieldCells[i, j].fieldRef = this;
                // State is applied before height because ReadyToCutting resets the wheat to full
                // scale; the next line then restores the saved height.
                fieldCells[i, j].ChangeStateTo(fieldInfo.cells[i, j].state);
                fieldCells[i,j].wheatGrass.transform.localScale = new Vector3(1, fieldInfo.cells[i,j].cellScaleY, 1);
            }
        }
        //starter
        if (PlayerData.missionLevel == 2 || PlayerData.GameRegime == GameRegime.Free)
        {
            StartCoroutine(GrowPlant());
        }
    }

    /// <summary>
    /// Builds a fresh grid at the same positions as SetUpField, records each cell's prefab-default
    /// agriculture and state with height 0, and appends fieldInfo to PlayerData.fieldInfos,
    /// creating the list when none exists.
    /// </summary>
    private void BuildUpField()
    {
        Debug.Log("BuildUpField");
        fieldInfo.fieldName = this.name;
        FieldsController fieldController = GameManager.instance.fieldsController;
        float terrainHeight = fieldController.terrain.transform.position.y;
        Vector3 firstPoint = boxCollider.center - (boxCollider.size / 2);

        int x = Mathf.FloorToInt(boxCollider.size.x / fieldInfo.cellStep);
        int y = Mathf.FloorToInt(boxCollider.size.z / fieldInfo.cellStep);

        fieldInfo.cells = new FieldCellInformation[x, y];
        fieldCells = new FieldCell[x, y];
        
        for (int i = 0; i < x; i++)
        {
            for (int j = 0; j < y; j++)
            {
                
                GameObject cell = Instantiate(cellPrefab, transform.TransformPoint(firstPoint + (Vector3.right * fieldInfo.cellStep * i) + (Vector3.forward * fieldInfo.cellStep * j)), Quaternion.identity);
                cell.transform.SetParent(this.transform);
                cell.name = "cell " + i + " " + j;
                Vector3 cellPos = cell.transform.position;
                cellPos.y = fieldController.terrain.SampleHeight(cell.transform.position) + terrainHeight;
                cell.transform.position = cellPos;
                fieldCells[i, j] = cell.GetComponent<FieldCell>();
                fieldCells[i, j].fieldRef = this;
                fieldCells[i, j].wheatGrass.SetActive(true);
                // The record holds the cell's own info, so GrowPlant's heights and every state
                // change reach it.
                fieldInfo.cells[i, j] = fieldCells[i, j].cellInfo;
            }
        }
        Debug.Log(x * y);

        if (PlayerData.instance.fieldInfos == null)
        {
            PlayerData.instance.fieldInfos = new List<FieldInformation>();
        }
        
        PlayerData.instance.fieldInfos.Add(fieldInfo);
        //starter
        if (PlayerData.missionLevel == 2 || PlayerData.GameRegime == GameRegime.Free )
        {
            StartCoroutine(GrowPlant());
        }
    }

    /// <summary>
    /// Each saved cell that is growing or ripe raises CutCells through its setter, with all of that
    /// setter's side effects; other states add nothing.
    /// </summary>
    private void DetermineState(int i, int j)
    {
        switch (fieldInfo.cells[i, j].state)
        {
            case FieldState.ReadyToPlow:
                break;
            case FieldState.ReadyToSow:
                break;
            case FieldState.ReadyToWater:
                break;
            case FieldState.ReadyForFertilizer:
                break;
            case FieldState.ReadyToCutting:
                CutCells++;
                break;
            case FieldState.PlantGrow:
                CutCells++;
                break;
            case FieldState.ReadyToTukMake:
                break;
        }
    }

    private void SetInitialState()
    {
        if (CutCells > 0)
        {
            spriteRenderer.sprite = rawSprite;
            return;
        }
    }

    private void CalculateCurrentState()
    {
        var maximumOf = Mathf.Max(this.CutCells);
        
        if (GrownCells == maximumOf)
        {
        }
        if (CutCells == maximumOf)
        {
        }
    }

    /// <summary>
    /// Matches by layer, not tag, and asks AudioManager for the farm background clip; exit requests
    /// the same clip with the same flag.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == playerLayer)
        {
            AudioManager.instance.PlayBackgroundClip("farm", true);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == playerLayer)
        {
            AudioManager.instance.PlayBackgroundClip("farm", true);
        }
    }
}

/// <summary>
/// Per-cell component that holds its saved info, shows wheat or cut grass, and reacts when an
/// Instrument-tagged collider enters, using the tool type currently set in FieldsController.
/// </summary>
[Serializable]
public class FieldCell : MonoBehaviour
{
    public FieldCellInformation cellInfo;
    public Field fieldRef;
    public float cellScaleY;

    private const string TAG_INSTRUMENT = "Instrument";
    private GameObject plantedSeed;
    readonly Vector3 vector3NoPlants = new Vector3(1, 0, 1);
    #region Cell State Gameobjects
    [Header("Cell State Gameobjects")]
    public GameObject cutGrass;
    public GameObject wheatGrass;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Stores the state in cellInfo first, where GrowPlant and the save record read it; PlantGrow
    /// shows wheat at its current height, ReadyToCutting at full scale, and other states change
    /// nothing visible.
    /// </summary>
    public void ChangeStateTo(FieldState state)
    {
        cellInfo.state = state;
        TurnOffAllCellStateGameobjects();
        switch (state)
        {
            case (FieldState.PlantGrow):
                wheatGrass.SetActive(true);
                break;
            case (FieldState.ReadyToCutting):
                wheatGrass.SetActive(true);
                wheatGrass.transform.localScale = Vector3.one;
                break;
            case (FieldState.PlantGrowingFinish):
                
                break;
        }
    }

    public void ChooseSeed(Agriculture seedType)
    {
        switch (seedType)
        {
            case (Agriculture.Wheat):
                plantedSeed = wheatGrass;
                break;
        }
    }

    private void TurnOffAllCellStateGameobjects()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(TAG_INSTRUMENT))
        {
            var type = GameManager.instance.fieldsController.type;
         
            switch (type)
            {
                case (TraktorInstrumentType.Harvester):
                case (TraktorInstrumentType.Scythe):
                    // Ripe cells are flattened to height 0 and counted on the owning field; Free
                    // mode sets PlantGrow so GrowPlant regrows from 0, while Campaign sets none,
                    // which GrowPlant never enlarges.
                    if (cellInfo.state == FieldState.ReadyToCutting)
                    {
                        
                        wheatGrass.transform.localScale = vector3NoPlants;
                        fieldRef.CutCells++;
                        GameManager.instance.fieldsController.Harvested();
                        if (PlayerData.GameRegime == GameRegime.Free)
                        {
                            ChangeStateTo(FieldState.PlantGrow);
                        }
                        if(PlayerData.GameRegime == GameRegime.Campaign)
                        {
                            ChangeStateTo(FieldState.none);
                        }
                    }
                    break;
                case (TraktorInstrumentType.TukMaker):
                    // HarvestedCells rises before the object goes, and Destroy takes effect at
                    // frame end, so the lines after it still run.
                    if (cellInfo.state == FieldState.ReadyToTukMake)
                    {
                        ChangeStateTo(FieldState.none);
                        fieldRef.HarvestedCells++;
                        Destroy(gameObject);
                        // Only this pickup is taken out of PlayerData.cutGrass; the others stay
                        // tracked.
                        PlayerData.instance.cutGrass.RemoveAll(x => x == gameObject);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}

/// <summary>
/// Serializable per-cell record; new instances start in PlantGrow, the only state GrowPlant
/// enlarges.
/// </summary>
[Serializable]
public class FieldCellInformation
{
    public FieldState state;
    public Agriculture agriculture;
    public float cellScaleY ;

    public FieldCellInformation()
    {
        state = FieldState.PlantGrow;
    }
}

/// <summary>
/// Saved per-field record matched by fieldName; cellStep (default 2) divides the collider's local
/// size to give the grid dimensions, and the HarvestedCells property uses HarvestedByTukemaker, not
/// harvestedCells.
/// </summary>
[Serializable]
public class FieldInformation
{
    public string fieldName;
    public Agriculture type;
    public FieldCellInformation[,] cells;

    public bool bought;
    public int cutCells;
    public int grownCells;
    
    public int harvestedCells;

    public int tuks;
    public float cellStep = 2f;
    public int CellsForTukemaker;
    public int HarvestedByTukemaker;
}
