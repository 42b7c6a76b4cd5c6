/*
 * Scrolls the water material's wave offset every frame, in the editor as well, from the wave speed
 * and scale read off the renderer's shared material.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour
    {
        private void Update()
        {
            var renderer = GetComponent<Renderer>();
            if (!renderer)
            {
                return;
            }

            Material mat = renderer.sharedMaterial;
            if (!mat)
            {
                return;
            }

            Vector4 waveSpeed = mat.GetVector("WaveSpeed");
            float waveScale = mat.GetFloat("_WaveScale");

            float t = (Time.time / 20.0f);
            var offset = waveSpeed * (t * waveScale);
            // Each component wraps into 0..1. For example, at Time.time 40 t is 2, and with scale
            // 0.5 and speed x 0.8 the x offset is 0.8.
            var offsetVector = new Vector4(Mathf.Repeat(offset.x, 1.0f), Mathf.Repeat(offset.y, 1.0f), Mathf.Repeat(offset.z, 1.0f), Mathf.Repeat(offset.w, 1.0f));
            mat.SetVector("_WaveOffset", offsetVector);
        }
    }
}
