/*
 * Drives a traffic car along a graph of Waypoint nodes. Init snaps the car to the nearest node.
 * Each Update then halts for a nearby player, raycasts for blockers, steers toward the current
 * node and, within 3 units, moves to a random linked node. Speed is the shared control value:
 * obstacles, red lights and actions set it to zero, and MoveCar restores the default that
 * UpdateSpeeds chose.
 */
using UnityEngine;
using System.Collections;

public class CarAI : MonoBehaviour
{
    public string Action = "idle";
    public string Walk = "walk";
    public string Run = "run";
    public float speed = 0.04f;
    public float damping = 6.0f;

    public float citySpeed;
    public float highWaySpeed;

    public bool inCity = true;
    public GameObject ragdoll;

    public GameObject[] possibleNodes;
    public GameObject curNode;
    public GameObject preNode;

    private GameObject newNode;

    public bool doesAnimations = true;
    public bool doesActions;
    public bool dontBackTrack;
    public bool dontDestroy;
    float defSpeed;
    bool waitForMove;
    Animation anim;
    private CarAI trafficCar;
    private bool playerCloseToCar;
    private BoxCollider carCollider;
    private Rigidbody rb;

    public event System.Action<CarAI> OnDestroy;

    public void Init()
    {
        curNode = FindStartNode();
        waitForMove = playerCloseToCar = false;

        UpdateSpeeds(true);

        // Assumes a BoxCollider on a child; for one second after each Init the car has no active
        // box collider.
        carCollider = GetComponentInChildren<BoxCollider>();
        carCollider.enabled = false;

        Invoke("SetBox", 1f);
    }

    void SetBox()
    {
        carCollider.enabled = true;
    }
	
	private void OnTriggerEnter(Collider other)
	{
        // While a player or trailer trigger overlaps the car, it is frozen and Update skips all
        // movement.
        if (other.CompareTag("Player") || other.CompareTag("Trailer"))
        {
            playerCloseToCar = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") || other.CompareTag("Trailer"))
        {
            playerCloseToCar = false;
        }
    }

    //Main Function
    public void Update ()
    {
        if (playerCloseToCar)
        {
            speed = 0f;
            return;
        }

        //Car Raycasting
        RaycastHit[] hits = Physics.RaycastAll (new Vector3 (transform.position.x, transform.position.y + 1.0f, transform.position.z),
            transform.forward,
            10.0f);
        bool obstacle = false;

        obstacle = FindObstacle(hits, obstacle);

        // The side check is passed the forward result, so FindObstacle returns true if either ray
        // is blocked; the car only restarts when both are clear.
        hits = Physics.RaycastAll(new Vector3(transform.position.x, transform.position.y + 1.0f, transform.position.z + 1.0f),
            transform.right,
            1.7f);

        if (!FindObstacle(hits, obstacle))
        {
            // Restarting is delayed: once the path is clear and speed differs from the default,
            // one MoveCar coroutine restores defSpeed after two seconds. waitForMove prevents a
            // new coroutine from starting every frame.
            if (speed != defSpeed && !waitForMove)
            {
                waitForMove = true;
                StartCoroutine(MoveCar());
            }
        }

        //End of Car Raycast

        if (curNode == null)
        {
            gameObject.SetActive(false);
            return;
        }

        Quaternion targetRotation = Quaternion.LookRotation(curNode.transform.position - transform.position);
        // The Slerp factor is deltaTime times damping; with damping 6 at 60 frames per second,
        // each frame closes about 10 percent of the remaining turn.
        transform.rotation = Quaternion.Slerp (transform.rotation, targetRotation, Time.deltaTime * damping);

        // Within 3 units the node counts as reached; waypoint flags may start a pause before the
        // next node is picked.
        if (Vector3.Distance(curNode.transform.position, transform.position) > 3f)
        {
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }
        else
        {
            if (doesActions && curNode.GetComponent<Waypoint>().actionNode)
            {
                StartCoroutine(DoAction());
            }
            if (curNode.GetComponent<Waypoint>().trafficNode &&
                curNode.GetComponent<Waypoint>().redLight)
            {
                StartCoroutine(DoAction());
            }

            curNode = FindNewNode();
            // FindNewNode only picks while newNode is null, so newNode must be cleared after each
            // use.
            newNode = null;
        }

        if (curNode == null)
        {
            return;
        }


    }

    private bool FindObstacle(RaycastHit[] hits, bool obstacle)
    {
        foreach (RaycastHit hit in hits)
        {
            if (hit.transform != transform)
            {
                if (hit.collider.CompareTag("TrafficCar"))
                {
                    trafficCar = null;
                    trafficCar = hit.collider.GetComponent<CarAI>();
                    // Only a solid, non-trigger collider that carries a CarAI stops this car at
                    // once; otherwise a negative speed is only clamped to zero.
                    if (hit.collider &&
                        trafficCar && !hit.collider.isTrigger)
                    {
                        speed = 0;
                        obstacle = true;
                        return obstacle;
                    }
                    else if (speed < 0)
                    {
                        speed = 0;
                    }
                }
            }
            if (hit.collider.CompareTag("Player") || hit.collider.CompareTag("Trailer"))
            {
                speed = 0;
                obstacle = true;
            }
        }

        return obstacle;
    }

    IEnumerator MoveCar ()
	{
        yield return new WaitForSeconds(2f);

        waitForMove = false;
        speed = defSpeed;
    }

    //This function updates the AI Speed according to City/Highway
	public void UpdateSpeeds (bool inCityNow)
	{
        inCity = inCityNow;
		if (inCity) {
			defSpeed = citySpeed;
		}
		else {
			defSpeed = highWaySpeed;
		}
		// Also resets the current speed, so calling this while stopped restarts the car
		// immediately.
		speed = defSpeed;
	}

    //This finds the next node from the Possible Nodes
    public GameObject FindNewNode ()
	{
        int cycles = 10;
        possibleNodes = curNode.GetComponent<Waypoint>().possibleNodes;
        if (possibleNodes.Length == 0)
        {
            gameObject.SetActive(false);
            return preNode;
        }

        // Makes up to 10 random picks. With dontBackTrack, every draw of preNode is rejected, so a
        // node linked only back to the previous one can yield null, and the car then deactivates
        // on the next Update.
        while(newNode == null && (cycles--) > 0)
        {
            newNode = possibleNodes[Random.Range(0, possibleNodes.Length)];

            if(dontBackTrack && newNode == preNode)
                newNode = null;
        }

        preNode = curNode;
        return newNode;
    }

    /// <summary>
    /// Find Start Node If Car Get Spawned
    /// </summary>
    public GameObject FindStartNode()
    {
        GameObject nearestNode = this.gameObject;
        float minDistance = float.PositiveInfinity;
        Vector3 position = transform.position;
        foreach (GameObject node in BotController.Instance.nodes)
        {
            float distance = Vector3.Distance(node.transform.position, position);
            if (distance < minDistance)
            {
                nearestNode = node;
                minDistance = distance;
            }
        }
        return nearestNode;
    }

    IEnumerator DoAction()
    {
        speed = 0.0f;
        // Integer Random.Range excludes the upper bound, so the pause lasts 3 to 11 whole seconds;
        // waitForMove keeps MoveCar from ending it early, and afterwards speed becomes 2 rather
        // than defSpeed.
        waitForMove = true;
        yield return new WaitForSeconds(Random.Range(3, 12));
        waitForMove = false;
        speed = 2.0f;
    }

    public event System.Action<CarAI> OnDetached;

    public event System.Action<CarAI> OnAttached;
}
