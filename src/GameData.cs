/*
 * Holds the whole saved game as one serializable object of public fields with no behaviour of its
 * own. Counters and flags record player progress, tutorials, seed and fertilizer stock, and the
 * fill states of machines, feeders, milk station, milk truck, paddock and water tanks. Owned
 * vehicles and trailers, field statuses and object placements sit in arrays and lists that are
 * null on a freshly constructed instance. Placements are kept as separate position and rotation
 * collections for each object kind.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The Serializable attribute lets serializers that require it write and read an instance as a
/// whole.
/// </summary>
[System.Serializable]
public class GameData {

	// player level
	public int currentCar = 0;
	public int playerLevel;
	public int missionLevel = 0;
	public int highestLevel;
	public int steeringType = 0;

    public int tutorialCompleted;
    public int tutorialCompletedLogging;
    public int tutorialCompletedTow;
    public int menuSteeringChoose = 0;

    public int seeds = 0;
    public int maxSeeds;

    public int fertilizer = 0;
    public int maxFertilizer;

	public int kuhnState = 0;
	public float kuhnLevelFilling = 0f;
	public int kuhnFeedCount = 0;
    public int kuhnHayCount = 0;
	public int kuhnCount = 0;

    public bool full = false;
    public bool filling = false;

    public bool feederFull = false;
    public float feederLevelFilling = 0.0f;
    public bool feederFilling = false;

    public bool milkStationFull = false;
    public float milkStationLevelFilling = 0.0f;
    public bool milkStationFilling = false;
    
    public bool milkTruckFull = false;
    public float milkTruckLevelFilling = 0.0f;

    public int paddockPigsCount = 0;
    public int paddockHayCount = 0;
    public float feedersFillingLevel = 0.0f;
    public float waterPricepFilling = 0f;
    public int pricepFeedCount = 0;
    public int pricepPigsCount = 0;
    public float waterTanksFillingLevel = 0.0f;
        
	public PlayerCar[] cars;
    public PlayerTrailer[] trailers;

	// field statuses
	public List<FieldInformation> fields;

	// positions of the cars
	public Vector3Serializer[] carPositions;
	public QuaternionSerializer[] carRotations;

	// hay stack positions
	public List<Vector3Serializer> hayPositions;
	public List<QuaternionSerializer> hayRotations;

	// cut grass positions
	public List<Vector3Serializer> cutGrassPositions;
	public List<QuaternionSerializer> cutGrassRotations;

	// feed positions
	public List<Vector3Serializer> feedPositions;
	public List<QuaternionSerializer> feedRotations;

    //fog of war
    public byte[] fogOfWar;
}
