/*
 * Serializable pair of a shader property name and a flag marking it as normal.
 */
using System;

[System.Serializable]
public class ShaderProperties
{
    public bool markAsNormal = false;
    public string propertyName;

    public ShaderProperties(bool normal, string name)
    {
        markAsNormal = normal;
        propertyName = name;
    }
}
