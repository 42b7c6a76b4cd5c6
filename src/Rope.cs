/*
 * A rope drawn by its LineRenderer.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class Rope : MonoBehaviour
{
    public LineRenderer lr;

    void Awake()
    {
        lr = GetComponent<LineRenderer>();
    }
}
