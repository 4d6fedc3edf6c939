// Stand-in for the Heyzap ad SDK (not the vendor's code): no network, no ads, nothing is paid for.
// Start, consent, debug logs and the test suite are only recorded and logged. Fetch makes an ad
// available; Show on an available ad uses it up and calls the display listener with "show" and then
// "hide" (a rewarded video: "show", "incentivized_result_complete" or
// "incentivized_result_incomplete", "hide"). Show with no ad available calls nothing.
// HeyzapAds.ResetStandIn() restores the initial state of all three classes (for test isolation).
using UnityEngine;

namespace Heyzap
{
    public class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static bool Started { get; private set; }
        public static string PublisherId { get; private set; }
        public static int Flags { get; private set; }
        public static bool GdprConsent { get; private set; }
        public static bool DebugLogs { get; private set; }
        public static bool TestSuiteShown { get; private set; }

        public static void Start(string publisherId, int flags)
        {
            Started = true;
            PublisherId = publisherId;
            Flags = flags;
            Debug.Log("HeyzapAds (stand-in): started with publisher id " + publisherId + ", flags " + flags);
        }

        public static void ShowMediationTestSuite()
        {
            TestSuiteShown = true;
            Debug.Log("HeyzapAds (stand-in): mediation test suite shown");
        }

        public static void SetGdprConsent(bool consent)
        {
            GdprConsent = consent;
            Debug.Log("HeyzapAds (stand-in): GDPR consent " + consent);
        }

        public static void ShowDebugLogs()
        {
            DebugLogs = true;
            Debug.Log("HeyzapAds (stand-in): debug logs on");
        }

        // Stand-in only: the engine loop reset calls this.
        public static void ResetStandIn()
        {
            Started = false;
            PublisherId = null;
            Flags = 0;
            GdprConsent = false;
            DebugLogs = false;
            TestSuiteShown = false;
            HZInterstitialAd.Reset();
            HZIncentivizedAd.Reset();
        }
    }

    public class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static AdDisplayListener listener;
        static bool available;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static void Fetch()
        {
            available = true;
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
            Debug.Log("HZInterstitialAd (stand-in): interstitial shown");
            if (listener != null)
            {
                listener("show", "default");
                listener("hide", "default");
            }
        }

        internal static void Reset()
        {
            listener = null;
            available = false;
        }
    }

    public class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        // Stand-in only: whether a shown rewarded video is watched to the end.
        public static bool completes = true;

        static AdDisplayListener listener;
        static bool available;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static void Fetch()
        {
            available = true;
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
            Debug.Log("HZIncentivizedAd (stand-in): rewarded video shown, " + (completes ? "complete" : "incomplete"));
            if (listener != null)
            {
                listener("show", "default");
                listener(completes ? "incentivized_result_complete" : "incentivized_result_incomplete", "default");
                listener("hide", "default");
            }
        }

        internal static void Reset()
        {
            listener = null;
            available = false;
            completes = true;
        }
    }
}
