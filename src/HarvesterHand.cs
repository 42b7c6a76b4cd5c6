/*
 * Tracks whether a Tree-tagged collider is inside this trigger. It stores the tree and sets
 * treeCaptured on enter, clears them on exit, and raises HandStateChanged each time so listeners
 * can read the new state.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class HarvesterHand : MonoBehaviour
{
    public bool                 treeCaptured;
    public System.Action        HandStateChanged;
    public GameObject           tree;

    void OnTriggerEnter(Collider otherCollider)
    {
        if (otherCollider.tag == "Tree")
        {
            treeCaptured    = true;
            tree            = otherCollider.gameObject;
            HandStateChanged();
        }
    }

    void OnTriggerExit(Collider otherCollider)
    {
        if (otherCollider.tag == "Tree")
        {
            treeCaptured    = false;
            tree            = null;
            HandStateChanged();
        }
    }
}
