/*
 * Holds a Quaternion as four plain floats in a serializable struct, so rotations can be stored in
 * the save data; Q rebuilds the Quaternion from them.
 */
using System;
using UnityEngine;


[Serializable]
public struct QuaternionSerializer
{
    public float x;
    public float y;
    public float z;
    public float w;

    public QuaternionSerializer(Quaternion q)
    {
        x = q.x;
        y = q.y;
        z = q.z;
        w = q.w;
    }

    /// <summary>
    /// Because this is a struct, calling Fill on a copy, such as a value read from a list, changes
    /// only that copy.
    /// </summary>
    public void Fill(Quaternion q)
    {
        x = q.x;
        y = q.y;
        z = q.z;
        w = q.w;
    }

    public Quaternion Q
    {
        get { return new Quaternion(x, y, z, w); }
    }

}
