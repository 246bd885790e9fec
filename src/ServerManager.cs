using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using UnityEngine;

/// <summary>
/// The server configuration. It ships as the text asset Resources/ServerSettings and is read on
/// first use; reading it also points the lobby link (SocketManager.CurrIP and CurrPort) at the
/// server.
/// </summary>
public static class ServerManager
{
    public static string s_build_tag;
    public static string s_web_root;
    /// <summary>The data bundle under s_web_root that HotManager downloads when its version is above the stored assets_version.</summary>
    public static string s_assets_name;
    public static int s_assets_version;
    public static string ServerPlatform;
    public static string s_logServerUrl;
    public static string s_forceUpdateUrl;
    public static string termsServiceUrl;
    public static string privacyPolicyUrl;
    public static string adChoicesUrl;
    /// <summary>Where HttpManager posts its requests.</summary>
    public static string s_httpUrl;

    /// <summary>1 forces an update before login; 2 shows the update button on the notice.</summary>
    public static int s_needForceUpdate;
    public static bool showNotice;
    public static string serverNoticeTitle;
    public static string serverNoticeContent;

    public static bool s_isShowChat;
    /// <summary>Seconds between two world chat messages.</summary>
    public static int s_chat_gap_time;

    // Ads, set by InitADInfoData. Times are cooldowns in seconds; *S is the reward shown when a
    // video is requested, *E the reward when it has been watched.
    public static bool s_adIsOpen;
    public static int s_adGameNum;
    public static int s_videoADtime;
    public static int s_videoADtimeDiamond;
    public static int s_videoADtimeGameResult;
    public static int s_videoADtimeVitality;
    public static int s_videoADTitleTime;
    public static int s_videoADGoldStoreS;
    public static int s_videoADGoldStoreE;
    public static int s_videoADGoldGameReslutS;
    public static int s_videoADGoldGameReslutE;
    public static int s_videoADTitleS;
    public static int s_videoADTitleE;
    public static int s_videoADDiamondE;
    public static int s_videoADPointResult;
    public static int s_videoADPointVitality;
    public static int s_videoADCountVitality;
    public static List<string> s_mobRewardedVideoAdUnitsList = new List<string>();
    public static List<string> s_mobInterstitialAdUnitsList = new List<string>();

    private static Settings _settings;

    static ServerManager()
    {
        TextAsset asset = Resources.Load<TextAsset>("ServerSettings");
        using (MemoryStream stream = new MemoryStream(asset.bytes))
        {
            _settings = (Settings)new DataContractJsonSerializer(typeof(Settings)).ReadObject(stream);
        }

        s_build_tag = _settings.s_build_tag;
        s_web_root = _settings.s_web_root;
        s_assets_name = _settings.s_assets_name;
        s_assets_version = _settings.s_assets_version;
        ServerPlatform = _settings.ServerPlatform;
        s_logServerUrl = _settings.s_logServerUrl;
        s_forceUpdateUrl = _settings.s_forceUpdateUrl;
        termsServiceUrl = _settings.termsServiceUrl;
        privacyPolicyUrl = _settings.privacyPolicyUrl;
        adChoicesUrl = _settings.adChoicesUrl;
        s_httpUrl = string.Format("http://{0}:{1}/", _settings.serverIp, _settings.httpPort);
        s_needForceUpdate = _settings.s_needForceUpdate;
        showNotice = _settings.showNotice;
        serverNoticeTitle = _settings.serverNoticeTitle;
        serverNoticeContent = _settings.serverNoticeContent;
        s_isShowChat = _settings.s_isShowChat;
        s_chat_gap_time = _settings.s_chat_gap_time;

        SocketManager.Instance.CurrIP = _settings.serverIp;
        SocketManager.Instance.CurrPort = _settings.lobbyTcpPort;

        InitADInfoData();
    }

    public static void InitADInfoData()
    {
        s_adIsOpen = _settings.s_adIsOpen;
        s_adGameNum = _settings.s_adGameNum;
        s_videoADtime = _settings.s_videoADtime;
        s_videoADtimeDiamond = _settings.s_videoADtimeDiamond;
        s_videoADtimeGameResult = _settings.s_videoADtimeGameResult;
        s_videoADtimeVitality = _settings.s_videoADtimeVitality;
        s_videoADTitleTime = _settings.s_videoADTitleTime;
        s_videoADGoldStoreS = _settings.s_videoADGoldStoreS;
        s_videoADGoldStoreE = _settings.s_videoADGoldStoreE;
        s_videoADGoldGameReslutS = _settings.s_videoADGoldGameReslutS;
        s_videoADGoldGameReslutE = _settings.s_videoADGoldGameReslutE;
        s_videoADTitleS = _settings.s_videoADTitleS;
        s_videoADTitleE = _settings.s_videoADTitleE;
        s_videoADDiamondE = _settings.s_videoADDiamondE;
        s_videoADPointResult = _settings.s_videoADPointResult;
        s_videoADPointVitality = _settings.s_videoADPointVitality;
        s_videoADCountVitality = _settings.s_videoADCountVitality;
        // Copies, because MopubADManager adds its own units to an empty list.
        s_mobRewardedVideoAdUnitsList = new List<string>(_settings.s_mobRewardedVideoAdUnitsList);
        s_mobInterstitialAdUnitsList = new List<string>(_settings.s_mobInterstitialAdUnitsList);
    }

    /// <summary>
    /// The settings file. Its keys are the names of the fields above, plus the server's address
    /// and ports (the map ports are read by the server only; the client gets them with each room).
    /// </summary>
    [DataContract]
    private class Settings
    {
        [DataMember] public string serverIp;
        [DataMember] public int httpPort;
        [DataMember] public int lobbyTcpPort;
        [DataMember] public string s_build_tag;
        [DataMember] public string s_web_root;
        [DataMember] public string s_assets_name;
        [DataMember] public int s_assets_version;
        [DataMember] public string ServerPlatform;
        [DataMember] public string s_logServerUrl;
        [DataMember] public string s_forceUpdateUrl;
        [DataMember] public string termsServiceUrl;
        [DataMember] public string privacyPolicyUrl;
        [DataMember] public string adChoicesUrl;
        [DataMember] public int s_needForceUpdate;
        [DataMember] public bool showNotice;
        [DataMember] public string serverNoticeTitle;
        [DataMember] public string serverNoticeContent;
        [DataMember] public bool s_isShowChat;
        [DataMember] public int s_chat_gap_time;
        [DataMember] public bool s_adIsOpen;
        [DataMember] public int s_adGameNum;
        [DataMember] public int s_videoADtime;
        [DataMember] public int s_videoADtimeDiamond;
        [DataMember] public int s_videoADtimeGameResult;
        [DataMember] public int s_videoADtimeVitality;
        [DataMember] public int s_videoADTitleTime;
        [DataMember] public int s_videoADGoldStoreS;
        [DataMember] public int s_videoADGoldStoreE;
        [DataMember] public int s_videoADGoldGameReslutS;
        [DataMember] public int s_videoADGoldGameReslutE;
        [DataMember] public int s_videoADTitleS;
        [DataMember] public int s_videoADTitleE;
        [DataMember] public int s_videoADDiamondE;
        [DataMember] public int s_videoADPointResult;
        [DataMember] public int s_videoADPointVitality;
        [DataMember] public int s_videoADCountVitality;
        [DataMember] public List<string> s_mobRewardedVideoAdUnitsList;
        [DataMember] public List<string> s_mobInterstitialAdUnitsList;
    }
}
