/*
 * Serializable data for one task: its place and reward, the action and count it requires, and
 * object sets switched on or off before and after it.
 */
using UnityEngine;
using System;

[Serializable]
public class Task
{
    public Transform position;
    public float radius;
    public int reward;
    public string special_name;
    [TextArea]
    public string description;
    public Transform startPosition;
    public CarType carType;
    public ItemType actionRequired;
    public int quantityActionRequired;
    public ObjectSet setObjectsActiveForTask;
    public ObjectSet setObjectsInactiveForTask;
    public ObjectSet setObjectsInactiveAfterTask;
    public ObjectSet setObjectsActiveAfterTask;
}
