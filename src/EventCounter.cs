/*
 * Counts game events through a static instance and uses each new count to decide when to show the
 * rating window, until the rateUse preference becomes nonzero.
 */
using UnityEngine;
using UnityEngine.UI;
using AppAdvisory.VSRATE;

public class EventCounter : MonoBehaviour
{
    public static EventCounter instance;
    private int _counter = 0;
    
    

    // Create a property for reshow.
    public int Counter {
        get { return _counter; }
        set {
            _counter = value;
            if (PlayerPrefs.GetInt("rateUse",0) == 0 ) {
                if (_counter == 1) {
                    // Manually call the rateusManager method to show the Ratus UI.
                    RateUsManager.ShowRateUsWindows ();
                }
                // Counts 3, 6, 9 and so on show the window here, 5, 10, 20 fall to the else
                // branch, and 15 shows it only once; Awake's zero fails the above-zero checks.
                if (_counter % 3 == 0 && _counter > 0) {
                    Debug.Log(_counter);
                     RateUsManager.ShowRateUsWindows ();
                }
                else if(_counter % 5 == 0 && _counter > 0)
                {
                    // Manually call the rateusManager method to show the Ratus UI.
                    RateUsManager.ShowRateUsWindows ();
                }
            }
        }
    }
    private void Awake() {
        instance = this;
        //Initialise the event time counter
        Counter = 0;
    }

    private void Update() {

    }
    
}
