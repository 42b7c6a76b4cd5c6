/*
 * Spawns pooled traffic cars around the player and returns them to the pool once they are too far
 * away. Init must run first: it sets the static Instance, whose nodes CarAI reads, and it starts
 * the spawn loop. Each tick despawns distant cars and adds at most one. A spawn picks a point in a
 * ring, raycasts down to the ground, and the layer it hits selects the BotSet whose pool keys name
 * the prefab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BotController : MonoBehaviour
{
    /// <summary>
    /// Pairs a pooled object with the key it must be returned under, and caches its CarAI.
    /// </summary>
    public class NPCNode
    {
        public GameObject obj;
        public string pull_key;
        public bool inited = false;
        private CarAI npc;

        public NPCNode(GameObject obj, string pull_key)
        {
            this.obj = obj;
            this.pull_key = pull_key;
            npc = obj.GetComponent<CarAI>();
        }

        public Vector3 position
        {
            get { return obj.transform.position; }
        }

        public CarAI NPC
        {
            get
            {
                return npc;
            }
        }
    }

	public static BotController Instance;
    [HideInInspector]
	public GameObject[] nodes;

    public float max_spawn_radius;
    public float min_spawn_radius;
    /// <summary>
    /// Compared against a squared distance, so it holds the square of the despawn radius, e.g.
    /// 10000 for 100 units.
    /// </summary>
    public float destroy_radius_sqr;
    public int max_objects;
    public float respawn_cd;
    public LayerMask layer_mask;

    public event System.Action<CarAI> OnInit;
    public event System.Action<CarAI> OnSpawn;
    public event System.Action<CarAI> OnEated;
    public event System.Action<CarAI> OnDeath;

    public BotSet[] setOfBot;
    MonoPull pull;
    /// <summary>
    /// objects_spawned holds the cars currently out of the pool. all_inited_npc keeps every car
    /// ever wrapped, so a reused pool object keeps its node and event subscriptions.
    /// </summary>
    List<NPCNode> objects_spawned;
    List<NPCNode> all_inited_npc;
    Transform player;

    const float _aux_height = 1000.0f;

    public void Init()
    {
		Instance = this;

        nodes = GameObject.FindGameObjectsWithTag ("Node");
        objects_spawned = new List<NPCNode>();
        all_inited_npc = new List<NPCNode>();
        pull = MonoPull.Instance;

        player = GameManager.instance.playerTransform.transform;
        StartCoroutine("cr_SpawnCD");

        FillSetOfBotDictionary();
        nodes = GameObject.FindGameObjectsWithTag("Node");

        // Keeps despawn checks and spawn positions centred on whichever car the player currently
        // drives.
        GameManager.instance.CarChanged += () => player = GameManager.instance.playerTransform.transform;
    }

    private BotSet currentBotSet;
    Dictionary<int, BotSet> botSetDictionary;

    private void FillSetOfBotDictionary()
    {
        botSetDictionary = new Dictionary<int, BotSet>();
        foreach (var botSet in setOfBot)
        {
            // Keyed by the layer of the sample object; two sets that share a layer make Add throw.
            botSetDictionary.Add(botSet.objectWithAllowedLayer.layer, botSet);
        }
    }

    public List<CarAI> GetSpawnedObjects()
    {
        return objects_spawned.Select(i => i.NPC).ToList();
    }

    IEnumerator cr_SpawnCD()
	{
		WaitForSeconds wfs = new WaitForSeconds(respawn_cd);
		while(true)
		{
			yield return wfs;

            for(int i=objects_spawned.Count-1;i>=0;i--)
            {
                if(Vector3.SqrMagnitude(objects_spawned[i].position - player.position) > destroy_radius_sqr && !objects_spawned[i].NPC.dontDestroy)
                {
                    ReturnInPull(objects_spawned[i]);
                }
            }

			// At most one car is added per respawn_cd, so the population refills gradually up to
			// max_objects.
			if(objects_spawned.Count < max_objects)
				Spawn();
        }
    }

    void ReturnInPull(NPCNode node)
    {
        pull.Return(node.obj, node.pull_key);
        objects_spawned.Remove(node);
    }

    void Spawn()
	{
		bool error;
		Vector3 random_position = GetRndSpawnPosition(out error);

		if(error)
		{
			return;
		}

		// GetRndObject reads currentBotSet, which GetRndSpawnPosition has just set from the ground
		// hit, so these two calls must stay in this order.
		string random_object = GetRndObject();
		GameObject obj = pull.Pop(random_object);
		obj.transform.position = random_position;

        CarAI car = obj.GetComponent<CarAI>();

        var current = all_inited_npc.Find(x => x.obj == obj);

        // On the first use of this pooled object, it is wrapped, its events are subscribed and
        // OnInit is raised once; later spawns of the same object skip this step.
        if (current ==  null)
        {
            current = new NPCNode(obj, random_object);
            all_inited_npc.Add(current);
            car.OnDestroy += OnNPCDestroy;
            car.OnDetached += OnNPCDie;
            car.OnAttached += OnNPCEaten;

            current.inited = true;

            if (OnInit != null)
                OnInit(car);
        }

        objects_spawned.Add(current);
        // Init runs on every spawn, so the car picks the start node nearest its new position.
        car.Init();

        if (OnSpawn != null)
            OnSpawn(car);
    }

    public void OnNPCEaten(CarAI sender)
    {
        var current = objects_spawned.Find(x => x.obj == sender.gameObject);
        if (current == null)
            return;
        ReturnInPull(current);

        if (OnEated != null)
            OnEated(current.NPC);
    }

    void OnNPCDestroy(CarAI sender)
    {
        var current = objects_spawned.Find(x => x.NPC == sender);
        if (current == null)
            return;
        ReturnInPull(current);
    }

    public void OnNPCDie(CarAI sender)
    {
        if (OnDeath != null)
            OnDeath(sender);
    }

	void Clear()
	{
		for(int i=0;i<objects_spawned.Count;i++)
		{
            pull.Return(objects_spawned[i].obj, objects_spawned[i].pull_key);
        }
        objects_spawned.Clear ();
	}

	Vector3 GetRndSpawnPosition(out bool error)
	{
        error = false;
        Vector2 offset = new Vector2 ();
		bool valid_radius = false;
        bool allowed_set = false;

        RaycastHit groundHit = new RaycastHit();
        int maxCycles = 100;

        while(!allowed_set)
        {
            while (!valid_radius)
            {
                // A point drawn in the disc of max_spawn_radius is kept only if it lies outside
                // min_spawn_radius. With max 50 and min 20, a sample at distance 15 is redrawn and
                // one at 30 is kept. The budget of 100 counts every draw across all ground
                // retries; when it runs out, the error flag is set.
                offset = Random.insideUnitCircle * max_spawn_radius;
                valid_radius = offset.x * offset.x + offset.y * offset.y > min_spawn_radius * min_spawn_radius;
                --maxCycles;
                if(maxCycles<=0)
                {
                    error = true;
                    return Vector3.zero;
                }
            }

            // The ray starts 1000 units above the sample point and reaches 1500 down, so it finds
            // ground up to 500 units below the player.
            Vector3 src = new Vector3(offset.x,  _aux_height, offset.y) + player.position;
            Ray ray = new Ray(src, -Vector3.up);

            // A miss leaves the collider null, which AllowedSetOfBots rejects, so the loop draws
            // again.
            Physics.Raycast(ray, out groundHit, 1500, layer_mask);
            allowed_set = AllowedSetOfBots(groundHit);
            valid_radius = false;
        }

        return groundHit.point;
    }

    private bool AllowedSetOfBots(RaycastHit hit)
    {
        if (hit.collider == null)
            return false;

        foreach (var botSet in botSetDictionary.Values)
        {
            if (hit.collider.gameObject.layer == botSet.objectWithAllowedLayer.layer)
            {
                currentBotSet = botSetDictionary[botSet.objectWithAllowedLayer.layer];
                return true;
            }
        }

        return false;
    }

    private string GetRndObject()
	{
        return currentBotSet.keys[Random.Range(0, currentBotSet.keys.Length)];
    }
}
