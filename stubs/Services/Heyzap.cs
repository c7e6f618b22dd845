// Stand-in for the Heyzap ad service: nothing is shown; each ad is printed. Ads are available once
// started, and a rewarded video reports its result to the listener on the next frame.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        internal static bool started;

        public static void Start(string publisherId, int flags)
        {
            started = true;
            Debug.Report("ad", "started");
        }
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_TOP = "top";
        public const string POSITION_BOTTOM = "bottom";
        public string Position = POSITION_BOTTOM;
    }

    public static class HZBannerAd
    {
        public static void ShowWithOptions(HZBannerShowOptions options) { Debug.Report("ad", "banner shown at " + options.Position); }
        public static void Hide() { Debug.Report("ad", "banner hidden"); }
    }

    public static class HZInterstitialAd
    {
        public static bool IsAvailable() { return HeyzapAds.started; }
        public static void Show() { Debug.Report("ad", "interstitial shown"); }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static AdDisplayListener listener;

        public static bool IsAvailable() { return HeyzapAds.started; }
        public static void Fetch() { }
        public static void SetDisplayListener(AdDisplayListener l) { listener = l; }

        public static void Show()
        {
            Debug.Report("ad", "rewarded video shown");
            Engine.Later(() => listener?.Invoke("incentivized_result_complete", "default"));
        }
    }
}
