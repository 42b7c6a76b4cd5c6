/*
 * Tracks the pigs in a trailer that holds up to four and moves them between the trailer and the
 * pen. Unloading respawns each carried pig at a random pen spawn point. Loading takes pigs from
 * the end of the player's pig list while leaving two in the pen. The count setter keeps the full
 * flag and the percentage label in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class PigsPricep : MonoBehaviour
{
    private int _pigsCount;
    public bool full;

    private int feedPackageMax = 1;
    private int pigsMax = 4;

        /// <summary>
        /// Maps the count to the label in 25% steps, with full set only at 4; any other value,
        /// including 0 or a negative, shows 0%.
        /// </summary>
        public int PigsCount
    {
        get { return _pigsCount;}
        set { 
                _pigsCount = value;

                if(_pigsCount == 4)
                {
                    Debug.Log("!");
                    full = true;
                    GameManager.instance.containerPigsPricepText.text = 100.ToString() + "%";
                }else if(_pigsCount == 3)
                {
                    Debug.Log("&");
                    full = false;
                    GameManager.instance.containerPigsPricepText.text = 75.ToString() + "%";
                }else if(_pigsCount == 2)
                {
                    Debug.Log("&");
                    full = false;
                    GameManager.instance.containerPigsPricepText.text = 50.ToString() + "%";
                }else if(_pigsCount == 1)
                {
                    Debug.Log("&");
                    full = false;
                    GameManager.instance.containerPigsPricepText.text = 25.ToString() + "%";
                }
                else{
                    Debug.Log("*");
                    Debug.Log(_pigsCount);
                    full = false;
                    GameManager.instance.containerPigsPricepText.text = 0.ToString() + "%";
                }
                 
            }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UnloadPigs()
    {
        if(PigsCount > 0)
        {
            Paddock p = FindObjectOfType<Paddock>();

            // Each pass spawns and registers one pig and raises the pen count. The trailer count
            // is zeroed only after the loop, so it bounds the loop without changing.
            for(int i = 0; i < PigsCount; i++)
            {
                //спауним свинью

                GameObject pig = Instantiate(p.pig,
                p.spawnPoints.GetChild(Random.Range(0, p.spawnPoints.childCount)).position, Quaternion.identity);
                PlayerData.instance.pigs.Add(pig);

                p.PigsCount++;
            }

            PigsCount = 0;
        }else
        {
            GameManager.instance.popupInfo.Show("Trailer is empty");
        }
        
    }

    

    public void UploadPigs()
    {
        Paddock p = FindObjectOfType<Paddock>();

        // A pen with two or fewer pigs refuses loading, which keeps the two pigs that breeding in
        // the pen requires.
        if(p.PigsCount <= 2)
        {

            GameManager.instance.popupInfo.Show("It should be at least 2 pigs in a pigsty");

        }else{

            if(PigsCount == pigsMax)
            {
                GameManager.instance.popupInfo.Show("Trailer is full");
            }else{

                List<GameObject> toRemove = new List<GameObject>();

                int j = PlayerData.instance.pigs.Count;

            // Stops when the pen is down to two or the trailer reaches four. For example, pen 5
            // and trailer 1 move three pigs, taken from the last three list entries, leaving 2 and
            // 4.
            while(p.PigsCount > 2 && PigsCount < pigsMax)
            {
                Debug.Log("DELETE PIG!!!!!!");

                p.PigsCount--;
                PigsCount++;

                toRemove.Add(PlayerData.instance.pigs[j - 1]);

                j--;
            }

            // Removal waits until after the loop, so the index j stays valid while entries are
            // picked.
            foreach(GameObject go in toRemove)
            {
                if(PlayerData.instance.pigs.Contains(go))
                {
                    PlayerData.instance.pigs.Remove(go);
                    Destroy(go);
                }
            }   
            }


        }

        
    }

    private void RemovePigs(GameObject x, List<GameObject> list)
    {
        
    }
}
