// Stand-in for Unity's LayerMask (engine not available here): layer names come from EngineHost.layerNames.
namespace UnityEngine
{
    /// <summary>
    /// Converts layer names to indexes and bit masks; unknown names add no bit.
    /// </summary>
    [System.Serializable]
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
        public static int NameToLayer(string layerName) { return System.Array.IndexOf(EngineHost.layerNames, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? EngineHost.layerNames[layer] ?? "" : ""; }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }
}
