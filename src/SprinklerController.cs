/*
 * Toggles a sprinkler from a GUI button: each press flips the Animator bool Active, locks the
 * button for 10 seconds and, 8 seconds later, sets the sprinkler colliders to match. Turning on
 * starts looping particles after 10 seconds; turning off stops them at once. A trailer unplug
 * forces it off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SprinklerController : MonoBehaviour
{
    private Button sprinklerButton;
    private TraktorInstrument sprinklerInstrument;

    private Animator sprinklerAnimator;

    private const string SPRINKLE_ANIM_STATE = "Active";

    public Sprite workState;

    public Sprite driveState;

    private Collider triggerSprinkler;

    private List<Collider> colliders;

    /// <summary>
    /// Looks up objects by fixed names, so the UF1801_watering object and the SprinklerButton child
    /// must exist when Start runs.
    /// </summary>
    private void Start()
    {
        colliders = new List<Collider>();
        sprinklerAnimator = GameObject.Find("UF1801_watering").GetComponent<Animator>();
        triggerSprinkler = sprinklerAnimator.GetComponent<Collider>();
        sprinklerButton = GameManager.instance.individualFertilizerGUI.Find("SprinklerButton").GetComponent<Button>();
        sprinklerButton.onClick.AddListener(SprinklerButtonHandler);
        GameManager.instance.fieldsController.TrailerUnpluged += TrailerUnplugedHandler;
    }

    private void TrailerUnplugedHandler()
    {
        // Only acts when the sprinkler is on, so the call toggles it off.
        if (sprinklerAnimator.GetBool(SPRINKLE_ANIM_STATE)) {
            SprinklerButtonHandler();
        }
    }

    private void SprinklerButtonHandler()
    {
        sprinklerAnimator.SetBool(SPRINKLE_ANIM_STATE, !sprinklerAnimator.GetBool(SPRINKLE_ANIM_STATE));
        StartCoroutine(SetTrigger());

        // Reads the bool just flipped above, so this branch runs when the sprinkler has been
        // turned off.
        if (!sprinklerAnimator.GetBool(SPRINKLE_ANIM_STATE)) {
            sprinklerButton.image.overrideSprite = workState;
            ParticleSystem[] ps=null;
            if(GameManager.instance.fieldsController.currentInstrument!=null){
                ps=GameManager.instance.fieldsController.currentInstrument.GetComponentsInChildren<ParticleSystem>();
            }else if(ps==null){
                ps=GameObject.Find("UF1801_watering").GetComponentsInChildren<ParticleSystem>();
            }
            for(int i=0;i<ps.Length;i++){
                ps[i].Stop();
            }
        } else {
            sprinklerButton.image.overrideSprite = driveState;
            // Invoke finds the method by name, so renaming EnableParticles breaks this call.
            Invoke("EnableParticles", 10);
        }
        sprinklerButton.interactable = false;
        Invoke("EnableButton", 10);
    }
    private void EnableButton()
    {
        sprinklerButton.interactable = true;
    }
    private void EnableParticles()
    {
        // Re-checks the state after the delay, since a trailer unplug may have turned it off in
        // between.
        if (GameManager.instance.fieldsController.currentInstrument == null) return;
        if (!sprinklerAnimator.GetBool(SPRINKLE_ANIM_STATE)) {
            sprinklerButton.image.overrideSprite = workState;

            ParticleSystem[] ps = GameManager.instance.fieldsController.currentInstrument.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < ps.Length; i++)
            {
                ps[i].Stop ();
            }
            return;
        }

        ParticleSystem[] particles = GameManager.instance.fieldsController.currentInstrument.GetComponentsInChildren<ParticleSystem> ();
        for (int i = 0; i < particles.Length; i++) {
            particles [i].loop = true;
            particles [i].Play ();
        }
        
    }

    private IEnumerator SetTrigger()
    {
        // Reads the state after the wait, not at the press, so the colliders follow whatever state
        // holds 8 seconds later.
        yield return new WaitForSeconds(8);

        var state = sprinklerAnimator.GetBool(SPRINKLE_ANIM_STATE);

        triggerSprinkler.enabled = state;
        colliders.ForEach(i => i.enabled = state);
    }
}
