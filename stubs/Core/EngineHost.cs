// The stand-in engine's host loop (engine not available here; these names are the stand-in's own):
// RegisterScene adds a scene builder, Load builds a scene at once, Step runs one frame, Run runs a span of
// time, Quit sends OnApplicationQuit, Reset clears the world between runs.
using System;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Seconds of unscaled time one frame lasts.</summary>
        public static float frameTime = 0.02f;
        /// <summary>Whether log messages are also written to the console.</summary>
        public static bool echoLog = true;
        /// <summary>The project's layer names, as in the editor's tag manager.</summary>
        public static readonly string[] layerNames = new string[32];

        static EngineHost() { ResetLayers(); }
        static void ResetLayers()
        {
            Array.Clear(layerNames, 0, 32);
            layerNames[0] = "Default"; layerNames[1] = "TransparentFX"; layerNames[2] = "Ignore Raycast"; layerNames[4] = "Water"; layerNames[5] = "UI";
        }

        public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }
        /// <summary>Builds the named scene now, dropping the current one, as at the program's start.</summary>
        public static void Load(string name) { Engine.LoadNow(name); }
        /// <summary>The inactive holder under which prefabs are kept, so that they neither run nor are found.</summary>
        public static GameObject PrefabHolder { get { return Engine.PrefabHolder; } }
        public static string ActiveScene { get { return Engine.activeScene; } }

        public static void Step() { Engine.Frame(frameTime); }
        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / frameTime - 1e-4f);
            for (int i = 0; i < frames; i++) Step();
        }
        public static void Pause(bool paused) { Engine.BroadcastAll("OnApplicationPause", paused); }
        public static void Quit() { Engine.BroadcastAll("OnApplicationQuit", null); }

        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Input.Reset();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Reset();
            PlayerPrefs.Forget();
            ResetLayers();
        }
    }
}
