/*
 * Links a ground layer, taken from a sample object, to the pool keys spawned on that layer.
 */
using UnityEngine;

[System.Serializable]
public class BotSet
    {
        public GameObject objectWithAllowedLayer;
        public string[] keys;
        public int density;
    }
