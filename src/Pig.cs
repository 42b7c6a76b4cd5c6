/*
 * Moves a pig around its pen with a CharacterController. At Start it takes one random waypoint
 * group from the Paddock, and it switches between idling and walking each time a random countdown
 * runs out. While walking it asks the NavMesh for a path to the current waypoint, steers toward a
 * point near the path's first corner, and moves on to the next waypoint when close enough. Fall
 * speed builds up whenever neither the controller nor a short downward ray finds ground, and is
 * cleared once one does.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Pig : MonoBehaviour
{
    float fallvelocity;
    public float GravityMult = 1;

    Vector3 moveDirection;
    Vector3 direction;
    public Transform Myself;
    public float Slip = 10;
    public float Speed = 3;

    public Vector3 targetPosition;

    public int timethink;
    public enum State
    {
        Idle,
        Walk
    }

    public State state;

    CharacterController characterController;
    bool isDead;
    bool away;

    public NavMeshPath nmp;

    public int nextWayPoint;

    public Transform moveTarget;

    public float nextPointRadius;
    public float stoppingDistance;
    public float remainingDistance;

    public List<Transform> wayPoints;

    private Vector3 point;

    private Transform _parent;


    void Start()
    {
        _parent = transform.root;
        nmp = new NavMeshPath();

        if (Myself == null) Myself = gameObject.transform;

        Paddock p = FindObjectOfType<Paddock>();

       // Each pig picks one child group at random, so several pigs can share a route; the
       // Paddock's waypoints need at least one child group.
       GameObject wayPointsPig = p.waypoints.GetChild(Random.Range(0, p.waypoints.childCount)).gameObject;

       for(int i = 0; i < wayPointsPig.transform.childCount; i++)
       {
           wayPoints.Add(wayPointsPig.transform.GetChild(i));
       }

        characterController = GetComponent<CharacterController>();
    }

    public float DistanceToGround = 0.1f;

    bool isGrounded;

    void Update()
    {
        if (timethink <= 0)
        {
            // The countdown runs in frames, not seconds: a new state is chosen every 100 to 499
            // Updates, and because the int Random.Range excludes 2, the state is Idle or Walk.
            timethink = Random.Range(100, 500);
            state = (State)Random.Range(0, 2);
        }
        else timethink--;


        int dir = 1;

        if(GroundChecking())
        {
            isGrounded = true;
            fallvelocity = 0;
        }else{
            isGrounded = false;
        }


        targetPosition.y = transform.position.y;
        Quaternion targetSlopeRotation = Quaternion.LookRotation(((point - transform.position) * dir).normalized);
        switch (state)
        {
            case State.Idle:
                Myself.GetComponent<Animator>().SetBool("walk", false);
                moveDirection = Vector3.zero;
                break;
            case State.Walk:
                Myself.GetComponent<Animator>().SetBool("walk", true);
                direction = (point - transform.position).normalized;
                // Eases the heading toward the path point: with Slip 10 at 60 fps, about 17% of
                // the remaining turn is applied each frame.
                moveDirection = Vector3.Lerp(moveDirection, direction, Time.deltaTime * Slip);
                Patrol();
                break;
        }
        // Vertical motion comes only from the accumulated fall speed.
        moveDirection.y = fallvelocity;

        if (characterController != null && characterController.enabled)
            {
                characterController.Move(moveDirection * Speed * Time.deltaTime);
            }
        
        if (state != State.Idle)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, targetSlopeRotation, Time.deltaTime * 3);
        }
        if (!isGrounded)
        {
            fallvelocity -= (90 * GravityMult) * Time.deltaTime;
        }
    }
    
    public bool GroundChecking()
        {
            if(GetComponent<Collider>())
                {
                    if(characterController.isGrounded == true)
                        return true;

                    RaycastHit hit;
                    // Casts from the collider's centre and reaches DistanceToGround + 0.1, which
                    // is 0.2 by default.
                    if (Physics.Raycast(GetComponent<Collider>().bounds.center, -Vector3.up, out hit, DistanceToGround + 0.1f))
                        return true;
                }

            return false;
        }

    void Patrol()
    {
        // GetPos reads the path that Move computed on the previous frame, so the steering point
        // lags by one frame and keeps its default until a path exists.
        GetPos();
        Move();
        remainingDistance = Vector3.Distance(gameObject.transform.position, wayPoints[nextWayPoint].position);

        // The index wraps with modulo, so with 4 waypoints index 3 goes back to 0.
        if (remainingDistance <= stoppingDistance)
        {
            //point reached
            nextWayPoint = (nextWayPoint + 1) % wayPoints.Count; //увеличиваем точку назначения
        }
    }

    void Move()
    {
        NavMesh.CalculatePath(gameObject.transform.position, wayPoints[nextWayPoint].position, NavMesh.AllAreas, nmp);

        for (int i = 0; i < nmp.corners.Length - 1; i++)
            Debug.DrawLine(nmp.corners[i], nmp.corners[i + 1], Color.red);
    }

    void GetPos()
    {
        int index = 1;

        float distBetween;
        if (index < nmp.corners.Length)
        {
            distBetween = Vector3.Distance(nmp.corners[index], nmp.corners[index - 1]);
            // Blends from the second corner toward the first with t = deltaTime * 5, about 0.08 at
            // 60 fps, so the point sits just short of the second corner. With fewer than two
            // corners the point is left unchanged.
            point = Vector3.Lerp(nmp.corners[index], nmp.corners[index - 1], Time.deltaTime * 5f);
        }
        
    }
}
