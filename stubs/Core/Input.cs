// Stand-in for Unity's Input (engine not available here): the device is the host, which sets axes and
// presses keys (a key pressed before a frame is down during that frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool GetKeyDown(string name) { return down.Contains(name.ToLowerInvariant()); }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void PressKey(string name) { pressed.Add(name.ToLowerInvariant()); }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }
        internal static void Reset() { axes.Clear(); pressed.Clear(); down.Clear(); }
    }
}
