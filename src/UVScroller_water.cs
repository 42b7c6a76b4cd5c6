/*
 * Scrolls three textures of the renderer's material at rates tied to elapsed time.
 */
using UnityEngine;

[System.Serializable]
public class UVScroller_water : MonoBehaviour {
	public float scrollSpeed;
	public UVScroller_water(){
		this.scrollSpeed = 0.1f;
	}
	public virtual void Update () {
		// With time 10 and speed 0.1 the offset is 1: main and height textures move to (0.5, 1),
		// foam to (0.25, 1).
		float offset = Time.time * scrollSpeed;
        Material mat = GetComponent<Renderer>().material;
        mat.SetTextureOffset("_MainTex", new Vector2(offset * 0.5f, offset * 1));
        mat.SetTextureOffset("_HeightTex", new Vector2(offset / 2f, offset));
        mat.SetTextureOffset("_FoamTex", new Vector2(offset / 4f, offset * 1));
	}
	public virtual void Main () {
		return;
	}
}
