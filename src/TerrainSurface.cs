/*
 * Reads terrain texture-layer weights at a world position, and picks the dominant layer by taking
 * the highest weight.
 */
using UnityEngine;

public class TerrainSurface : MonoBehaviour {

    /// <summary>
    /// Получаем микс из слоев терреina в заданной точке
    /// </summary>
    /// <param name="worldPos">World position.</param>
    public static float[] GetTextureMix( Vector3 worldPos)
    {
        Terrain terrain = Terrain.activeTerrain;
        TerrainData td = terrain.terrainData;
        Vector3 tp = terrain.transform.position;
        // Converts the offset from the terrain origin into alphamap cells. For example, a terrain
        // at x 0, 1000 wide, with alphamapWidth 512, maps worldPos.x 250 to cell 128.
        int _x = (int)(( worldPos.x - tp.x) / td.size.x * td.alphamapWidth);
        int _y = (int)(( worldPos.z - tp.z) / td.size.z * td.alphamapHeight);
        float[ , ,] alpha = td.GetAlphamaps(_x,_y,1,1);
        // Holds one weight per terrain layer, read from the single sampled cell.
        float[] ret = new float[alpha.GetUpperBound(2) + 1];
        for (int i = 0; i < ret.Length; i++)
        {
            ret[i] = alpha[0, 0, i];
        }
        return ret;
    }

    public static int GetMainTexture(Vector3 worldPos)
    {
        float[] mix = GetTextureMix(worldPos);
        float max = 0;
        int maxIndex = 0;
        for (int i = 0; i < mix.Length; i++)
        {
            // Strict comparison keeps the first layer on ties; if every weight is 0, index 0 is
            // returned.
            if (mix[i] > max)
            {
                maxIndex = i;
                max = mix[i];
            }
        }
        return maxIndex;
    }
}
