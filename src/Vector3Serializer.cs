using System;
using UnityEngine;


[Serializable]
public struct Vector3Serializer
{
    public float x;
    public float y;
    public float z;

    public Vector3Serializer(Vector3 v)
    {
        x = v.x;
        y = v.y;
        z = v.z;
    }

    public Vector3 V3
    {
        get { return new Vector3(x, y, z); }
    }

}
