/*
 * Drives MoPub interstitial and rewarded-video ads through the Android SDK bindings, keeping
 * per-ad-unit loaded and shown flags that MoPubManager events update. Start subscribes the
 * handlers and then calls InitData, which seeds default units into ServerManager's lists when they
 * are empty, registers each unit in the state maps, starts the SDK with the first rewarded unit
 * and loads the plugins. The show methods use the first unit flagged as loaded and otherwise
 * request fresh loads. Dismiss and close events clear a unit's flag so that it is requested again.
 * A rewarded show stores one static callback, which runs once when the reward event arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Altelix.Debuger;
using MoPubInternal;
using UnityEngine;
using UnityEngine.UI;

public class MopubADManager : Singleton<MopubADManager>
{
    private bool _consentDialogLoaded;
    /// <summary>
    /// Starts false and is replaced with the SDK's value in SdkInitialized.
    /// </summary>
    private bool? _isGdprApplicable = false;
    private bool _canCollectPersonalInfo;
    private MoPubBase.Consent.Status _currentConsentStatus;
    private bool _shouldShowConsentDialog;
    private string _status = string.Empty;

    /// <summary>
    /// Static and single-slot: each ShowRewardedVideo overwrites it, and a reward completion clears
    /// it before running it, so it runs once.
    /// </summary>
    private static Action _handleFinished;
    private bool _isInit = false;
    public bool isShowInterstitialAd = true;
    private float _adRequestTime;

    // Tracks the loaded state of a given ad unit
    private readonly Dictionary<string, bool> _adUnitToLoadedMapping = new Dictionary<string, bool>();

    // Tracks the shown state of a given ad unit (used for interstitials and banners)
    private readonly Dictionary<string, bool> _adUnitToShownMapping = new Dictionary<string, bool>();

    // Tracks the rewards for a given ad unit
    private readonly Dictionary<string, List<MoPubBase.Reward>> _adUnitToRewardsMapping = new Dictionary<string, List<MoPubBase.Reward>>();

    private static bool IsAdUnitArrayNullOrEmpty(ICollection<string> adUnitArray)
    {
        return adUnitArray == null || adUnitArray.Count == 0;
    }

    // Adds the ad units to the loaded, shown, and reward state maps
    private void AddAdUnitsToStateMaps(IEnumerable<string> adUnits)
    {
        // Dictionary.Add throws on a key that is already present, so an id may appear only once
        // across both ServerManager lists, and InitData may run only once.
        foreach (var adUnitId in adUnits)
        {
            _adUnitToLoadedMapping.Add(adUnitId, false);
            _adUnitToShownMapping.Add(adUnitId, false);
        }
    }

    /// <summary>
    /// Runs from the SDK-initialized event. Setting _isInit here is what allows
    /// ReqeustRewardedVideo to issue requests at all.
    /// </summary>
    public void SdkInitialized()
    {
        _canCollectPersonalInfo = MoPubAndroid.CanCollectPersonalInfo;
        _currentConsentStatus = MoPubAndroid.CurrentConsentStatus;
        _shouldShowConsentDialog = MoPubAndroid.ShouldShowConsentDialog;
        _isGdprApplicable = MoPubAndroid.IsGdprApplicable;
        _isInit = true;
    }

    /// <summary>
    /// Stores the reported status, then re-reads ShouldShowConsentDialog from the SDK rather than
    /// deriving it.
    /// </summary>
    public void ConsentStatusChanged(MoPubBase.Consent.Status newStatus, bool canCollectPersonalInfo)
    {
        _canCollectPersonalInfo = canCollectPersonalInfo;
        _currentConsentStatus = newStatus;
        _shouldShowConsentDialog = MoPubAndroid.ShouldShowConsentDialog;
        _status = "Consent status changed";
    }

    /// <summary>
    /// Removing first means a null list clears any earlier rewards for the unit instead of leaving
    /// stale ones.
    /// </summary>
    public void LoadAvailableRewards(string adUnitId, List<MoPubBase.Reward> availableRewards)
    {
        _adUnitToRewardsMapping.Remove(adUnitId);
        if (availableRewards != null)
        {
            _adUnitToRewardsMapping[adUnitId] = availableRewards;
        }
    }

    /// <summary>
    /// A banner is flagged both loaded and shown as soon as it loads.
    /// </summary>
    public void BannerLoaded(string adUnitId, float height)
    {
        AdLoaded(adUnitId);
        _adUnitToShownMapping[adUnitId] = true;
    }

    public void AdLoaded(string adUnit)
    {
        _adUnitToLoadedMapping[adUnit] = true;
        _status = "Loaded " + adUnit;
    }

    /// <summary>
    /// Only the status text changes; no loaded flag is reset.
    /// </summary>
    public void AdFailed(string error)
    {
        _status = "Error: " + error;
    }

    /// <summary>
    /// Clearing the flag lets the next request reload this unit and keeps the show methods from
    /// picking an ad that has already been used.
    /// </summary>
    public void AdDismissed(string adUnit)
    {
        _adUnitToLoadedMapping[adUnit] = false;
        _status = string.Empty;
    }

    /// <summary>
    /// Only the class can read this; setting it true also updates the status text.
    /// </summary>
    public bool ConsentDialogLoaded
    {
        private get { return _consentDialogLoaded; }
        set
        {
            _consentDialogLoaded = value;
            if (_consentDialogLoaded)
            {
                _status = "Consent dialog loaded";
            }
        }
    }

    
    public void SetCollectData()
    {
    }

    public void InitData()
    {
        // These fallback ids guarantee that the [0] read below finds an element.
        if (ServerManager.s_mobRewardedVideoAdUnitsList.Count == 0)
        {
            ServerManager.s_mobRewardedVideoAdUnitsList.Add("YOUR_MOPUB_REWARDED_VIDEO_AD_UNIT_ID");
        }
        if (ServerManager.s_mobInterstitialAdUnitsList.Count == 0)
        {
            ServerManager.s_mobInterstitialAdUnitsList.Add("YOUR_MOPUB_INTERSTITIAL_AD_UNIT_ID");
        }
        AddAdUnitsToStateMaps(ServerManager.s_mobInterstitialAdUnitsList);
        AddAdUnitsToStateMaps(ServerManager.s_mobRewardedVideoAdUnitsList);

        // Initialize MoPub SDK (needs to be called before ad loading)
        var firstAdUnitId = ServerManager.s_mobRewardedVideoAdUnitsList[0];
        var rewardNetworks = new[] {
            MoPubBase.RewardedNetwork.Facebook, MoPubBase.RewardedNetwork.AdMob, MoPubBase.RewardedNetwork.Unity
        };

        MoPubAndroid.InitializeSdk(new MoPubBase.SdkConfiguration
        {
            AdUnitId = firstAdUnitId,
            NetworksToInit = rewardNetworks
        });


        MoPubAndroid.LoadInterstitialPluginsForAdUnits(ServerManager.s_mobInterstitialAdUnitsList.ToArray());
        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(ServerManager.s_mobRewardedVideoAdUnitsList.ToArray());
    }

    /// <summary>
    /// Requests only units not flagged as loaded. Each unit must have been registered by InitData,
    /// because the dictionary indexer throws on unknown ids.
    /// </summary>
    public void RequestInterstitialAd()
    {
        foreach (var adUnit in ServerManager.s_mobInterstitialAdUnitsList)
        {
            if (!_adUnitToLoadedMapping[adUnit])
            {
                MoPubAndroid.RequestInterstitialAd(adUnit, string.Empty, string.Empty);
            }
        }
    }

    /// <summary>
    /// Requires the global ad switch. It shows the first loaded interstitial: with units A and B
    /// and only B loaded, B is shown. When the isShowInterstitialAd field is false or nothing is
    /// loaded, it requests loads instead.
    /// </summary>
    public void ShowInterstitialAd()
    {
        if (!ServerManager.s_adIsOpen)
            return;

        bool isShowInterstitialAd = false;
        if (this.isShowInterstitialAd)
        {
            foreach (var adUnit in ServerManager.s_mobInterstitialAdUnitsList)
            {
                if (_adUnitToLoadedMapping[adUnit])
                {
                    MoPubAndroid.ShowInterstitialAd(adUnit);
                    isShowInterstitialAd = true;
                    break;
                }
            }
        }
        if (!isShowInterstitialAd)
        {
            RequestInterstitialAd();
        }
    }
    
    /// <summary>
    /// Issues requests only after SDK initialisation and only while no rewarded unit is loaded:
    /// with units A and B and A loaded, B is not requested.
    /// </summary>
    public void ReqeustRewardedVideo()
    {
        if (!ServerManager.s_adIsOpen)
            return;

        if (!IsCanReqeustRewardedVideo())
            return;

        foreach (var adUnit in ServerManager.s_mobRewardedVideoAdUnitsList)
        {
            if (!_adUnitToLoadedMapping[adUnit])
            {
                MoPubAndroid.RequestRewardedVideo(adUnit, null, null, null, 99999d, 99999d, null);
            }
        }
    }

    private bool IsCanReqeustRewardedVideo()
    {
        if (!_isInit)
            return false;

        return !IsSuccessLoadRewardedVideoAd();
    }

    /// <summary>
    /// True when at least one rewarded unit is flagged as loaded; false for an empty list.
    /// </summary>
    public bool IsSuccessLoadRewardedVideoAd()
    {
        bool isSuccessLoadRewardedVideoAd = false;
        foreach (var adUnit in ServerManager.s_mobRewardedVideoAdUnitsList)
        {
            if (_adUnitToLoadedMapping[adUnit])
            {
                isSuccessLoadRewardedVideoAd = true;
                break;
            }
        }

        return isSuccessLoadRewardedVideoAd;
    }

    /// <summary>
    /// When the ad switch is off, this returns before handleFinished is stored, so that callback
    /// never runs.
    /// </summary>
    public void ShowRewardedVideo(Action handleFinished)
    {
        if (!ServerManager.s_adIsOpen)
            return;

        bool isShowRewardedVideoAd = false;
        // The callback is stored, and dropped again below when nothing is shown.
        _handleFinished = handleFinished;

        foreach (var adUnit in ServerManager.s_mobRewardedVideoAdUnitsList)
        {
            if (_adUnitToLoadedMapping[adUnit])
            {
                isShowRewardedVideoAd = true;
                MoPubAndroid.ShowRewardedVideo(adUnit, null);
                
                break;
            }
        }

        if (!isShowRewardedVideoAd)
        {
            _handleFinished = null;
            ReqeustRewardedVideo();
        }
    }

    /// <summary>
    /// Copies and clears the field before invoking, so a repeated reward event runs nothing, and a
    /// callback that starts another ShowRewardedVideo keeps its new handler.
    /// </summary>
    public void ShowRewardedVideoFinish(string adUnitId, string label, float amount)
    {
        Action handleFinished = _handleFinished;
        _handleFinished = null;
        if (!ReferenceEquals(handleFinished, null))
        {
            handleFinished.Invoke();
        }
    }

    void Awake()
    {

    }

    /// <summary>
    /// The handlers are attached before InitData starts the SDK, so the initialized and load events
    /// are caught. The lambdas adapt the event signatures, and both close and interstitial dismiss
    /// clear the loaded flag.
    /// </summary>
    void Start()
    {
        MoPubManager.OnSdkInitializedEvent += adUnitId => SdkInitialized();
        MoPubManager.OnInterstitialLoadedEvent += AdLoaded;
        MoPubManager.OnInterstitialDismissedEvent += AdDismissed;
        MoPubManager.OnRewardedVideoLoadedEvent += AdLoaded;
        MoPubManager.OnRewardedVideoFailedToPlayEvent += (adUnitId, error) => AdFailed(error);
        MoPubManager.OnRewardedVideoReceivedRewardEvent += ShowRewardedVideoFinish;
        MoPubManager.OnRewardedVideoClosedEvent += AdDismissed;
        InitData();
    }
}
