/*
 * Gives a GameObject an inspector-editable terrain identifier string.
 */
using UnityEngine;

public class EasyRoads3DTerrainID : MonoBehaviour
{
    public string terrainid;
}
