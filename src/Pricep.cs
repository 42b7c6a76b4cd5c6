/*
 * Tracks how many feed packages a trailer holds. The FeedCount setter updates the full flag and
 * the container percentage text on GameManager. UnloadPackage removes one package and hides its
 * visual.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pricep : MonoBehaviour
{
    public Transform cargo;
    public GameObject feedPackage;
    public Transform unloadPoint;
    
    private int _feedCount;
    private int feedPackageMax = 1;
    
    private int pigsMax = 4;
    
    public bool full;

    public int FeedCount
    {
        get { return _feedCount; }
        set
        {
            _feedCount = value;
            // With a maximum of 1, setting 1 shows "100%" and setting 0 shows "0%". Any other
            // value leaves full and the text unchanged. Either case needs GameManager.instance to
            // exist, including when PlayerData restores the count.
            if (_feedCount == feedPackageMax)
            {
                full = true;
                GameManager.instance.containerPricepText.text = 100 + "%";
            }
            else if (_feedCount == 0)
            {
                Debug.Log("&");
                full = false;
                GameManager.instance.containerPricepText.text = 0 + "%";
            }
        }
    }
    
    void Start()
    {
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Does nothing at 0, so the count cannot go below zero through this method.
    /// </summary>
    public void UnloadPackage()
    {
        if (FeedCount > 0)
        {
            FeedCount--;
            feedPackage.SetActive(false);
            full = false;
        }
    }
    
    void RemovePigs(GameObject x, List<GameObject> list)
    {
        
    }

    
}
