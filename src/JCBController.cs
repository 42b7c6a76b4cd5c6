/*
 * Owns the PlayerJCB Animator and the JCBButton that flips its up bool. JCB reads the public
 * jcbrAnimator and JCB_ANIM_STATE to decide when to carry or drop a bale.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class JCBController : MonoBehaviour
{
    public string               JCB_ANIM_STATE              = "up";

    public Sprite               workState;
    public Sprite               driveState;

    private Button              jcbButton;
    private TraktorInstrument   jcbInstrument;
    public Animator             jcbrAnimator;
    private Collider            triggerSprinkler;
    private List<Collider>      colliders;

    void Start()
    {
        jcbrAnimator            = GameObject.Find("PlayerJCB").GetComponent<Animator>();
        colliders               = new List<Collider>();

        jcbButton               = GameManager.instance.individualJCBGUI.Find("JCBButton").GetComponent<Button>();
        jcbButton.onClick.AddListener(JcbButtonHandler);
    }

    private void JcbButtonHandler()
    {
        // Presses are ignored while the current state has not played once through (normalizedTime
        // under 1, whatever its length in seconds). The bool flips only once it has.
        if (jcbrAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            return;
        }
        jcbrAnimator.SetBool(JCB_ANIM_STATE, !jcbrAnimator.GetBool(JCB_ANIM_STATE));
        Debug.Log("!!!!!");
        if (!jcbrAnimator.GetBool(JCB_ANIM_STATE))
        {
            Debug.Log("@@@@@@@@@");
        }
        else {
            Debug.Log("3333333333");
            // When the bool turns true, a call by name is scheduled for ten seconds later.
            Invoke("EnableParticles", 10.0f);
        }
    }

    private void EnableButton ()
    {
        jcbButton.interactable = true;
    }
}
