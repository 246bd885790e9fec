using System.Collections;
using EvroLio.Utils;
using UnityEngine;

/// <summary>
/// The game's side of the platform SDK: login, payment, sharing and the channel's settings. Instance is the
/// default implementation (no SDK), with the channel settings read from Resources/ChannelInfo: a JSON object
/// with channelID, channelName, the plug-in keys (UmengKey, AppsFlyerKey, BundleID...), "loginMethods" (the
/// LoginMethod names the channel offers) and "features" (the feature names it turns on).
/// </summary>
public abstract class U8SDKInterface
{
    public enum LoginMethod
    {
        None,
        Fast,
        Account_EvroLio_UI,
        Account_3rd_UI,
        Facebook,
        Google,
        QQ,
        WeChat,
        // The account screen under the library's older name.
        Account_InJoy_UI = Account_EvroLio_UI,
    }

    public enum LoginState
    {
        loggedIn,
        loggedOut,
        // Not logged in yet this run; only then does the login screen log in by itself.
        loggingOff,
    }

    public delegate void LoginSucHandler(Hashtable htLogin);

    /// <summary>
    /// The channel's settings, parsed from JSON.
    /// </summary>
    public class ChannelInfo
    {
        private Hashtable _values = new Hashtable();

        public void Parse(string jsonStr)
        {
            _values = FCJson.jsonDecode(jsonStr) as Hashtable ?? new Hashtable();
        }

        public object GetValue(string key)
        {
            return _values[key];
        }

        /// <summary>
        /// Whether the array under listKey holds name.
        /// </summary>
        public bool ListHas(string listKey, string name)
        {
            ArrayList list = _values[listKey] as ArrayList;
            return list != null && list.Contains(name);
        }
    }

    private static U8SDKInterface _instance;

    public static U8SDKInterface Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SDKInterfaceDefault();
                _instance.Init();
                TextAsset channelInfo = Resources.Load<TextAsset>("ChannelInfo");
                _instance.SetChannelInfo(channelInfo != null ? channelInfo.text : string.Empty);
            }
            return _instance;
        }
    }

    protected ChannelInfo _channelInfo = new ChannelInfo();

    /// <summary>
    /// Called with the login data when a login succeeds (see U8SDKCallback).
    /// </summary>
    public LoginSucHandler OnLoginSuc;
    public LoginState loginState = LoginState.loggingOff;
    public int serverID;
    /// <summary>
    /// The last successful login's data, and the same as JSON.
    /// </summary>
    public Hashtable htLogin;
    public string loginSucJsonStr;
    /// <summary>
    /// A login's JSON that arrived while no OnLoginSuc handler was set.
    /// </summary>
    public string SavedLoginJson;

    public int channelID
    {
        get
        {
            object id = _channelInfo.GetValue("channelID");
            return id is int ? (int)id : 0;
        }
    }

    public string channelName
    {
        get { return _channelInfo.GetValue("channelName") as string; }
    }

    public string Username
    {
        get { return htLogin != null ? htLogin["username"] as string : null; }
    }

    public string Password
    {
        get { return htLogin != null ? htLogin["password"] as string : null; }
    }

    public object GetChannelValueByKey(string key)
    {
        return _channelInfo.GetValue(key);
    }

    public bool SupportFeature(string feature)
    {
        return _channelInfo.ListHas("features", feature);
    }

    public bool SupportSDKAutoLogin
    {
        get { return SupportFeature("SDKAutoLogin"); }
    }

    public bool SupportLogin_Fast
    {
        get { return SupportLogin("Fast"); }
    }

    public bool SupportLogin_Account_EvroLio_UI
    {
        get { return SupportLogin("Account_EvroLio_UI"); }
    }

    public bool SupportLogin_Account_3rd_UI
    {
        get { return SupportLogin("Account_3rd_UI"); }
    }

    public bool SupportLogin_Facebook
    {
        get { return SupportLogin("Facebook"); }
    }

    public bool SupportLogin_Google
    {
        get { return SupportLogin("Google"); }
    }

    public bool SupportLogin_QQ
    {
        get { return SupportLogin("QQ"); }
    }

    public bool SupportLogin_WeChat
    {
        get { return SupportLogin("WeChat"); }
    }

    private bool SupportLogin(string method)
    {
        return _channelInfo.ListHas("loginMethods", method);
    }

    public abstract void Init();
    public abstract void SetChannelInfo(string jsonStr);
    public abstract void Reset();
    public abstract void Login();
    public abstract void SetAuthResult(string jsonStr);
    public abstract void RegisterCustom(Hashtable ht);
    public abstract void BindEmail(Hashtable ht);
    public abstract void queryInventoryTable();
    public abstract void BindFacebook(Hashtable ht);
    public abstract void LoginCustom(Hashtable ht);
    public abstract string GetCreatePlayerExtraData();
    public abstract void SwitchLogin();
    public abstract bool Logout();
    public abstract bool ShowAccountCenter();
    public abstract void SubmitGameData(int dataType);
    public abstract bool SDKExit();
    public abstract void Pay(U8PayParams data);
    public abstract void Share(U8ShareParams shareParams);
    public abstract bool IsSupportExit();
    public abstract bool IsSupportLogoutConfirm();
    public abstract bool IsSupportAccountCenter();
    public abstract void ShowFloatingWindow(bool show);
    public abstract bool IsSupportShowFloatingWindow();
    public abstract bool IsSupportLogout();
    public abstract bool IsSupportShare();
    public abstract void SendInfoToAppsFlyer(string jsonData);
    public abstract void LogEvent(Hashtable ht);
    public abstract void OnGameStateChange(int oldState, int newState);
    public abstract void CommonMethod_string(string jsonStr);
}
