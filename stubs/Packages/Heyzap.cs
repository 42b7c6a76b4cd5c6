// Stand-in for the Heyzap ad SDK (not available here): the ad service shows nothing and logs what
// was asked.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string publisherId, int options)
        {
            Debug.Log("Ads: start " + publisherId + " options " + options);
        }

        public static void ShowMediationTestSuite()
        {
            Debug.Log("Ads: mediation test suite asked for");
        }
    }

    public static class HZInterstitialAd
    {
        public static void Fetch()
        {
            Debug.Log("Ads: interstitial fetch");
        }

        public static void Show()
        {
            Debug.Log("Ads: interstitial show");
        }
    }
}
