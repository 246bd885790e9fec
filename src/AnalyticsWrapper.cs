/*
 * Forwards game analytics calls to Umeng and, for selected events, AppsFlyer, through a scene
 * object reachable via the static Instance. Awake publishes the instance, and Start then starts
 * Umeng with the channel key and channel name from U8SDKInterface, logs the app-open events, and
 * initialises AppsFlyer with the channel's key and bundle id. LogEventFirst uses PlayerPrefs as a
 * per-device record so an event is sent only once per install, while LogEvent sends on every call.
 * Parameter dictionaries are flattened to string values with ToString before either SDK receives
 * them.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class AnalyticsWrapper : MonoBehaviour
{
    const string k_flurry_key_default_ios = "YOUR_FLURRY_IOS_KEY";

    const string k_flurry_key_default_android = "YOUR_FLURRY_ANDROID_KEY";

    const string k_DataEye_key_default = "YOUR_DATAEYE_KEY";

    /// <summary>
    /// Null before any instance's Awake has run and again after OnDestroy; with several instances,
    /// the last one to wake overwrites the earlier ones.
    /// </summary>
    public static AnalyticsWrapper Instance
    {
        get { return _instance; }
    }

    public bool isRecordLevel;
    public System.Collections.Generic.List<string> taskIdList = new System.Collections.Generic.List<string>();
    static AnalyticsWrapper _instance;

    void Awake()
    {
        _instance = this;
    }

    void Init()
    {
        InitGameAnalytics();
    }

    private void InitGameAnalytics()
    {
        // U8SDKInterface.Instance must already exist when Start runs; the as-casts give null when
        // a channel value is not a string.
        var umengkey = U8SDKInterface.Instance.GetChannelValueByKey("UmengKey") as string;
        var channelid = U8SDKInterface.Instance.channelName;
        Umeng.Analytics.StartWithAppKeyAndChannelId(umengkey, channelid);
        // Umeng is started just above, so these two open events reach it; both go to Umeng only,
        // since isRecordAF is left false.
        LogEventFirst("fOpenApp");
        LogEvent("20180802EnterApp");

        var appsFlyerKey = U8SDKInterface.Instance.GetChannelValueByKey("AppsFlyerKey") as string;
        var bundleid = U8SDKInterface.Instance.GetChannelValueByKey("BundleID") as string;
        // AppsFlyer is set up after the open events, so it never receives them.
        AppsFlyer.init(appsFlyerKey);
        AppsFlyer.setAppID(bundleid);
    }

    void Start()
    {
        Init();
    }

    /// <summary>
    /// PlayerPrefs.GetString returns an empty string for a missing key, so the first call stores
    /// the name under its own key and sends the event, and later calls find the key and do nothing.
    /// Every parameter value is converted with ToString, so values must be non-null.
    /// </summary>
    public void LogEventFirst(string eventName, Dictionary<string, object> dictParam, bool isRecordAF = false)
    {
        if (PlayerPrefs.GetString(eventName) == string.Empty)
        {
            PlayerPrefs.SetString(eventName, eventName);

            Dictionary<String, String> dicTempParams = new Dictionary<String, String>();
            foreach (var variable in dictParam)
            {
                dicTempParams.Add(variable.Key, variable.Value.ToString());
            }

            Umeng.Analytics.Event(eventName, dicTempParams);
            if (isRecordAF)
            {
                AppsFlyer.trackRichEvent(eventName, dicTempParams);
            }
        }
    }

    /// <summary>
    /// Uses the same once-per-device PlayerPrefs check, then delegates to the parameterless
    /// LogEvent with AppsFlyer recording passed through.
    /// </summary>
    public void LogEventFirst(string eventName, bool isRecordAF = false)
    {
        if (PlayerPrefs.GetString(eventName) == string.Empty)
        {
            PlayerPrefs.SetString(eventName, eventName);
            LogEvent(eventName, false, isRecordAF);
        }
    }

    public void SetCoinNum(long coinNum, string coinType)
    {
    }

    public void GainCoinNum(string reason, string coinType, long gain, long left)
    {
    }

    public void GainCoinNum(double cash, Umeng.GA.PaySource source, double coin)
    {
        Umeng.GA.Pay(cash, source, coin);
    }

    public void LoseGainCoinNum(string reason, string coinType, long lost, long left)
    {
    }

    public void BuyItem(string itemId, string itemType, int itemCnt, double price, int vituralCurrency, string currencyType, string consumePoint)
    {
        Umeng.GA.Buy(itemId, itemCnt, price);
    }

    public void BuyItem(double cash, Umeng.GA.PaySource source, string item, int amount, double price)
    {
        Umeng.GA.Pay(cash, source, item, amount, price);
    }

    public void GetItem(string itemId, string itemType, int itemCnt, string reason)
    {
    }
    public void UseItem(string item, int amount, double price)
    {
        Umeng.GA.Use(item, amount, price);
    }

    /// <summary>
    /// isCoin selects the coin-amount bonus; otherwise the item, amount and price are reported,
    /// with the same source in both cases.
    /// </summary>
    public void GetItem(bool isCoin, double coin, string item, int amount, double price, Umeng.GA.BonusSource source)
    {
        if (isCoin)
        {
            Umeng.GA.Bonus(coin, source);
        }
        else
        {
            Umeng.GA.Bonus(item, amount, price, source);
        }
    }


    public void SetPlayerAccountInfo(short serverID, int accountID, string serverName)
    {
    }

    public void SetPlayerLevel(int level)
    {
        Umeng.GA.SetUserLevel(level);
    }

    public void BeginLevel(string levelData)
    {
        Umeng.GA.StartLevel(levelData);
    }

    public void FinishLevel(string levelData)
    {
        Umeng.GA.FinishLevel(levelData);
    }

    public void FailLevel(string levelData)
    {
        Umeng.GA.FailLevel(levelData);
    }

    public void BeginTaskData(string taskID, string type)
    {
    }
    public void FinshTaskData(string taskID)
    {
    }
    public void SetTaskFail()
    {
    }

    public void CustomEvent(string eventName, Dictionary<string, object> dictParam)
    {
    }

    /// <summary>
    /// Sends to Umeng on every call; AppsFlyer receives the event name as both name and value, and
    /// only when isRecordAF is set.
    /// </summary>
    public void LogEvent(string eventName, bool isFirstTime = false, bool isRecordAF = false)
    {
        Umeng.Analytics.Event(eventName);
        if (isRecordAF)
        {
            AppsFlyer.trackEvent(eventName, eventName);
        }
    }

    /// <summary>
    /// Values are converted with ToString and must be non-null. With both flags false, the map is
    /// built but nothing is sent.
    /// </summary>
    public void LogEvent(string eventName, Dictionary<string, object> dictParam, bool isRecordUM = true, bool isRecordAF = false)
    {
        var dicTempParams = new Dictionary<string, string>();
        foreach (var variable in dictParam)
        {
            dicTempParams.Add(variable.Key, variable.Value.ToString());
        }

        if (isRecordUM)
        {
            Umeng.Analytics.Event(eventName, dicTempParams);
        }

        if (isRecordAF)
        {
            AppsFlyer.trackRichEvent(eventName, dicTempParams);
        }
    }

    /// <summary>
    /// Pairs with ClosePage under the same page name.
    /// </summary>
    public void OpenPage(string pageName)
    {
        Umeng.Analytics.PageBegin(pageName);
    }

    public void ClosePage(string pageName)
    {
        Umeng.Analytics.PageEnd(pageName);
    }

    public void SetUserID(string account)
    {
    }

    public void SetServer(int serverId)
    {
    }

    public void SetLevel(int level)
    {
    }

    public void StartAnalytics()
    {
    }

    void StartFlurry()
    {
    }

    public void CompleteMission(string missionId)
    {

    }

    public void BeginQuest(string missionId)
    {
    }

    public void DataEyeSaveWhenApplicationQuit()
    {
    }

    public void UmengProfileSignOff()
    {
        Umeng.GA.ProfileSignOff();
    }

    /// <summary>
    /// Clearing the static reference keeps Instance from returning a destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        _instance = null;
    }
}
