/*
 * Trigger zone that hands any entering object tagged hay or feedPackage, as its Package component,
 * to the Upload method of the KUHN component on the linked instrument.
 */
using UnityEngine;

public class UploadArea : MonoBehaviour
{
    public TraktorInstrument instrument;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void OnTriggerEnter(Collider coll)
    {
        if(coll.gameObject.CompareTag("hay") || coll.gameObject.CompareTag("feedPackage"))
        {
            Debug.Log("UPLOAD");
            instrument.GetComponent<KUHN>().Upload(coll.GetComponent<Package>());
        }
    }
}
