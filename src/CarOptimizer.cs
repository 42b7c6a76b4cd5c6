/*
 * Collects every CarAI under this object at Start and caches their transforms and GameObjects in
 * arrays indexed like carAI, together with the player's transform, then starts the
 * DistanceOptimizer coroutine.
 */
using System.Collections;
using UnityEngine;

public partial class CarOptimizer : MonoBehaviour
{
    // Optimizes performance
    private Transform player;
    private Transform[] children;
    private GameObject[] childrenGameObjects;
    private CarAI[] carAI;
    public float optimizeDistance = 150f;

    private void Start()
    {
        player = GameManager.instance.playerTransform;
        carAI = GetComponentsInChildren<CarAI>();

        children = new Transform[carAI.Length];

        childrenGameObjects = new GameObject[carAI.Length];

        for (int i = 0; i < carAI.Length; i++)
        {
            children[i] = carAI[i].transform;
            childrenGameObjects[i] = carAI[i].gameObject;
        }

        StartCoroutine(DistanceOptimizer());
    }

    private IEnumerator DistanceOptimizer()
    {
        WaitForSeconds wait = new WaitForSeconds(1f);
        while (true)
        {
            for (int i = 0; i < children.Length; i++)
            {
                bool near = Vector3.Distance(children[i].position, player.position) < optimizeDistance;
                if (childrenGameObjects[i].activeSelf != near) childrenGameObjects[i].SetActive(near);
            }
            yield return wait;
        }
    }
}
