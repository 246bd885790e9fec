/*
 * Drives the start-up login screen. It restores the last saved login from player prefs, decides
 * which login buttons to show and may log in automatically, holding back while a privacy-consent
 * panel or a notice panel is open. A login request goes over HTTP, and a successful reply opens
 * the socket and fetches the account's roles. With no role the role-selection panel opens;
 * otherwise it requests game entry and loads the Title scene. The socket replies arrive through
 * message-center observers that are registered in Awake and removed in OnDestroy, and the SDK
 * success handler is cleared whenever the screen is disabled.
 */
using EldaTec;
using Umeng;
using UnityEngine;
using UnityEngine.UI;
using EvroLio.Utils;
using System.Collections;
using System.Collections.Generic;

public class UIWelcome : MonoBehaviour
{
    public Button switchAccountButton;
    public Button modifyPasswordButton;
    public Button FastLoginButton;
    public Button loginButton;
    public Button startButton;
    public Button FacebookLoginButton;
    public Button FacebookBindButton;
    public Button QQLoginButton;
    public Button WeChatLoginButton;
    public Button GoogleLoginButton;
    private float gameTime = 0f;
    public GameObject uiLogin;
    public GameObject uiRegisterAccount;
    public GameObject UISelectRole;
    public GameObject UINotice;

    /// <summary>
    /// Raw JSON from the "LastLoginInfo" pref. UpdateLoginInfo keeps it in step with
    /// _lastLoginInfo.
    /// </summary>
    private string _lastLoginString;
    /// <summary>
    /// The method the screen treats as "last used". It is Account_3rd_UI whenever the SDK supports
    /// that UI; otherwise it is parsed from the saved info. It picks the button layout and whether
    /// AutoLogin fires.
    /// </summary>
    private U8SDKInterface.LoginMethod _lastLoginMethod;
    /// <summary>
    /// The method of the login now in progress. Callback_Login reads it to report analytics way 1
    /// for Fast and 2 for anything else.
    /// </summary>
    private U8SDKInterface.LoginMethod _loginMethod;
    /// <summary>
    /// Decoded saved login table; null when nothing is saved. OnClickLoginButton resends it as-is,
    /// and UpdateLoginInfo creates or overwrites it.
    /// </summary>
    private Hashtable _lastLoginInfo;
    private bool _firstEnterGameShowSelectServer = false;
    private string _prefabPath = "Prefabs/Login/LogoEffect";
    private GameObject _logoEffectInstance;
    /// <summary>
    /// Set in Start when the "LastLoginInfo" pref is non-empty. It lets AutoLogin proceed and
    /// decides whether first-time consent blocks the login list.
    /// </summary>
    private bool hadLogin = false;

    private bool isFacebookLoginButton = false;
    private bool isGoogleLoginButton = false;
    public GameObject gdprObj;

