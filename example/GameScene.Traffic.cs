// The game scene, built in code: Traffic.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class GameScene
{
    static void BuildTraffic()
    {
    }
}
