/*
 * Tracks whether this car is hooked for towing and reports hard collisions through
 * CollisionHappened. Decoupling makes the rigidbody dynamic and hides the halo. Any other state
 * shows the halo and makes the body kinematic two seconds later.
 */
using System;
using UnityEngine;
using Random = System.Random;

public class CarEvacuation : MonoBehaviour
{
    public GameObject halo;
    private Rigidbody rb;
    public bool block;
    public Transform hookPos;

    public System.Action CollisionHappened;

    public EvacuationState State { get; private set; }

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        State = EvacuationState.Decoupled;
        block = false;
    }

    public void ChangeState(EvacuationState newState)
    {
        Debug.Log("CarNewState " + newState);
        State = newState;
        if (State == EvacuationState.Decoupled)
        {
            CancelInvoke("SetRigidbody");
            rb.isKinematic = false;
            halo.SetActive(false);
        }
        else
        {
            Invoke("SetRigidbody", 2.0f);
            halo.SetActive(true);
        }
    }

    void SetRigidbody()
    {
        rb.isKinematic = true;
    }
    
    private void OnCollisionEnter(Collision collision)
    {
        // A collision is reported only when it has at least one contact, a relative speed of 6 or
        // more, no active block, and another object whose name does not contain "Log".
        if(collision.contacts.Length < 1 ||
            collision.relativeVelocity.magnitude < 6 ||  // detaching cars
           block || collision.gameObject.name.Contains("Log"))
        {
            return;
        }
        
        if(CollisionHappened != null)
            CollisionHappened();
    }
    
    /// <summary>
    /// Suppresses collision reports for five seconds.
    /// </summary>
    public void DamageBlocker()
    {
        block = true;
        CancelInvoke("DeactivateBlock");
        Invoke("DeactivateBlock", 5);
    }
    
    void DeactivateBlock()
    {
        block = false;
    }
}
