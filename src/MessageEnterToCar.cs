/*
 * Serializable pair of a character object and a car transform, set by the constructor.
 */
using UnityEngine;

[System.Serializable]
public class MessageEnterToCar
{
    public GameObject character;
    public Transform carTransform;

    public MessageEnterToCar(GameObject character, Transform carTransform)
    {
        this.character = character;
        this.carTransform = carTransform;
    }
}
