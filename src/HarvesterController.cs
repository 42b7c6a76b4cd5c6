/*
 * Wires the harvester reel button. Each press toggles the Active bool on the Harvester's Animator
 * and enables the HarvesterInstrument collider only while the reel is active. It also swaps the
 * button sprite. Start needs GameManager.instance, the harvester GUI and both named objects in
 * place.
 */
using UnityEngine;
using UnityEngine.UI;

public class HarvesterController : MonoBehaviour
{
    private const string ACTIVE_ANIM_STATE = "Active";

    private Button                      fillTubeButton;
    private Animator                    fillTubeAnimator;
    private Collider                    triggerFillContainer;

    private Button                      setReelToWorkStateButton;
    private Animator                    reelAnimator;
    private Collider                    triggerReel;

    public Sprite                       workState;
    public Sprite                       driveState;

    void Start()
    {
        InitFillTube();
        InitReel();
    }

    private void InitReel ()
    {
        reelAnimator                            = FindObjectOfType<Harvester>().GetComponent<Animator>();
        triggerReel                             = GameObject.Find("HarvesterInstrument").GetComponent<Collider>();
        // The reel trigger starts off, which matches an inactive reel; only the button turns it
        // on.
        triggerReel.enabled                     = false;
        
        setReelToWorkStateButton                = GameManager.instance.individualHarvesterGUI.Find("ReelToWorkStateButton").GetComponent<Button>();
        setReelToWorkStateButton.onClick.AddListener(SetReelToWorkButtonHandler);
    }

    private void SetReelToWorkButtonHandler ()
    {
        // The old state is read once, so the animator and the trigger flip together; false becomes
        // true and the collider is enabled.
        bool animState                          = reelAnimator.GetBool(ACTIVE_ANIM_STATE);
        reelAnimator.SetBool(ACTIVE_ANIM_STATE, !animState);
        Debug.Log(triggerReel.enabled);
        triggerReel.enabled                     = !animState;
        Debug.Log(triggerReel.enabled);
        // The sprite follows the new state: workState while the reel is inactive and driveState
        // while it is active.
        if (!reelAnimator.GetBool(ACTIVE_ANIM_STATE)) {
            setReelToWorkStateButton.image.overrideSprite = workState;
        } else {
            setReelToWorkStateButton.image.overrideSprite = driveState;
        }
    }

    private void InitFillTube() {
    }

    private void FillTubeButtonHandler ()
    {
        // This uses the same toggle pattern as the reel, pairing the animator bool with the
        // fill-container trigger.
        bool animState                          = fillTubeAnimator.GetBool(ACTIVE_ANIM_STATE);
        fillTubeAnimator.SetBool(ACTIVE_ANIM_STATE, !animState);
        triggerFillContainer.enabled            = !animState;
    }
}