    public void Awake()
    {
        // Observers are registered before the force-update check. This way OnDestroy's removals
        // always have matching registrations, even when the screen is disabled straight away.
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_EnterGame, Callback_Protobuf_EnterGame);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_GetRoles, Callback_Protobuf_GetRoles);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UploadData, Callback_Protobuf_UploadData);

        // A forced update stops the rest of set-up: the screen is hidden and the only way forward
        // is the message box, whose callback opens the update URL.
        if (ServerManager.s_needForceUpdate == 1)
        {
            Singleton<UIMessageBox>.Instance.ShowMessageContentWithOK(Localization.Get("IDS_DES_VERSION_UPDATE"), Callback_OnForceUpdate, MB_TYPE.MB_OK);
            this.gameObject.SetActive(false);
            return;
        }

        _lastLoginString = PlayerPrefs.GetString("LastLoginInfo");
        _lastLoginInfo = FCJson.jsonDecode(_lastLoginString) as Hashtable;

        // Only a non-empty saved string is read for the username; with an empty pref the account
        // name is left as it was.
        if (!string.IsNullOrEmpty(_lastLoginString))
        {
            PlayerData.Instance.userAccount = _lastLoginInfo["username"] as string;
        }
        // Both method fields start from the SDK's third-party UI support. ShowUIButtonsByChannel
        // then overwrites _lastLoginMethod from the saved info.
        _lastLoginMethod = U8SDKInterface.Instance.SupportLogin_Account_3rd_UI ? U8SDKInterface.LoginMethod.Account_3rd_UI : U8SDKInterface.LoginMethod.None;
        _loginMethod = U8SDKInterface.Instance.SupportLogin_Account_3rd_UI ? U8SDKInterface.LoginMethod.Account_3rd_UI : U8SDKInterface.LoginMethod.None;
       
        ShowUIButtonsByChannel();
        // The success handler is assigned before the saved login below is replayed. SavedLoginJson
        // is cleared after use so the replay happens once.
        U8SDKInterface.Instance.OnLoginSuc = new U8SDKInterface.LoginSucHandler(Callback_LoginU8SDK);

        if (U8SDKInterface.Instance.SavedLoginJson != null)
        {
            U8SDKCallback callBack = (U8SDKCallback)GameObject.FindObjectOfType(typeof(U8SDKCallback));
            callBack.OnLoginSuc(U8SDKInterface.Instance.SavedLoginJson);
            U8SDKInterface.Instance.SavedLoginJson = null;
        }

        Singleton<UIMessageBox>.Instance.ShowVerInfo();
    }

    public void Start()
    {
        ServerManager.InitADInfoData();

        AnalyticsWrapper.Instance.LogEventFirst("fJoinLoginUI", false);
        // All sub-panels start hidden; the branches below decide which one, if any, to open.
        uiLogin.SetActive(false);
        uiRegisterAccount.SetActive(false);
        UISelectRole.SetActive(false);
        UINotice.SetActive(false);

        ///打开首页时是否已经登录过
        ///如果不为空是登录过 保存登录状态
        string lastLogin = PlayerPrefs.GetString("LastLoginInfo");
        hadLogin =  !string.IsNullOrEmpty(lastLogin);
        if (hadLogin)
        {
            // With a saved login, the generic buttons are hidden. For a Fast or account-UI login,
            // the fast button comes back only while logged off and when the feature flag keeps it.
            ShowLoginButtons(false);

            Hashtable loginInfo = FCJson.jsonDecode(lastLogin) as Hashtable;
            string key = loginInfo["loginMethod"] as string;
            if (key == "Fast" || key == "Account_EvroLio_UI")
            {
                bool shouldFastLoginShow = U8SDKInterface.Instance.loginState == U8SDKInterface.LoginState.loggingOff && U8SDKInterface.Instance.SupportFeature("AlwaysKeepFastLogin");
                FastLoginButton.gameObject.SetActive(shouldFastLoginShow);
            }
        }


        //显示欧盟GDPR界面与否
        bool isGDPR = CMPGDPRUtils.Instance.checkIsGDPREnforcedCountry();

        if (isGDPR)
        {
            // A "gdpr" pref of 0 means consent has not been given yet. The panel is shown and
            // auto-login waits for AutoLoginGDPR, whether or not a login was saved.
            int showGDPR = PlayerPrefs.GetInt("gdpr", 0);
            if (showGDPR == 0)
            {
                gdprObj.SetActive(true);
                if (hadLogin == false)///欧盟国家  安装后第一次登陆才不加载登入方式列表
                {
                    return;
                }                
            }
            else ///安装后第二次及其以后登陆直接加载上次的登陆方式
            {
                gdprObj.SetActive(false);                

                // A pending notice takes priority over auto-login; the notice panel opens instead.
                if (ServerManager.showNotice)
                {
                    UINotice.SetActive(true);
                }
                else
                {
                    AutoLogin();
                }
            }
        }
        else  /// 非欧盟直接加载 上次登陆方式
        {
            if (ServerManager.showNotice)
            {
                UINotice.SetActive(true);
            }
            else
            {
                AutoLogin();
            }
        }
    }
    

    /// <summary>
    /// Makes a single attempt at logging in without a click, through OnClickLoginButton. Start and
    /// AutoLoginGDPR call it.
    /// </summary>
    public void AutoLogin()
    {
        // Proceeds only when the SDK's own UI is in use or a login was saved earlier; a fresh
        // install with neither waits for a click.
        if (!(_lastLoginMethod == U8SDKInterface.LoginMethod.Account_3rd_UI || hadLogin == true))
            return;
        if (U8SDKInterface.Instance.loginState == U8SDKInterface.LoginState.loggingOff)
        {
            // Only these saved methods retry automatically. A saved Facebook login, or None,
            // leaves the choice to the player. A session that is already logged in is not touched.
            if (_lastLoginMethod == U8SDKInterface.LoginMethod.Fast
                || _lastLoginMethod == U8SDKInterface.LoginMethod.Google
                || _lastLoginMethod == U8SDKInterface.LoginMethod.Account_EvroLio_UI
                || _lastLoginMethod == U8SDKInterface.LoginMethod.QQ
                || _lastLoginMethod == U8SDKInterface.LoginMethod.WeChat
                || _lastLoginMethod == U8SDKInterface.LoginMethod.Account_3rd_UI)
            {
                OnClickLoginButton();
            }
        }
    }

    //欧盟GDPR opt同意之后调用
    public void AutoLoginGDPR()
    {
        if(ServerManager.showNotice)
        {
            UINotice.SetActive(true);
        }
        else
        {
            AutoLogin();
        }
    }

    /// <summary>
    /// Toggles only the four main buttons. Both social-login buttons, switch-account and
    /// modify-password keep their current state.
    /// </summary>
    public void ShowLoginButtons(bool visible)
    {
        GoogleLoginButton.gameObject.SetActive(visible);
        FacebookLoginButton.gameObject.SetActive(visible);
        FastLoginButton.gameObject.SetActive(visible);
        loginButton.gameObject.SetActive(visible);
    }
   
    public void OnDisable()
    {
        // Clearing the handler stops SDK login results from reaching this screen while it is
        // inactive.
        U8SDKInterface.Instance.OnLoginSuc = null;
    }

    /// <summary>
    /// Chooses the visible login buttons from the saved method and the SDK's support flags. It also
    /// finalises _lastLoginMethod for AutoLogin.
    /// </summary>
    public void ShowUIButtonsByChannel()
    {
        U8SDKInterface.LoginMethod lastLoginMethod = U8SDKInterface.LoginMethod.None;

        if (_lastLoginInfo != null)
        {
            string loginMethodString = _lastLoginInfo["loginMethod"] as string;
            // The stored string is the enum name written by UpdateLoginInfo's ToString, so
            // Enum.Parse maps it back; an empty or missing value gives None.
            _lastLoginMethod = string.IsNullOrEmpty(loginMethodString) ? U8SDKInterface.LoginMethod.None : (U8SDKInterface.LoginMethod)System.Enum.Parse(typeof(U8SDKInterface.LoginMethod), loginMethodString);

            lastLoginMethod = _lastLoginMethod;
        }

        // Support for the SDK's third-party UI overrides the saved method. For example, saved
        // "Fast" with that UI supported still gives Account_3rd_UI, which hides every main button.
        _lastLoginMethod = U8SDKInterface.Instance.SupportLogin_Account_3rd_UI ? U8SDKInterface.LoginMethod.Account_3rd_UI : lastLoginMethod;

        switchAccountButton.gameObject.SetActive(false);
        modifyPasswordButton.gameObject.SetActive(false);
        switch (_lastLoginMethod)
        {
            case U8SDKInterface.LoginMethod.None:
                {
                    // Only the None case sets the Google button; the other cases leave it as the
                    // scene or earlier calls left it.
                    FastLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_Fast || U8SDKInterface.Instance.SupportFeature("AlwaysKeepFastLogin"));
                    FacebookLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_Facebook);
                    loginButton.gameObject.SetActive((U8SDKInterface.Instance.SupportLogin_Account_3rd_UI || U8SDKInterface.Instance.SupportLogin_Account_EvroLio_UI) && !U8SDKInterface.Instance.SupportSDKAutoLogin);
                    QQLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_QQ);
                    WeChatLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_WeChat);
                    GoogleLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_Google);
                }
                break;

            case U8SDKInterface.LoginMethod.Fast:
            case U8SDKInterface.LoginMethod.Account_EvroLio_UI:
            case U8SDKInterface.LoginMethod.Facebook:
            case U8SDKInterface.LoginMethod.Google:
                {
                    FastLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_Fast || U8SDKInterface.Instance.SupportFeature("AlwaysKeepFastLogin"));
                    // A saved non-social login hides the Facebook button even when it is
                    // supported.
                    FacebookLoginButton.gameObject.SetActive(false);
                    loginButton.gameObject.SetActive((U8SDKInterface.Instance.SupportLogin_Account_3rd_UI || U8SDKInterface.Instance.SupportLogin_Account_EvroLio_UI) && !U8SDKInterface.Instance.SupportSDKAutoLogin);
                    QQLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_QQ);
                    WeChatLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_WeChat);
                }
                break;

            case U8SDKInterface.LoginMethod.Account_3rd_UI:
                {
                    ShowLoginButtons(false);
                }
                break;
            case U8SDKInterface.LoginMethod.QQ:
            case U8SDKInterface.LoginMethod.WeChat:
                {
                    // After a social login only the two social buttons stay, and they are forced
                    // on whatever the support flags say.
                    FastLoginButton.gameObject.SetActive(false);
                    FacebookLoginButton.gameObject.SetActive(false);
                    loginButton.gameObject.SetActive(false);
                    QQLoginButton.gameObject.SetActive(true);
                    WeChatLoginButton.gameObject.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Rebuilds the buttons from the SDK login state alone: account actions when logged in, the
    /// supported login buttons when not.
    /// </summary>
    public void SetUIByLoginState()
    {
        if (U8SDKInterface.Instance.loginState == U8SDKInterface.LoginState.loggedIn)
        {
            FastLoginButton.gameObject.SetActive(false);
            FacebookLoginButton.gameObject.SetActive(false);                    
            GoogleLoginButton.gameObject.SetActive(false);
            QQLoginButton.gameObject.SetActive(false);
            WeChatLoginButton.gameObject.SetActive(false);

            switchAccountButton.gameObject.SetActive(true);
            modifyPasswordButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_Account_EvroLio_UI);		
			// Modify-password needs account-UI support, and the "Login-Hide-ChangePassword"
			// feature hides it again even then.
			if(U8SDKInterface.Instance.SupportLogin_Account_EvroLio_UI && U8SDKInterface.Instance.SupportFeature("Login-Hide-ChangePassword"))
			{
				modifyPasswordButton.gameObject.SetActive(false);
			}
            loginButton.gameObject.SetActive(false);
        }
        else
        {
            FastLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_Fast || U8SDKInterface.Instance.SupportFeature("AlwaysKeepFastLogin"));
            FacebookLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_Facebook);
            QQLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_QQ);
            WeChatLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_WeChat);
            GoogleLoginButton.gameObject.SetActive(U8SDKInterface.Instance.SupportLogin_Google);
            switchAccountButton.gameObject.SetActive(false);
            modifyPasswordButton.gameObject.SetActive(false);
            // The generic login button is hidden whenever a social login is supported, so only the
            // social buttons start a login in that setup.
            if(U8SDKInterface.Instance.SupportLogin_QQ || U8SDKInterface.Instance.SupportLogin_WeChat)
            {
                loginButton.gameObject.SetActive(false);
            }
            else
            {
                loginButton.gameObject.SetActive(true);
            }
           
        }

        // After the visibility changes, asks the parent's UIGrid, if the parent has one, to
        // reposition; a parent without a grid is skipped.
        UIGrid grid = loginButton.gameObject.transform.parent.GetComponent<UIGrid>();
        
        if(grid != null)
        {
            grid.Reposition();
        }
    }

    /// <summary>
    /// Starts a guest login with a freshly made identity. Each click creates a new username, so it
    /// never reuses an earlier guest.
    /// </summary>
    public void OnClickFastLogin()
    {
        FastLoginButton.gameObject.SetActive(false);
        loginButton.gameObject.SetActive(false);
        FacebookLoginButton.gameObject.SetActive(false);

        // The '#' prefix marks the username as generated. GetUDPassword strips it before deriving
        // the password.
        string udid = "#" + System.Guid.NewGuid().ToString();
        string password = GetUDPassword(udid);
        Hashtable htLogin = new Hashtable();
        htLogin["username"] = udid;
        htLogin["password"] = password;
        htLogin["channel"] = U8SDKInterface.Instance.channelID;
        htLogin["loginMethod"] = "Fast";
        htLogin["token"] = string.Empty;
        // isRegister is 0, as in every login this screen starts; UpdateLoginInfo and
        // OnClickLoginButton reset it the same way.
        htLogin["isRegister"] = 0;

        PlayerData.Instance.userAccount = udid;
        _loginMethod = U8SDKInterface.LoginMethod.Fast;

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("way", 1);
        AnalyticsWrapper.Instance.LogEventFirst("fLoginWay", dic, false);

        U8SDKInterface.Instance.LoginCustom(htLogin);
    }

    /// <summary>
    /// Derives the guest password from the username alone, so the same udid always gives the same
    /// password. The first character is removed, so for "#abc" the hash input is "abc" followed by
    /// the fixed suffix. The udid must have at least one character.
    /// </summary>
    public static string GetUDPassword(string udid)
    {
        udid = udid.Remove(0, 1);
        return Utils.Md5Encryt(string.Format("{0}EVROLIO", udid));
    }

    void OnClickStartButton()
    {
        EnterGame();
    }

    public void OnClickRegisterButton()
    {
    }

    /// <summary>
    /// The single login entry point for both clicks and AutoLogin. It enters the game when already
    /// logged in; otherwise it picks the SDK's own flow, a resend of the saved credentials, or the
    /// manual login panel, in that order.
    /// </summary>
    public void OnClickLoginButton()
    {
        if(U8SDKInterface.Instance.loginState == U8SDKInterface.LoginState.loggedIn)
        {
            EnterGame();
        }
        else
        {
            if (U8SDKInterface.Instance.SupportLogin_Account_3rd_UI || U8SDKInterface.Instance.SupportLogin_WeChat || U8SDKInterface.Instance.SupportLogin_QQ)
            {
                U8SDKInterface.Instance.Login();
            }
            else if (_lastLoginInfo != null)
            {
                // The saved table is changed in place and sent again; this path always reports the
                // method as the account UI and logs analytics way 2.
                _lastLoginInfo["isRegister"] = 0;
                _loginMethod = U8SDKInterface.LoginMethod.Account_EvroLio_UI;

                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("way", 2);
                AnalyticsWrapper.Instance.LogEventFirst("fLoginWay", dic, false);

                U8SDKInterface.Instance.LoginCustom(_lastLoginInfo);
            }
            else
            {
                // Reached only when the SDK offers no UI of its own and nothing is saved.
                uiLogin.SetActive(true);
            }
        }
        
    }

    public void OnClickFacebookLoginButton()
    {
    }

    public void OnClickGoogleLoginButton()
    {

    }

    /// <summary>
    /// Username, password and token are left empty, so only the channel and loginMethod tell the
    /// SDK what to do.
    /// </summary>
    public void OnClickQQButton()
    {
        Hashtable htLogin = new Hashtable();
        htLogin["username"] = string.Empty;
        htLogin["password"] = string.Empty;
        htLogin["channel"] = U8SDKInterface.Instance.channelID;
        htLogin["loginMethod"] = "QQ";
        htLogin["token"] = string.Empty;

        U8SDKInterface.Instance.LoginCustom(htLogin);
    }

    public void OnClickWeChatButton()
    {
        Hashtable htLogin = new Hashtable();
        htLogin["username"] = string.Empty;
        htLogin["password"] = string.Empty;
        htLogin["channel"] = U8SDKInterface.Instance.channelID;
        htLogin["loginMethod"] = "WeChat";
        htLogin["token"] = string.Empty;

        U8SDKInterface.Instance.LoginCustom(htLogin);
    }

    /// <summary>
    /// SDK success handler. It keeps the login table on PlayerData and sends it as JSON to the
    /// login endpoint. A null table is ignored and no loading message is shown.
    /// </summary>
    public void Callback_LoginU8SDK(Hashtable htLogin)
    {
        if (htLogin != null)
        {
            PlayerData.Instance.htLogin = htLogin;
            ProtoCode.C2SLogin cmd = new ProtoCode.C2SLogin();
            cmd.LoginInfo = FCJson.jsonEncode(htLogin);

            // The loading message opened here is closed at the start of Callback_Login.
            Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
            HttpManager.Instance.SendMessage(ProtocolCommand.protobuf_Login, cmd, Callback_Login, false);
        }
    }

    /// <summary>
    /// Handles the HTTP login reply. It is called only through the SendMessage in
    /// Callback_LoginU8SDK.
    /// </summary>
    private void Callback_Login(HttpCommand.NetResponse msg)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();

        if (msg.Succeeded)
        {
            ProtoCode.S2CLogin scmd = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CLogin>(msg.msgData);

            // A transport success can still carry a server error code; any code above 0 counts as
            // a failed login.
            if (scmd.errCode > 0)//登录失败
            {
                Debug.Log("[UIWelcome] Login server callBack error:" + msg.errorMsg);
                Singleton<UIMessageBox>.Instance.ShowErrorMessage(scmd.errCode, null);

            }
            else
            {
                PlayerData.Instance.uid = scmd.accountId;
                PlayerData.Instance.ip = scmd.ip;

                // The state flips to loggedIn before the session data is saved. The next launch
                // finds "LastLoginInfo" set, so hadLogin becomes true and AutoLogin may run.
                U8SDKInterface.Instance.loginState = U8SDKInterface.LoginState.loggedIn;
                PlayerPrefs.SetString("LastLoginInfo", U8SDKInterface.Instance.loginSucJsonStr);

                GA.ProfileSignIn(PlayerData.Instance.uid.ToString(), U8SDKInterface.Instance.channelName);

                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("way", _loginMethod == U8SDKInterface.LoginMethod.Fast ? 1 : 2);
                AnalyticsWrapper.Instance.LogEventFirst("fLoginSucessful", dic, false);

                // The socket is connected before GetRoleInfo because the role request is sent over
                // it. The reply arrives in Callback_Protobuf_GetRoles through the observer
                // registered in Awake.
                SocketManager.Instance.Connect();
                GetRoleInfo();
            }
        }
        else
        {
            // A transport failure offers only OK, and ClickButtonCallback then quits the
            // application.
            Singleton<UIMessageBox>.Instance.ShowMessageContentWithOK(Localization.Get("IDS_DES_LOGIN_FAIL"), ClickButtonCallback, MB_TYPE.MB_OK);
        }
    }

    /// <summary>
    /// Needs the uid and ip that Callback_Login just stored. Its loading message is closed in
    /// Callback_Protobuf_GetRoles.
    /// </summary>
    private void GetRoleInfo()
    {
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        ProtoCode.C2SGetRoles request = new ProtoCode.C2SGetRoles();
        request.accountId = PlayerData.Instance.uid;
        request.ip = PlayerData.Instance.ip;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetRoles, request);
    }

    //===================================
    //           响应函数
    //===================================

    //响应提示框按钮
    private void ClickButtonCallback(ID_BUTTON buttonID)
    {
        // Any button other than OK leaves the app running on this screen.
        if (buttonID == ID_BUTTON.ID_OK)
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// 根据登录请求结果刷新UI
    /// </summary>
    public void OnLoginGameServer()
    {
        // Sets the logged-in layout directly, without calling SetUIByLoginState. The login info is
        // saved only when the account UI is supported.
        U8SDKInterface.Instance.loginState = U8SDKInterface.LoginState.loggedIn;
        if (U8SDKInterface.Instance.SupportLogin_Account_EvroLio_UI)
        {
            PlayerPrefs.SetString("LastLoginInfo", U8SDKInterface.Instance.loginSucJsonStr);

            modifyPasswordButton.gameObject.SetActive(true);
			if(U8SDKInterface.Instance.SupportFeature("Login-Hide-ChangePassword"))
			{
				modifyPasswordButton.gameObject.SetActive(false);
			}
        }

        switchAccountButton.gameObject.SetActive(true);
        FastLoginButton.gameObject.SetActive(false);
        loginButton.gameObject.SetActive(false);
        QQLoginButton.gameObject.SetActive(false);
        WeChatLoginButton.gameObject.SetActive(false);
        FacebookLoginButton.gameObject.SetActive(false);

    }

    /// <summary>
    /// Sends saved gold and one goods choice for the current role. It needs PlayerData.role_mine to
    /// be set.
    /// </summary>
    private void UploadData(int gold)
    {
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        //let the server save the user data
        string goodsString = PlayerPrefs.GetString("goodsItems", "normal_man"); //WhitOut use normal_man intead.
        List<string> goodsIDList = PlayerData.Instance.EncodeGoodsListData(goodsString);
        string curItemID = PlayerPrefs.GetString("curModeItemID", "normal_man");
        //send data to server
        ProtoCode.C2SUploadData request = new ProtoCode.C2SUploadData();
        request.roleId = PlayerData.Instance.role_mine.roleID;
        request.gold = gold;
        // More than one owned goods ID selects shop 2 with "normal_woman". useType is 1 only when
        // that item is the current one. For example, two IDs and current item "normal_man" give
        // shop 2, useType 0; one ID gives shop 0, "normal_man", useType 1.
        if (goodsIDList.Count > 1)//normal_man
        {
            request.shopID = 2;
            request.itemID = "normal_woman";
            request.useType = (curItemID == "normal_woman") ? 1 : 0;
        }
        else
        {
            request.shopID = 0;
            request.itemID = "normal_man";
            request.useType = 1;
        }
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UploadData, request);

    }

    /// <summary>
    /// Asks the server to enter the game with the current role, always on server 0. The reply loads
    /// the Title scene, so role_mine has to be set first.
    /// </summary>
    public void EnterGame()
    {
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        ProtoCode.C2SEnterGame request = new ProtoCode.C2SEnterGame();
        request.roleId = PlayerData.Instance.role_mine.roleID;
        request.serverID = 0;
        request.version = ServerManager.s_build_tag;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_EnterGame, request);
    }

    //-----------------------------------------------------
    //socket
    //-----------------------------------------------------
    private void Callback_Protobuf_EnterGame(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        // The item dictionary is cleared before filling so it holds only this reply's items. For a
        // duplicate item ID the first entry is kept.
        PlayerData.Instance.itemDict.Clear();
        ProtoCode.S2CEnterGame reply = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CEnterGame>(_msgData);
        PlayerData.Instance.isShowSevenSign = reply.isAcceptActivity;
        foreach (ProtoCode.ItemInfo itemInfo in reply.item)
        {
            Debug.Log("name:" + itemInfo.itemID + ",num:" + itemInfo.itemCount + ",type:" + itemInfo.itemType);
            if (!PlayerData.Instance.itemDict.ContainsKey(itemInfo.itemID))
                PlayerData.Instance.itemDict.Add(itemInfo.itemID, itemInfo);
        } ///         进入主城

        AnalyticsWrapper.Instance.LogEvent("20180824MainUI", false, false);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Title");  
    }

    private void Callback_Protobuf_GetRoles(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        ProtoCode.S2CGetRoles reply = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CGetRoles>(_msgData);
        // An empty role list opens role selection with vitality at its maximum; no game entry is
        // requested on this path.
        if (reply.roleInfo.Count == 0)//no role
        {
            UISelectRole.SetActive(true);
            PlayerData.Instance.vitality = PlayerData.Instance.vitMaxValue;
        }
        else
        {
            PlayerData.Instance.role_mine = reply.roleInfo[0];
            PlayerData.Instance.vitality = PlayerData.Instance.role_mine.vatality;
            PlayerData.Instance.nickName = PlayerData.Instance.role_mine.nickName;
            // Gold saved locally is uploaded once: only when PlayerData has none, and the pref is
            // deleted right after sending so a later entry does not upload it again.
            if (PlayerData.Instance.gold == 0 && PlayerPrefs.HasKey("gold"))//get gold
            {
                int gold = PlayerPrefs.GetInt("gold", 0);
                UploadData(gold);
                PlayerPrefs.DeleteKey("gold");

            }

            // UploadData and EnterGame each show a loading message and send without waiting. The
            // game entry request goes out right after the upload.
            EnterGame();
        }
    }

    private void Callback_Protobuf_UploadData(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
    }


    /// <summary>
    /// Saves new credentials to memory and prefs. The first call builds the table with token,
    /// subChannel and channel; later calls keep those keys and overwrite only the credential
    /// fields.
    /// </summary>
    public void UpdateLoginInfo(string newusername, string newpassword, U8SDKInterface.LoginMethod newLoginMethod)
    {
        if (_lastLoginInfo == null)
        { 
            _lastLoginInfo = new Hashtable();
            
            _lastLoginInfo["token"] = string.Empty;
            if(U8SDKInterface.Instance.htLogin == null)
            {
                _lastLoginInfo["subChannel"] = string.Empty;
            }
            else
            {
                // A missing subChannel, or missing SDK login data, falls back to an empty string.
                _lastLoginInfo["subChannel"] = U8SDKInterface.Instance.htLogin.ContainsKey("subChannel") ? U8SDKInterface.Instance.htLogin["subChannel"] as string : string.Empty;
            }
            
            _lastLoginInfo["channel"] = U8SDKInterface.Instance.channelID;
        }
        

        _lastLoginInfo["username"] = newusername;
        _lastLoginInfo["password"] = newpassword;
        // The enum name is stored so ShowUIButtonsByChannel can parse it back on the next launch.
        _lastLoginInfo["loginMethod"] = newLoginMethod.ToString();
        _lastLoginInfo["isRegister"] = 0;

        _lastLoginString = EldaTec_MiniJSON.Json.Serialize(_lastLoginInfo);

        PlayerPrefs.SetString("LastLoginInfo", _lastLoginString);
    }

    private void Callback_OnForceUpdate(ID_BUTTON button)
    {
        // Opens the update URL whatever button was pressed; the screen stays disabled afterwards.
        Application.OpenURL(ServerManager.s_forceUpdateUrl);
    }

	public void OnDestroy()
	{
		U8SDKInterface.Instance.OnLoginSuc = null;
		// The removals pair with the registrations in Awake. They are skipped when the message
		// center no longer exists, but the SDK handler is always cleared.
		if (Singleton<MessageCenter>.Instance != null)
		{
			Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_EnterGame,Callback_Protobuf_EnterGame);
                Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_GetRoles,Callback_Protobuf_GetRoles);
                Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UploadData,Callback_Protobuf_UploadData);
            }
	}
}
