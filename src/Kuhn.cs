/*
 * Tracks a container that takes up to two hay loads and one feed load, shows the total as 0, 30,
 * 60 or 100 percent with one of three level meshes, and unloads into cow feeders. Upload receives
 * delivered packages, checks the per-type cap and steps HayCount or FeedCount. Those setters
 * refresh the display through SetCargoLevel and set full through CheckFilling, so full becomes
 * true only at three loads. Entering a feederArea trigger while full starts FeederFilling, which
 * moves the load to every feeder. Start resets the display and, in mission play, can preload a
 * full container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class KUHN : MonoBehaviour
{
    public TraktorInstrumentType type;
    public bool full;
    public Text indicator;

    public int _hayCount = 0;
    public int _feedCount = 0;
    /// <summary>
    /// Total accepted loads of either kind; three (two hay plus one feed) is the only count
    /// CheckFilling treats as full.
    /// </summary>
    public int _count = 0;
    /// <summary>
    /// The caps are checked twice: Upload needs count &lt; cap before adding, and the setters need
    /// the new value &lt;= cap.
    /// </summary>
    public int _maxHayCapacity = 2;
    public int _maxFeedCapacity = 1;

    public float _fillingLevel;
    public bool filling;
    /// <summary>
    /// Stays true while inside a feederArea trigger, so further enter events do not start a second
    /// unloading coroutine.
    /// </summary>
    public bool _inTrigger;
    public CowFeeder[] cowFeeders;

    [SerializeField]
    Transform lowerLevel;

    [SerializeField]
    Transform MiddleLevel;

    [SerializeField]
    Transform upperLevel;

    [SerializeField]
    PlayerTrailer _trailer;

    private const string POPUP_FULL_TRAILER = "Trailer is full!";

    /// <summary>
    /// Every set rewrites the indicator, e.g. 60 shows 60%. Zero or below clears filling and full,
    /// which ends the FeederFilling loop. Any positive value sets full, which the count setters
    /// then overwrite with CheckFilling's result.
    /// </summary>
    public float FillingLevel
    {
        get
        {
            return _fillingLevel;
        }
        set
        {
            _fillingLevel = value;
            indicator.text = value + "%";

            if (_fillingLevel <= 0)
            {
                filling = false;
                full = false;
            }
            else
            {
                full = true;
            }
        }
    }

    public int FeedCount
    {
        get
        {
            return _feedCount;
        }
        // Each accepted set adds exactly one to _count, whatever the size of the change. A
        // rejected value only shows the popup; the display is refreshed either way.
        set
        {
            if (value <= _maxFeedCapacity)
            {
                _feedCount = value;
                _count += 1;

                // The snapshot is taken first so that RemoveAll strips every item the list held at
                // this point, leaving it empty.
                List<GameObject> toRemove = new List<GameObject>();
                foreach (var item in PlayerData.instance.feed)
                {
                    toRemove.Add(item);
                }

                PlayerData.instance.feed.RemoveAll(x => toRemove.Contains(x));
            }
            else
            {
                GameManager.instance.Popup("Use two hay bales for one sack of feed stuff.");
            }

            SetCargoLevel();
            full = CheckFilling();

        }
    }

    public int HayCount
    {
        get
        {
            return _hayCount;
        }
        set
        {
            // Same scheme as FeedCount, except the hay task counter is advanced here rather than
            // in Upload.
            if (value <= _maxHayCapacity)
            {
                _hayCount = value;
                _count += 1;

                if (GameManager.instance.taskController)
                {
                    GameManager.instance.taskController.TukToMixer += 1;
                }

                List<GameObject> toRemove = new List<GameObject>();
                foreach (var item in PlayerData.instance.hay)
                {
                    toRemove.Add(item);
                }

                PlayerData.instance.hay.RemoveAll(x => toRemove.Contains(x));
           
            }
            else
            {
                GameManager.instance.Popup("Use two hay bales for one sack of feed stuff.");
            }

            SetCargoLevel();
            full = CheckFilling();
        }
    }

    /// <summary>
    /// Returns true only at three loads. For one or two loads it writes 30 or 60 straight into the
    /// field, matching what SetCargoLevel already set through the property. Any other count returns
    /// false and leaves the level unchanged.
    /// </summary>
    private bool CheckFilling()
    {
        SetCargoLevel();

        if (_count == 3)
        {
            Debug.Log("WIN");
            _fillingLevel = 100;
            return true;
        }

        if (_count == 1)
        {
            _fillingLevel = 30;
            return false;
        }

        if (_count == 2)
        {
            _fillingLevel = 60;
            return false;
        }

        return false;
    }

    /// <summary>
    /// Tags other than hay and feedPackage are ignored. An accepted package raises the event
    /// counter, steps its count by one and has ResetState called on it. Example: a third hay bale
    /// sees HayCount 2, fails 2 &lt; 2, and only gets the popup.
    /// </summary>
    public void Upload(Package package)
    {
        if (package.CompareTag("hay"))
        {
            Debug.Log("!");
            Debug.Log(HayCount);
            Debug.Log(_hayCount);

            if (HayCount < _maxHayCapacity)
            {
                EventCounter.instance.Counter += 1;
                Debug.Log("2");

                HayCount += 1;
                package.ResetState();
            }
            else
            {
                GameManager.instance.Popup("Use two hay bales for one sack of feed stuff.");
            }
        }
        else if (package.CompareTag("feedPackage"))
        {
            Debug.Log("3");

            if (FeedCount < _maxFeedCapacity)
            {
                Debug.Log("4");

                FeedCount += 1;
                EventCounter.instance.Counter += 1;
                if (GameManager.instance.taskController)
                {
                    GameManager.instance.taskController.FeedToMixer += 1;
                }
                Debug.Log("FEED To MIXER");
                package.ResetState();
            }
            else
            {
                GameManager.instance.Popup("Use two hay bales for one sack of feed stuff.");
            }
        }
    }

    /// <summary>
    /// Maps _count to one visible mesh: 0 hides all three at level 0, 1 shows lower at 30, 2 shows
    /// middle at 60, and 3 shows upper at 100. Counts above 3 change nothing.
    /// </summary>
    private void SetCargoLevel()
    {
        Debug.Log("SetCargoLevel    " + _count);

        if (_count == 0)
        {
            FillingLevel = 0;
            Debug.Log("Count   " + _count);

            lowerLevel.gameObject.SetActive(false);
            MiddleLevel.gameObject.SetActive(false);
            upperLevel.gameObject.SetActive(false);
        }
        else if (_count == 1)
        {
            FillingLevel = 30;
            Debug.Log("Count   " + _count);

            lowerLevel.gameObject.SetActive(true);
            MiddleLevel.gameObject.SetActive(false);
            upperLevel.gameObject.SetActive(false);
        }
        else if (_count == 2)
        {
            FillingLevel = 60;
            Debug.Log("Count   " + _count);

            lowerLevel.gameObject.SetActive(false);
            MiddleLevel.gameObject.SetActive(true);
            upperLevel.gameObject.SetActive(false);
        }
        else if (_count == 3)
        {
            FillingLevel = 100;
            Debug.Log("Count   " + _count);

            lowerLevel.gameObject.SetActive(false);
            MiddleLevel.gameObject.SetActive(false);
            upperLevel.gameObject.SetActive(true);
        }
    }

    public int MaxCapacity => _trailer.MaxCapacity;

    private void OnTriggerEnter(Collider coll)
    {
        if (_inTrigger)
        {
            return;
        }

        Debug.Log("OnTriggerEnter");

        Debug.Log(coll.name);

        // Needs full at entry. After a partial unload, the FillingLevel setter has left full true,
        // so re-entering resumes from the remaining level.
        if (coll.gameObject.CompareTag("feederArea") && full)
        {
            _inTrigger = true;
            Debug.Log("OnTriggerEnter");

            filling = true;
            StartCoroutine(FeederFilling());
        }
    }

    private void OnTriggerExit(Collider coll)
    {
        Debug.Log("OnTriggerExit");

        if (coll.gameObject.CompareTag("feederArea"))
        {
            _inTrigger = false;
            // Clearing filling lets the coroutine leave its loop at its next check, after the
            // current five-second wait.
            filling = false;
        }
    }

    /// <summary>
    /// Each pass lowers this level by 10, raises every feeder by 10, then waits five seconds; from
    /// 100 that is ten passes, about 50 seconds. At exactly 0 it resets all counts and refreshes
    /// the display, which clears filling and ends the loop. It also advances the event and
    /// MixerToFeeder counters.
    /// </summary>
    IEnumerator FeederFilling()
    {
        while (filling)
        {
            Debug.Log("filling");
            FillingLevel -= 10;

            foreach (var feeder in cowFeeders)
            {
                Debug.Log("!!!!!!!!!!!!!");

                feeder.FillingLevel += 10;
            }

            if (FillingLevel == 0)
            {
                _count = 0;
                _hayCount = 0;
                _feedCount = 0;
                SetCargoLevel();
                EventCounter.instance.Counter += 1;
                if (GameManager.instance.taskController)
                {
                    GameManager.instance.taskController.MixerToFeeder += 1;
                }
            }
            yield return new WaitForSeconds(5);
        }
        yield break;
    }

    private void Start()
    {
        // Zeroing through the property sets the indicator text and clears both flags.
        FillingLevel = 0;

        _trailer = PlayerData.instance.playerTrailers.FirstOrDefault(i => i.type == type);

        // The Free check comes first, so taskController is read only outside Free play. When the
        // current task requires MixerToFeeder, three loads are preset so unloading can start
        // without loading first.
        if (PlayerData.GameRegime != GameRegime.Free && GameManager.instance.taskController.currentTask.actionRequired == ItemType.MixerToFeeder)
        {
            full = true;
            FillingLevel = 100;
            _count = 3;
        }
        SetCargoLevel();

    }
}
