/*
 * Runs a pig pen. Hay objects entering the trigger raise the hay count, which drives the visible
 * grass tufts and the percentage label. A loop that runs once per second spawns a new pig when the
 * first feeder, the water tanks and the hay all have enough and at least two pigs live here. Each
 * birth takes 30 from every feeder and from the tanks, plus one hay unit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Paddock : MonoBehaviour
{
    public Transform waypoints;

    public Transform spawnPoints;

    public GameObject pig;

    public GameObject[] grass;

    private int _pigsCount;
    private int _hayCount;
    private int _haysMax = 5;

    public Text indicator;

    public bool full;

    public List<GameObject> pigsList;

    private WaterTanks waterTanks;
      public List<CowFeeder> feeders;

    public int PigsCount
    {
        get { return _pigsCount;}
        set { _pigsCount = value;}
    }

    /// <summary>
    /// A value above 5 is clamped to 5 with a popup and leaves the grass as it was. Any other value
    /// bumps the task counter when one exists and shows 5 tufts per hay unit: 3 hay enables
    /// grass[0..14] and hides the rest, so grass needs at least 25 entries. The label uses the
    /// integer 100 / 5 = 20 per unit, so 3 hay reads 60%.
    /// </summary>
    public int HayCount
    {
        get { return _hayCount;}
        set {
            _hayCount = value; 

            if(_hayCount > _haysMax)
            {
                _hayCount = _haysMax;
                GameManager.instance.Popup("Слишком много сена");
            }else{

                if(GameManager.instance.taskController)
                    GameManager.instance.taskController.TukToPaddock++;

                for(int i = 0; i < 5 * _hayCount; i++)
                    grass[i].SetActive(true);
                    
                for(int i = grass.Length - 1; i >= 5 * _hayCount; i--)
                    grass[i].SetActive(false);
            }
            indicator.text = (100 / _haysMax * HayCount).ToString() + "%";
        }
    }

    void Awake()
    {   
        pigsList = new List<GameObject>();
        waterTanks = FindObjectOfType<WaterTanks>();
    }

    void Start()
    {

        StartCoroutine(CheckResources());
    }
    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider coll)
    {
        if(coll.gameObject.CompareTag("hay"))
        {
            int hayBefore = HayCount;
            HayCount++;
            // A full pen turns the hay away (the setter's popup): it is neither taken nor destroyed.
            if (HayCount == hayBefore) return;

            List<GameObject> toRemove = new List<GameObject>();

            toRemove.Add(coll.gameObject);

            // Removes the delivered hay from the player's carried list before the object is
            // destroyed.
            PlayerData.instance.hay.RemoveAll(x => toRemove.Contains(x));
            
            Destroy(coll.gameObject);
        }
    }

    public IEnumerator CheckResources()
    {
        while(true)
        {
            
            // Only feeders[0] is tested, but every feeder is reduced. For example, feeder 65,
            // water 40, hay 3 and pigs 2 spawn a pig and leave 35, 10, 2 and 3, so the next tick
            // fails.
            if(feeders[0].FillingLevel >= 30f && 
                waterTanks.FillingLevel >= 30f && 
                HayCount > 2 && 
                    PigsCount >= 2)
                        {
                            GameObject newPig = Instantiate(pig,
                            spawnPoints.GetChild(Random.Range(0, spawnPoints.childCount)).position, Quaternion.identity);
                            PlayerData.instance.pigs.Add(newPig);
                            PigsCount++;

                            //ОТНИМАЕМ ВОДУ И ЕДУ!!!!!!!!!!

                            foreach(var item in feeders)
                            {
                                item.FillingLevel -= 30f;
                            }

                            waterTanks.FillingLevel -= 30f;
                            HayCount--;
                            

                        }

            yield return new WaitForSeconds(1f);
        }
            
    }
}
