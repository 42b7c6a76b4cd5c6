/*
 * Object pool keyed by name and built from this transform's children. Each child is a kind: its
 * first child is the prototype and the rest are the initial pooled objects. Pop hands out an
 * inactive node, cloning the prototype when none is free. Return deactivates the object again.
 * Init must run before any other call, and it also sets the static Instance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class MonoPull : MonoBehaviour
{

    private Dictionary<string,List<PullNode>> pools;

    private Dictionary<string,GameObject > prototypes;


    private class PullNode
    {

        public GameObject obj;

        public bool active;
    }
    public static MonoPull Instance;



    public void Init()
    {
        Instance = this;

        pools = new Dictionary<string,List<PullNode>>();
        prototypes = new Dictionary<string,GameObject>();

        //for each kind
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform kind = transform.GetChild (i);


            pools.Add (kind.name, new List<PullNode>());

            // The prototype itself is never handed out; Extend clones it under the same kind
            // parent.
            prototypes.Add (kind.name, kind.GetChild (0).gameObject);

            for (int j = 1; j < kind.childCount; j++)
            {

                pools [kind.name].Add (new PullNode () { obj = kind.GetChild (j).gameObject });
            }
        
        }

    }
        


    public GameObject Pop(string key)
    {
     
        PullNode free = pools [key].Find (x => !x.active);
       
        if (free == null)
            free = Extend (key);
      

        free.active = true;
        free.obj.SetActive (true);

        return free.obj;
    }
    public void Return(GameObject obj, string key)
    {

        PullNode oldOne = pools [key].Find (x => x.obj == obj);

        oldOne.active = false;
        oldOne.obj.SetActive (false);
    }
    public void Return(GameObject obj)
    {

        // Finds the key by scanning every pool; First throws if the object belongs to none.
        string key = pools.First (x => x.Value.Find (y => y.obj == obj) != null).Key;

        Return (obj, key);
    }

    PullNode Extend(string key)
    {


        GameObject clone = Instantiate (prototypes [key]);
        clone.transform.SetParent (prototypes [key].transform.parent);

        PullNode pn = new PullNode () { obj = clone, active = false };
        pools [key].Add (pn);

        return pn;
    }
}
