// Stand-in for the Heyzap ad SDK (an ad service): a fetched rewarded ad becomes available, and
// showing it plays it to its end; nothing is shown to anyone.
namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string publisherId, int options)
        {
            UnityEngine.Debug.Log("Heyzap started for " + publisherId);
        }

        public static void ShowMediationTestSuite()
        {
            UnityEngine.Debug.Log("Heyzap mediation test suite");
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        static AdDisplayListener listener;
        static bool available;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static void Fetch()
        {
            available = true;
            listener?.Invoke("available", "default");
        }

        public static bool IsAvailable()
        {
            return available;
        }

        public static void Show()
        {
            if (!available)
            {
                return;
            }
            available = false;
            listener?.Invoke("incentivized_result_complete", "default");
        }
    }
}
