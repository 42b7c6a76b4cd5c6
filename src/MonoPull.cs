using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class MonoPull : MonoBehaviour
{

    private Dictionary<string,List<PullNode>> hash;

    private Dictionary<string,GameObject > aux;


    private class PullNode
    {

        public GameObject obj;

        public bool active;
    }
    public static MonoPull Instance;



    public void Init()
    {
        Instance = this;

        hash = new Dictionary<string,List<PullNode>>();
        aux = new Dictionary<string,GameObject>();

        //for each kind
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform kind = transform.GetChild (i);


            hash.Add (kind.name, new List<PullNode>());

            aux.Add (kind.name, kind.GetChild (0).gameObject);

            for (int j = 1; j < kind.childCount; j++)
            {

                hash [kind.name].Add (new PullNode () { obj = kind.GetChild (j).gameObject });
            }
        
        }

    }
        


    public GameObject Pop(string key)
    {
     
        PullNode free = hash [key].Find (x => !x.active);
       
        if (free == null)
            free = Extend (key);
      

        free.active = true;
        free.obj.SetActive (true);

        return free.obj;
    }
    public void Return(GameObject obj, string key)
    {

        PullNode oldOne = hash [key].Find (x => x.obj == obj);

        oldOne.active = false;
        oldOne.obj.SetActive (false);
    }
    public void Return(GameObject obj)
    {

        string key = hash.First (x => x.Value.Find (y => y.obj == obj) != null).Key;

        Return (obj, key);
    }

    PullNode Extend(string key)
    {


        GameObject clone = Instantiate (aux [key]);
        clone.transform.SetParent (aux [key].transform.parent);

        PullNode pn = new PullNode () { obj = clone, active = false };
        hash [key].Add (pn);

        return pn;
    }
}
