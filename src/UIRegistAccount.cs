/*
 * Runs the registration panel. It validates the email, the password and the retyped password, then
 * sends a protobuf login message with isRegister set to 1 through HttpManager. On a successful
 * reply it stores the account id and ip on PlayerData and logs in through UIWelcome with the same
 * credentials. Validation reuses UILogin's static checks, and disabling the panel wipes all three
 * fields.
 */
using System.Collections;
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EldaTec;

using Random = UnityEngine.Random;

public class UIRegistAccount : MonoBehaviour
{
    public InputField accountInput;
    public Text accountError;
    public Text accountPlaceHolder;

    public InputField passwordInput;
    public Text passwordPlaceHolder;
    public Text passwordError;

    public InputField retypeInput;
    public Text retypePlaceHolder;
    public Text retypeError;

    public GameObject LoginPanel;

    public UIWelcome uiWelcome;

    /// <summary>
    /// 账号最小量
    /// </summary>
    public int accountMin;
    /// <summary>
    /// 账号最大量
    /// </summary>
    public int accountMax;

    public int passwordMinCount;
    public int passwordMaxCount;

    /// <summary>
    /// 注册账号的响应
    /// </summary>
    public void OnClickButtonRegister()
    {
        // The checks run left to right and stop at the first failure, so only the first bad field
        // gets an error message.
        if (UILogin.IsValidAccount(accountInput, accountError)
                   && UILogin.IsValidPassword(passwordInput, passwordError)
                    && IsValidRetypePassword())
        {
            Hashtable hash = new Hashtable();
            hash["username"] = accountInput.text;
            hash["password"] = passwordInput.text;
            hash["loginMethod"] = U8SDKInterface.LoginMethod.Account_EvroLio_UI.ToString();
            hash["channel"] = U8SDKInterface.Instance.channelID;
            hash["isRegister"] = 1;

            // The credentials travel as a JSON string in the LoginInfo field of C2SLogin.
            ProtoCode.C2SLogin msg = new ProtoCode.C2SLogin();
            msg.LoginInfo = EvroLio.Utils.FCJson.jsonEncode(hash);

            AnalyticsWrapper.Instance.LogEventFirst("fRegisterAccount", false);

            // Within this class, only the errCode branch of the callback stops this loading
            // message.
            Singleton<UIMessageBox>.Instance.ShowLoadingMessage();

            HttpManager.Instance.SendMessage(ProtocolCommand.protobuf_Login, msg, CallBack_Protobuf_Register, false);
        }
    }

    private bool IsValidRetypePassword()
    {
        // An exact, case-sensitive comparison; a mismatch shows the same prompt text as an empty
        // password.
        if (retypeInput.text == passwordInput.text)
        {
            return true;
        }
        else
        {
            retypeError.text = Localization.Get("IDS_DES_PLEASE_PASS");
            return false;
        }
    }

    public void CallBack_Protobuf_Register(HttpCommand.NetResponse msg)
    {
        // When Succeeded is false, this callback does nothing.
        if (msg.Succeeded == true)
        {
            ProtoCode.S2CLogin protocolMsg = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CLogin>(msg.msgData);
            // Any positive errCode counts as failure; zero or a negative value goes on as success.
            if (protocolMsg.errCode > 0)
            {
                Singleton<UIMessageBox>.Instance.ShowErrorMessage(protocolMsg.errCode);
                Singleton<UIMessageBox>.Instance.StopLoadingMessage();
            }
            else
            {
                PlayerData.Instance.uid = protocolMsg.accountId;
                PlayerData.Instance.ip = protocolMsg.ip;

                AnalyticsWrapper.Instance.LogEventFirst("fRegisterAccountSucessful", false);

                // The credentials are read again from the fields here, so they must still be
                // filled in; OnDisable clears them.
                uiWelcome.UpdateLoginInfo(accountInput.text, passwordInput.text, U8SDKInterface.LoginMethod.Account_EvroLio_UI);
                uiWelcome.OnClickLoginButton();
            }
        }
    }

    public void OnEnable()
    {
        AnalyticsWrapper.Instance.OpenPage("UIRegister");
    }

    /// <summary>
    /// Clearing on disable means the panel always reopens empty, since nothing here prefills it the
    /// way UILogin does.
    /// </summary>
    public void OnDisable()
    {
        accountInput.text = string.Empty;
        passwordInput.text = string.Empty;
        retypeInput.text = string.Empty;

        AnalyticsWrapper.Instance.ClosePage("UIRegister");
    }

    /// <summary>
    /// close the window
    /// </summary>
    public void OnClickToCloseWindow()
    {
        // Closing returns to the login panel, whereas CloseWindow only hides this one.
        gameObject.SetActive(false);
        LoginPanel.SetActive(true);
    }

    public void CloseWindow()
    {
        gameObject.SetActive(false);
    }
}
