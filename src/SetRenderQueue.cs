/*
 * On start, writes render queue numbers into this renderer's shared materials, so every object
 * using those materials changes too.
 */
using UnityEngine;

[AddComponentMenu("Effects/SetRenderQueue")]
[RequireComponent(typeof(Renderer))]
public class SetRenderQueue : MonoBehaviour
{
	public int[] queues;
    public int queue = 1;

    /// <summary>
    /// Assign the new render queue on start.
    /// </summary>

    protected void Start ()
	{
		// A null queues array skips everything, including queue.
		if (GetComponent<Renderer>() && GetComponent<Renderer>().sharedMaterial && queues != null)
		{
			GetComponent<Renderer>().sharedMaterial.renderQueue = queue;
			// queues[0] overrides queue on the first material; entries beyond the material count
			// are ignored.
			for(int i = 0; i < queues.Length && i < GetComponent<Renderer>().sharedMaterials.Length; i++)
				GetComponent<Renderer>().sharedMaterials[i].renderQueue = queues[i];
		}
	}
}
