/*
 * Serializable wrapper that groups an array of game objects as one set.
 */
using UnityEngine;

[System.Serializable]
public class ObjectSet
{
    public GameObject[] objects;
}
