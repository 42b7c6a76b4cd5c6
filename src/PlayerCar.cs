/*
 * Serializable record of one car's purchase state, upgrades, fuel, durability and cargo capacity;
 * upgrades start at level 1 and both maxima are fixed at 100.
 */
using UnityEngine;

[System.Serializable]
public class PlayerCar
{
    public CarType type;
    public int engineUpgrade;
    public int brakeUpgrade;
    public int steerUpgrade;
    public float tankVolume;
    public float MAXTANKVOLUME;
    public float durability;
    public float MAXDURABILITY;
    private int _capacity;
    private int _maxCapacity;
    public int price;

    public bool bought;
    public bool current;

    /// <summary>
    /// maxCapacity defaults to 0, so Capacity accepts only 0 or below until MaxCapacity is raised.
    /// </summary>
    public PlayerCar(CarType type, int price, bool bought = false, float tankVolume = 100f, float durability = 100f, int maxCapacity = 0)
    {
        this.type = type;
        this.price = price;
        this.bought = bought;
        this.tankVolume = tankVolume;
        this.MAXTANKVOLUME = 100f;
        this.durability = durability;
        this.MAXDURABILITY = 100f;
        this._capacity = 0;
        this._maxCapacity = maxCapacity;
        engineUpgrade = 1;
        brakeUpgrade = 1;
        steerUpgrade = 1;
        current = false;

    }


    public int Capacity{
        get{ return _capacity;}
        // A value over the maximum is dropped silently: with a maximum of 3, setting 5 keeps the
        // old value.
        set
        {
            if(value <= _maxCapacity)
            {
                _capacity = value;
            }
        }
    }

    public int MaxCapacity
    {
        get{ return _maxCapacity;}
        set{ _maxCapacity = value;}
    }
}
