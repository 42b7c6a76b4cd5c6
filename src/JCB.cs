/*
 * Carries hay or feedPackage bodies with the loader. Entering the trigger records the body, and
 * each stay frame checks JCBController's animator bool. While the bool is true, the body is
 * parented here and made kinematic so it moves with the loader. When the bool is false and the
 * current state's length exceeds its normalizedTime, the body is unparented and physics resumes.
 */
using UnityEngine;

public class JCB : MonoBehaviour
{
    private Rigidbody           hayRigidbody;
    private JCBController       jcbController;
    private bool                hayConnect;

    void Start()
    {
        // A JCBController must be in the scene when Start runs, because each stay frame reads its
        // animator.
        jcbController       = FindObjectOfType<JCBController>();
    }

    void Update()
    {
	}

    void OnTriggerEnter(Collider coll)
    {
        Debug.Log("1111111111111111111");
        if (coll.gameObject.CompareTag("hay") || coll.gameObject.CompareTag("feedPackage"))
        {
            Debug.Log("CollisionEnter");
            hayConnect                      = true;
            hayRigidbody                    = coll.gameObject.GetComponent<Rigidbody>();
        }
    }

    void OnTriggerEnterExit(Collider coll)
    {
        if (coll.gameObject.CompareTag("hay") || coll.gameObject.CompareTag("feedPackage"))
        {
            Debug.Log("CollisionExit");
            hayConnect                      = false;
            hayRigidbody                    = null;
        }
    }

    void OnTriggerStay(Collider coll)
    {
        if (coll.gameObject.CompareTag("hay") || coll.gameObject.CompareTag("feedPackage"))
        {
            // The bool is read every frame the body stays inside, so carrying starts or stops as
            // soon as the button flips it.
            if (jcbController.jcbrAnimator.GetBool(jcbController.JCB_ANIM_STATE))
            {
                // The body moved here is the one stored by the latest OnTriggerEnter, so with two
                // bales inside, the most recently entered one is carried.
                hayRigidbody.transform.SetParent(gameObject.transform);
                hayRigidbody.isKinematic    = true;
            }
            else
            if (jcbController.jcbrAnimator.GetCurrentAnimatorStateInfo(0).length > jcbController.jcbrAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime)
            {
                hayRigidbody.transform.SetParent(null);
                hayRigidbody.isKinematic    = false;
                Debug.Log("Disonnect");
            }
         }
        else
        {
            hayConnect                      = false;
        }
    }

}
