// The game scene, built in code: Effects.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class GameScene
{
    static void BuildEffects()
    {
    }
}
