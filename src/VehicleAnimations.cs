/*
 * Plays the work animation whenever the fields controller reports that a vehicle changed a field:
 * with no instrument the player's own Animator is triggered, otherwise the current instrument's.
 */
using System.Collections;
using UnityEngine;

public class VehicleAnimations : MonoBehaviour
{
    #region fields
    private const string VEHICLE_WORKS_ANIM_NAME = "VehicleWorks";
    private Animator _animator;
    #endregion

    #region methods
    void Start()
    {
        GameManager.instance.fieldsController.FieldChangedByVehicle += ApplyAnimation;
    }

    private void ApplyAnimation(TraktorInstrumentType type)
    {
        if(type == TraktorInstrumentType.None)
        {
            _animator = GameManager.instance.playerTransform.GetComponent<Animator>();
        }
        else
        {
            _animator = GameManager.instance.fieldsController.currentInstrument.GetComponent<Animator>();
        }

        // The Animator is looked up again on every event, so it follows whichever instrument is
        // current at that moment; if the object has none, nothing plays.
        if (_animator)
        {
            _animator.SetTrigger(VEHICLE_WORKS_ANIM_NAME);
        }
    }

    /// <summary>
    /// Waits one second, then stops only the first particle system found under the current
    /// instrument.
    /// </summary>
    IEnumerator DeactivateParticle()
    {
        yield return new WaitForSeconds(1);

        GameManager.instance.fieldsController.currentInstrument.GetComponentInChildren<ParticleSystem>().Stop();
    }

    /// <summary>
    /// Waits one second, then stops every particle system under the current instrument.
    /// </summary>
    IEnumerator DeactivateParticles()
    {
        yield return new WaitForSeconds(1);

        ParticleSystem[] particles = GameManager.instance.fieldsController.currentInstrument.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].Stop();
        }
    }
    #endregion
}
