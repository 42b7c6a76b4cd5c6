/*
 * Couples a towing vehicle to another car with a ConfigurableJoint and keeps the attach/detach
 * button in step with it every frame. A click opens a one-second window in which Update may
 * attach. Attaching needs both tow tips to report the same car, no joint holding a body, and the
 * three-second cooldown since the last detach to have run out. Update removes the joint whenever
 * the car controller's tow flags or the joint's body no longer describe a live coupling, and then
 * restarts the cooldown. Hard collisions take thirty seconds off an active timer, at most once per
 * five seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TowController : MonoBehaviour
{
    public Vector3 standartOffset;
    public float uralX, uralY = 4f, uralZ = 9f;

    /// <summary>
    /// Car-side anchor used by the first name-based case in SetUpJoint, in place of standartOffset.
    /// </summary>
    readonly Vector3 KAMAZOFFSET = new Vector3(0, 1.5f, 7);

    /// <summary>
    /// The joint is added to this GameObject, so the joint's own anchor is measured in carHand's
    /// local space.
    /// </summary>
    public GameObject carHand;

    public Button attachCar;
    public Tow towTipRight, towTipLeft;
    [SerializeField] Collider towCollider;
    [SerializeField] GameObject towObject;
    [SerializeField] Timer timer;

    /// <summary>
    /// Raised with the towed car's GameObject name right after Update makes a coupling.
    /// </summary>
    public Action<string> CarCoupled;
    /// <summary>
    /// Relayed from the dashboard tow button's CarDecouple event, not from Update's own teardown.
    /// </summary>
    public Action CarDecoupled;

    /// <summary>
    /// Evacuation component of the car being towed; null when nothing is coupled.
    /// </summary>
    public CarEvacuation car;
    private ConfigurableJoint joint1, joint2;

    RCCCarControllerV2 rcc;
    RCCUIDashboardButton towButton;

    /// <summary>
    /// Seconds since the last counted crash and since the last decoupling; Update adds to both
    /// every frame.
    /// </summary>
    float damageTimer, coolDownTimer;

    Text attachCarText;
    const string ATTACH = "ATTACH", DETACH = "DETACH";

    /// <summary>
    /// True only during the second after ClickedAttach, so an attach needs a click while the other
    /// conditions hold.
    /// </summary>
    bool canAttach;

    void Start()
    {
        // Both start at their thresholds, so after the first frame neither blocks a crash penalty
        // or an attach.
        damageTimer = 5f;
        coolDownTimer = 3f;
        attachCarText = attachCar.GetComponentInChildren<Text>();
        towButton = towObject.GetComponent<RCCUIDashboardButton>();
        // Forwards the button's decouple event; the null check skips it when nothing is
        // subscribed.
        towButton.CarDecouple += () => { if (CarDecoupled != null) CarDecoupled(); };
        // Car controller on this same GameObject; its towOn and towCoupled flags drive Update's
        // decisions.
        rcc = gameObject.GetComponent<RCCCarControllerV2>();
    }

    /// <summary>
    /// Button handler: arms canAttach and schedules its reset one second later by method name,
    /// which gives Update that long to find the attach conditions met.
    /// </summary>
    public void ClickedAttach() 
    {
        canAttach = true;
        Invoke("CantBeAttached", 1);
    }

    void CantBeAttached() 
    {
        canAttach = false;
    }

    void Update()
    {
        damageTimer += Time.deltaTime;
        coolDownTimer += Time.deltaTime;
        // Teardown case: a joint exists and tow mode is off, or the joint has lost its body, or
        // tow mode is on without the coupled flag. Zeroing coolDownTimer here makes a new attach
        // wait at least three seconds.
        if ((!rcc.towOn && joint1) || (joint1 && joint1.connectedBody == null) || (rcc.towOn && !rcc.towCoupled && joint1)) {
            if(car != null)
                car.ChangeState(EvacuationState.Decoupled);
            car = null;
            // Destroy takes effect at the end of the frame, after which joint1 compares equal to
            // null, so the next attach adds a fresh joint.
            if (joint1 != null) Destroy(joint1);
            coolDownTimer = 0;
            rcc.towCoupled = false;
        }
        else if (towTipLeft.carToEvacuate != null && towTipRight.carToEvacuate != null) {
            if (joint1 == null || joint1.connectedBody == null) {
                if (towTipLeft.carToEvacuate == towTipRight.carToEvacuate) {
                    attachCar.interactable = true;
                    attachCarText.text = ATTACH;
                    // Needs the cooldown past and the click window open; canAttach is cleared at
                    // once, so one click makes at most one coupling.
                    if (coolDownTimer > 3 && canAttach) {
                        canAttach = false;
                        rcc.towCoupled = true;
                        print("сцепить");
                        // A joint that lost its body is reused; otherwise a new one is added to
                        // carHand.
                        if (joint1 == null) joint1 = carHand.AddComponent<ConfigurableJoint>();
                        SetUpJoint(joint1);
                        // Taken from the left tip, which the check above made equal to the right
                        // tip's car.
                        car = towTipLeft.carToEvacuate.GetComponent<CarEvacuation>();
                        car.ChangeState(EvacuationState.Coupled);
                        CarCoupled(towTipLeft.carToEvacuate.name);
                    }
                }
                else {
                    // The tips see different cars: the button offers DETACH while coupled,
                    // otherwise it is disabled.
                    if (rcc.towCoupled) {
                        attachCar.interactable = true;
                        attachCarText.text = DETACH;
                    }
                    else {
                        attachCar.interactable = false;
                        attachCarText.text = ATTACH;
                    }
                }
            }
            else {
                // A connected joint already exists, so only the button is refreshed, by the same
                // rule as the other branches.
                if (rcc.towCoupled) {
                    attachCar.interactable = true;
                    attachCarText.text = DETACH;
                }
                else {
                    attachCar.interactable = false;
                    attachCarText.text = ATTACH;
                }
            }
        }
        else {
            // At least one tip sees no car; the button follows the same rule.
            if (rcc.towCoupled) {
                attachCar.interactable = true;
                attachCarText.text = DETACH;
            }
            else {
                attachCar.interactable = false;
                attachCarText.text = ATTACH;
            }
        }
    }

    /// <summary>
    /// Configures the joint toward the left tip's car. By default all linear motion is locked,
    /// rotation is free and the car-side anchor is standartOffset. A name match then overrides the
    /// anchor, limits vertical movement and rotation, and puts a vertical spring of 50 with damper
    /// 5 on the joint. Cases are tried in order, so the first matching substring wins, and a name
    /// that matches none keeps the defaults.
    /// </summary>
    void SetUpJoint(ConfigurableJoint joint)
    {
        Rigidbody carBody = towTipLeft.carToEvacuate.GetComponent<Rigidbody>();
        joint.xMotion = ConfigurableJointMotion.Locked;
        joint.yMotion = ConfigurableJointMotion.Locked;
        joint.zMotion = ConfigurableJointMotion.Locked;
        joint.angularXMotion = ConfigurableJointMotion.Free;
        joint.angularYMotion = ConfigurableJointMotion.Free;
        joint.angularZMotion = ConfigurableJointMotion.Free;
        joint.axis = Vector3.right;
        // With this off, the connected anchor is the explicit value, in the towed car's local
        // space, instead of being derived from current positions.
        joint.autoConfigureConnectedAnchor = false;
        joint.connectedAnchor = standartOffset;
        joint.secondaryAxis = Vector3.up;
        // Anchor KAMAZOFFSET; rotation about X is limited to ±60 degrees, about Z to ±5 and about
        // Y to 30.
        if (carBody.name.Contains("FuelTruckKamaz")) {
            joint.connectedAnchor = KAMAZOFFSET;
            joint.yMotion = ConfigurableJointMotion.Limited;
            joint.angularXMotion = ConfigurableJointMotion.Limited;
            joint.angularZMotion = ConfigurableJointMotion.Limited;
            joint.angularYMotion = ConfigurableJointMotion.Limited;
            joint.yDrive = new JointDrive() { positionSpring = 50, positionDamper = 5 };
            joint.lowAngularXLimit = new SoftJointLimit() { limit = -60 };
            joint.highAngularXLimit = new SoftJointLimit() { limit = 60 };
            joint.angularZLimit = new SoftJointLimit() { limit = 5 };
            joint.angularYLimit = new SoftJointLimit() { limit = 30f };
            joint.enablePreprocessing = false;
        }
        else if (carBody.name.Contains("LoggingTruck")) {
            joint.connectedAnchor = new Vector3(0, 0, 8.96f);
            joint.anchor = new Vector3(0, -1.99f, 0);
            joint.yMotion = ConfigurableJointMotion.Limited;
            joint.angularXMotion = ConfigurableJointMotion.Limited;
            joint.angularZMotion = ConfigurableJointMotion.Limited;
            joint.yDrive = new JointDrive() { positionSpring = 50, positionDamper = 5 };
            joint.lowAngularXLimit = new SoftJointLimit() { limit = -60 };
            joint.highAngularXLimit = new SoftJointLimit() { limit = 60 };
            joint.angularZLimit = new SoftJointLimit() { limit = 5 };
            joint.enablePreprocessing = false;

        }
        else if (carBody.name.Contains("HarvesterTo")) {
            joint.connectedAnchor = new Vector3(0, 2.34f, 8.2f);
            joint.yMotion = ConfigurableJointMotion.Limited;
            joint.angularXMotion = ConfigurableJointMotion.Limited;
            joint.angularZMotion = ConfigurableJointMotion.Limited;
            joint.yDrive = new JointDrive() { positionSpring = 50, positionDamper = 5 };
            joint.lowAngularXLimit = new SoftJointLimit() { limit = -60 };
            joint.highAngularXLimit = new SoftJointLimit() { limit = 60 };
            joint.angularZLimit = new SoftJointLimit() { limit = 5 };
            joint.enablePreprocessing = false;
        }
        else if (carBody.name.Contains("UAZ")) {
            joint.connectedAnchor = new Vector3(0, 2.34f, 6.6f);
            joint.yMotion = ConfigurableJointMotion.Limited;
            joint.angularXMotion = ConfigurableJointMotion.Limited;
            joint.angularZMotion = ConfigurableJointMotion.Limited;
            joint.angularYMotion = ConfigurableJointMotion.Limited;
            joint.yDrive = new JointDrive() { positionSpring = 50, positionDamper = 5 };
            joint.lowAngularXLimit = new SoftJointLimit() { limit = -60 };
            joint.highAngularXLimit = new SoftJointLimit() { limit = 60 };
            joint.angularZLimit = new SoftJointLimit() { limit = 5 };
            joint.angularYLimit = new SoftJointLimit() { limit = 30f };
            joint.enablePreprocessing = false;
        }
        else if (carBody.name.Contains("KRAZ"))
        {
            joint.connectedAnchor = new Vector3(0, 1f, 7f);
            joint.yMotion = ConfigurableJointMotion.Limited;
            joint.angularXMotion = ConfigurableJointMotion.Limited;
            joint.angularZMotion = ConfigurableJointMotion.Limited;
            joint.angularYMotion = ConfigurableJointMotion.Limited;
            joint.yDrive = new JointDrive() { positionSpring = 50, positionDamper = 5 };
            joint.lowAngularXLimit = new SoftJointLimit() { limit = -60 };
            joint.highAngularXLimit = new SoftJointLimit() { limit = 60 };
            joint.angularZLimit = new SoftJointLimit() { limit = 5 };
            joint.angularYLimit = new SoftJointLimit() { limit = 30f };
            joint.enablePreprocessing = false;
        }
        else if (carBody.name.Contains("TowKirovets"))
        {
            joint.connectedAnchor = new Vector3(0, 2.9f, 9f);
            joint.yMotion = ConfigurableJointMotion.Limited;
            joint.angularXMotion = ConfigurableJointMotion.Limited;
            joint.angularZMotion = ConfigurableJointMotion.Limited;
            joint.angularYMotion = ConfigurableJointMotion.Limited;
            joint.yDrive = new JointDrive() { positionSpring = 50, positionDamper = 5 };
            joint.lowAngularXLimit = new SoftJointLimit() { limit = -70 };
            joint.highAngularXLimit = new SoftJointLimit() { limit = 70 };
            joint.angularZLimit = new SoftJointLimit() { limit = 5 };
            joint.angularYLimit = new SoftJointLimit() { limit = 30 };
            joint.enablePreprocessing = false;
        }
        Debug.Log(carBody.name);
        // Assigning connectedBody attaches the car; making it non-kinematic lets the joint pull it
        // instead of it staying fixed.
        joint.connectedBody = carBody;
        joint.connectedBody.isKinematic = false;
    }

    /// <summary>
    /// A crash counts only with at least one contact and a relative speed of 7 or more. With 45
    /// seconds left the timer drops to 15; with 20 it clamps to 0. While the timer is inactive only
    /// damageTimer is reset.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.contacts.Length < 1 || collision.relativeVelocity.magnitude < 7)
            return;

        if (damageTimer > 5) {
            damageTimer = 0;
            print("Boom");
            if (timer.timerActive) {
                if (timer.residualTime > 30)
                    timer.residualTime -= 30;
                else
                    timer.residualTime = 0;
                GameManager.instance.Popup("-30 sec");
            }
        }
    }
}
