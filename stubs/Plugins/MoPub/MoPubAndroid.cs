// Stand-in of the MoPub Unity SDK's MoPubAndroid: no ads and no network. Every request succeeds: a
// requested ad unit reports loaded, showing a loaded one reports it dismissed (interstitial) or
// rewarded and closed (rewarded video), all through MoPubManager's events on a later frame.
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class MoPubAndroid : MoPubBase
{
    static readonly HashSet<string> loadedAdUnits = new HashSet<string>();
    static bool initialized;

    // Consent is not asked for: GDPR does not apply once the SDK is up.
    public static bool CanCollectPersonalInfo
    {
        get { return true; }
    }

    public static Consent.Status CurrentConsentStatus
    {
        get { return Consent.Status.Unknown; }
    }

    public static bool ShouldShowConsentDialog
    {
        get { return false; }
    }

    public static bool? IsGdprApplicable
    {
        get { return initialized ? false : (bool?)null; }
    }

    public static void InitializeSdk(SdkConfiguration sdkConfiguration)
    {
        Debug.Log("[MoPub] InitializeSdk adUnit=" + sdkConfiguration.AdUnitId + " networks="
            + string.Join(",", (sdkConfiguration.NetworksToInit ?? new RewardedNetwork[0]).Select(n => n.ToString())));
        initialized = true;
        MoPubManager.EmitSdkInitialized(sdkConfiguration.AdUnitId);
    }

    public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds)
    {
        Debug.Log("[MoPub] LoadInterstitialPluginsForAdUnits " + string.Join(",", adUnitIds));
    }

    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds)
    {
        Debug.Log("[MoPub] LoadRewardedVideoPluginsForAdUnits " + string.Join(",", adUnitIds));
    }

    public static void RequestInterstitialAd(string adUnitId, string keywords = "", string userDataKeywords = "")
    {
        Debug.Log("[MoPub] RequestInterstitialAd " + adUnitId);
        MoPubManager.EmitInterstitialLoaded(adUnitId, () => loadedAdUnits.Add(adUnitId));
    }

    public static void ShowInterstitialAd(string adUnitId)
    {
        if (!loadedAdUnits.Remove(adUnitId))
        {
            Debug.Log("[MoPub] ShowInterstitialAd " + adUnitId + ": not loaded");
            return;
        }
        Debug.Log("[MoPub] ShowInterstitialAd " + adUnitId);
        MoPubManager.EmitInterstitialDismissed(adUnitId);
    }

    // mediationSettings stands for the SDK's list of local mediation settings; the game passes null.
    public static void RequestRewardedVideo(string adUnitId, object mediationSettings = null, string keywords = null, string userDataKeywords = null,
        double latitude = 99999d, double longitude = 99999d, string customerId = null)
    {
        Debug.Log("[MoPub] RequestRewardedVideo " + adUnitId);
        MoPubManager.EmitRewardedVideoLoaded(adUnitId, () => loadedAdUnits.Add(adUnitId));
    }

    public static void ShowRewardedVideo(string adUnitId, string customData = null)
    {
        if (!loadedAdUnits.Remove(adUnitId))
        {
            Debug.Log("[MoPub] ShowRewardedVideo " + adUnitId + ": not loaded");
            MoPubManager.EmitRewardedVideoFailedToPlay(adUnitId, "rewarded video not ready");
            return;
        }
        Debug.Log("[MoPub] ShowRewardedVideo " + adUnitId);
        // No reward is configured for the unit: the SDK's empty label and zero amount.
        MoPubManager.EmitRewardedVideoCompleted(adUnitId, "", 0f);
    }
}
