/*
 * Starts the ad SDK once in Awake, grants GDPR consent, enables debug logs and, when test_ads is
 * set, opens the mediation test suite.
 */
using UnityEngine;
using Heyzap;

/// <summary>
/// Every scene must have this script on any object
/// </summary>
public class GMHZ_Init : MonoBehaviour
{
    public bool test_ads;

    void Awake()
    {
        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
        if (test_ads)
        {
            HeyzapAds.ShowMediationTestSuite();
        }
        
        HeyzapAds.SetGdprConsent(true);

        HeyzapAds.ShowDebugLogs();

    }
}
