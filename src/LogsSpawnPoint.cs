/*
 * Holds two Inspector-set vectors, spawnPos and spawnRot, without behaviour.
 */
using UnityEngine;

public class LogsSpawnPoint : MonoBehaviour
{
    public Vector3 spawnPos;
    public Vector3 spawnRot;
}
