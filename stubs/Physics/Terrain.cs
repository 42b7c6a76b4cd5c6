// Stand-in for Unity's Terrain and TerrainData (engine not available here): a heightfield and an
// alphamap store the host fills; nothing is drawn.
using System;

namespace UnityEngine
{
    public class TerrainLayer : Object
    {
    }

    public class TerrainData : Object
    {
        int heightRes = 33, alphaRes = 16;
        float[,] heights = new float[33, 33];
        float[,,] alphamaps = new float[16, 16, 0];
        TerrainLayer[] layers = new TerrainLayer[0];

        public Vector3 size = new Vector3(1000f, 600f, 1000f);

        public int heightmapResolution
        {
            get { return heightRes; }
            set { heightRes = value; heights = new float[value, value]; }
        }

        // Heights are 0..1 of size.y, indexed [z, x] as in Unity.
        public void SetHeights(int xBase, int yBase, float[,] values)
        {
            for (int j = 0; j < values.GetLength(0); j++)
                for (int i = 0; i < values.GetLength(1); i++)
                    heights[yBase + j, xBase + i] = values[j, i];
        }

        // x and y are 0..1 across the terrain; the result is in world units above the terrain's base.
        public float GetInterpolatedHeight(float x, float y)
        {
            if (heightRes < 2) return heights[0, 0] * size.y;
            float fx = Math.Clamp(x, 0f, 1f) * (heightRes - 1), fy = Math.Clamp(y, 0f, 1f) * (heightRes - 1);
            int x0 = Math.Min((int)fx, heightRes - 2), y0 = Math.Min((int)fy, heightRes - 2);
            float tx = fx - x0, ty = fy - y0;
            float a = heights[y0, x0] + (heights[y0, x0 + 1] - heights[y0, x0]) * tx;
            float b = heights[y0 + 1, x0] + (heights[y0 + 1, x0 + 1] - heights[y0 + 1, x0]) * tx;
            return (a + (b - a) * ty) * size.y;
        }

        public int alphamapResolution
        {
            get { return alphaRes; }
            set { alphaRes = value; ResetAlphamaps(); }
        }
        public int alphamapWidth { get { return alphaRes; } }
        public int alphamapHeight { get { return alphaRes; } }
        public int alphamapLayers { get { return layers.Length; } }

        public TerrainLayer[] terrainLayers
        {
            get { return layers; }
            set { layers = value ?? new TerrainLayer[0]; ResetAlphamaps(); }
        }

        // A fresh alphamap is all first layer.
        void ResetAlphamaps()
        {
            alphamaps = new float[alphaRes, alphaRes, layers.Length];
            if (layers.Length > 0)
                for (int y = 0; y < alphaRes; y++)
                    for (int x = 0; x < alphaRes; x++)
                        alphamaps[y, x, 0] = 1f;
        }

        // Indexed [y, x, layer], y running along z.
        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            var map = new float[height, width, layers.Length];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    for (int l = 0; l < layers.Length; l++)
                        map[j, i, l] = alphamaps[y + j, x + i, l];
            return map;
        }

        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            for (int j = 0; j < map.GetLength(0); j++)
                for (int i = 0; i < map.GetLength(1); i++)
                    for (int l = 0; l < map.GetLength(2); l++)
                        alphamaps[y + j, x + i, l] = map[j, i, l];
        }
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;

        public static Terrain activeTerrain
        {
            get
            {
                foreach (Terrain t in FindObjectsOfType<Terrain>()) if (t.enabled) return t;
                return null;
            }
        }

        // Height at worldPosition's x, z relative to the terrain's own y, as in Unity.
        public float SampleHeight(Vector3 worldPosition)
        {
            Vector3 pos = transform.position, s = terrainData.size;
            return terrainData.GetInterpolatedHeight((worldPosition.x - pos.x) / s.x, (worldPosition.z - pos.z) / s.z);
        }
    }
}
