// The game scene, built in code: Missions.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class GameScene
{
    static void BuildMissions()
    {
    }
}
