/*
 * Starts the ad service on wake, optionally opens its mediation test suite, then preloads an
 * interstitial.
 */
using UnityEngine;
using Heyzap;

public class GMHZ_Init : MonoBehaviour {
    public bool test_ads;
    void Awake(){
        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID",HeyzapAds.FLAG_NO_OPTIONS);
        if (test_ads){
            Heyzap.HeyzapAds.ShowMediationTestSuite();
        }
        Heyzap.HZInterstitialAd.Fetch();
    }
}
