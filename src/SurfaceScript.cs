/*
 * On start, gives this renderer its own copy of a Resources material picked by the parent
 * MarkerScript, with alpha set to surfaceOpacity.
 */
using UnityEngine;

public class SurfaceScript : MonoBehaviour
{
    private void Start()
    {
        Material material;

        // materialType 0 picks surfaceMaterial; any other value picks surfaceAlphaMaterial.
        if (transform.parent.GetComponent<MarkerScript>().objectScript.materialType == 0)
        {
            // Instantiate copies the loaded asset so the opacity change stays on this object.
            material = (Material)Instantiate(Resources.Load("surfaceMaterial", typeof(Material)));
        }
        else
        {
            material = (Material)Instantiate(Resources.Load("surfaceAlphaMaterial", typeof(Material)));
        }

        Color tempColor;
        tempColor = new Color();

        tempColor.r = material.color.r;
        tempColor.g = material.color.g;
        tempColor.b = material.color.b;

        tempColor.a = transform.parent.GetComponent<MarkerScript>().objectScript.surfaceOpacity;

        material.color = tempColor;
        gameObject.GetComponent<Renderer>().sharedMaterial = material;
    }
}
