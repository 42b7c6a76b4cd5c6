/*
 * Shows a trailer's cargo as a level mesh that moves between two marker transforms. The amount is
 * stored on the matching PlayerTrailer from PlayerData, which Start looks up by type.
 */
using System.Linq;
using UnityEngine;

public class CargoContainer : MonoBehaviour
{
    public TraktorInstrumentType type;

    [SerializeField]
    private Transform upperLevel;

    [SerializeField]
    private Transform lowerLevel;

    [SerializeField]
    private Transform currentLevel;

    private PlayerTrailer _trailer;

    private const string POPUP_FULL_TRAILER = "Trailer is full!";

    public int ContainerCapacity
    {
        // Capacity on the trailer holds the current amount, not the limit, which comes from
        // MaxCapacity.
        get => _trailer.Capacity;
        set
        {
            // A value above MaxCapacity is refused with a popup and the stored amount stays the
            // same, but the level mesh is still refreshed.
            if (value <= MaxCapacity)
            {
                _trailer.Capacity = value;
            }
            else
            {
                GameManager.instance.Popup(POPUP_FULL_TRAILER);
            }

            SetCargoLevel();
        }
    }

    private void SetCargoLevel()
    {
        // The level is hidden at 15 or less. Its y is interpolated by the fill fraction: with
        // lower y 0, upper y 2 and 50 of 100, it sits at y 1.
        currentLevel.gameObject.SetActive(ContainerCapacity > 15);
        var localPosition = currentLevel.localPosition;
        var levelY = lowerLevel.localPosition.y +
                    (upperLevel.localPosition.y - lowerLevel.localPosition.y) * ContainerCapacity / MaxCapacity;
        localPosition.y = levelY;
        currentLevel.localPosition = localPosition;
    }

    public int MaxCapacity => _trailer.MaxCapacity;

    private void Start()
    {
        // This takes the first trailer whose type matches. The capacity properties need this
        // assignment, so they can be used only after Start has run.
        _trailer = PlayerData.instance.playerTrailers.FirstOrDefault(i => i.type == type);
    }
}
