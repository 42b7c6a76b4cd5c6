// Stand-in for the AppAdvisory VSRATE rating prompt (not available here): logs that the rating
// window was asked for.
namespace AppAdvisory.VSRATE
{
    public static class RateUsManager
    {
        public static void ShowRateUsWindows()
        {
            UnityEngine.Debug.Log("Rate us window asked for");
        }
    }
}
