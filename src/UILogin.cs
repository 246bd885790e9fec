/*
 * Handles the account login panel. It validates the typed email and password, then passes the
 * credentials to U8SDKInterface.LoginCustom and logs analytics events around the call. OnEnable
 * prefills the fields from a stored login, and the edit handlers clear stale error text. The
 * static validators are shared with the registration panel, which passes its own input fields and
 * labels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EldaTec;
using UnityEngine.UI;

public class UILogin : MonoBehaviour
{
    public InputField accountInput;
    public Text accountPlaceHolder;
    public Text accountError;

    public InputField passwordInput;
    public Text passwordPlaceHolder;
    public Text passwordError;
    public GameObject RegistPanel;

    private const int k_accountMin = 4;
    private const int k_accountMax = 30;

    private void Awake()
    {
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void OnClosePanel()
    {
        // The analytics calls close this page and reopen the welcome page it returns to.
        AnalyticsWrapper.Instance.ClosePage("UILogin");
        AnalyticsWrapper.Instance.OpenPage("UIWelcome");

        gameObject.SetActive(false);
    }

    /// <summary>
    /// 进入注册
    /// </summary>
    public void ToRegistPanel()
    {
        AnalyticsWrapper.Instance.ClosePage("UILogin");

        gameObject.SetActive(false);
        RegistPanel.SetActive(true);
    }

    /// <summary>
    /// 显示登录成功的窗口
    /// </summary>
    public void OnClickLoginButton()
    {
        // The && short-circuits, so an invalid account leaves the password unchecked and its error
        // label unchanged.
        if (IsValidAccount(accountInput, accountError) && IsValidPassword(passwordInput, passwordError))
        {
            Hashtable hash = new Hashtable();
            hash["username"] = accountInput.text;
            hash["password"] = passwordInput.text;
            // An empty token and isRegister 0 mark a plain account login; the registration panel
            // sends 1.
            hash["token"] = string.Empty;
            hash["loginMethod"] = U8SDKInterface.LoginMethod.Account_EvroLio_UI.ToString();
            hash["channel"] = U8SDKInterface.Instance.channelID;
            hash["isRegister"] = 0;

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("way", 2);
            AnalyticsWrapper.Instance.LogEventFirst("fLoginWay", param, false);

            U8SDKInterface.Instance.LoginCustom(hash);
        }
    }

    /// <summary>
    /// Accepts only text that Utils.IsMail accepts. On failure it writes the localized error into
    /// accountError and returns false; on success the label is left as it was.
    /// </summary>
    public static bool IsValidAccount(InputField accountInput, Text accountError)
    {
        string account = accountInput.text;
        if (Utils.IsMail(account))
        {
            return true;
        }
        else
        {
            accountError.text = Localization.Get("IDS_DES_PLEASE_ACCOUNT");
            return false;
        }
    }

    /// <summary>
    /// Rejects only null or empty text, so any non-empty password passes.
    /// </summary>
    public static bool IsValidPassword(InputField passwordInput, Text passwordError)
    {
        string password = passwordInput.text;
        if (string.IsNullOrEmpty(password))
        {
            passwordError.text = Localization.Get("IDS_DES_PLEASE_PASS");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Bound to edits, so the error text disappears as soon as the user types.
    /// </summary>
    public void OnEditAccount()
    {
        accountError.text = string.Empty;
    }

    public void OnEditPassword()
    {
        passwordError.text = string.Empty;
    }

    public void OnEnable()
    {
        AnalyticsWrapper.Instance.OpenPage("UILogin");

        // The fields are blanked instead of prefilled when there is no stored login or the stored
        // username starts with "#".
        if (U8SDKInterface.Instance.htLogin != null && !U8SDKInterface.Instance.Username.StartsWith("#"))
        {
            accountInput.text = U8SDKInterface.Instance.Username;
            passwordInput.text = U8SDKInterface.Instance.Password;
        }
        else
        {
            accountInput.text = string.Empty;
            passwordInput.text = string.Empty;
        }
    }

    /// <summary>
    /// test
    /// </summary>
    private void TestHttp()
    {

    }

    public void TestHttpServerCallback(HttpCommand.NetResponse msg)
    {
    }
}
