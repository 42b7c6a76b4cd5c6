using System.Collections.Generic;
using UnityEngine;

public class Pricep : MonoBehaviour
{
    public Transform cargo;
    public GameObject feedPackage;
    public Transform unloadPoint;
    
    private int _feedPackage;
    private int feedPackageMax = 1;
    
    private int pigsMax = 4;
    
    public bool full;

    public int FeedCount
    {
        get { return _feedPackage; }
        set
        {
            _feedPackage = value;
            if (_feedPackage == feedPackageMax)
            {
                full = true;
                GameManager.instance.containerPricepText.text = 100 + "%";
            }
            else if (_feedPackage == 0)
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

    public void UnloadPackage()
    {
        if (FeedCount > 0)
        {
            FeedCount--;
            feedPackage.SetActive(false);
            full = false;
        }
    }
    
    void RemovePIgs(GameObject x, List<GameObject> list)
    {
        
    }

    
}
