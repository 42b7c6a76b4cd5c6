/*
 * Shows interstitial ads through the ad service; _AdController is the scene's instance.
 */
using UnityEngine;
using Heyzap;

public class myAdController : MonoBehaviour
{
    public static myAdController _AdController;

    void Awake()
    {
        _AdController = this;
    }

    public void ShowAD()
    {
        HZInterstitialAd.Show();
    }
}
