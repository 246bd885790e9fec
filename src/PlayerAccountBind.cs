/*
 * Form that binds the current guest account to an account name and password. The bind button
 * validates the three fields and sends the request over HTTP with the guest account attached. The
 * callback reports the result, rewrites the locally saved last-login record with the new
 * credentials, and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using ProtoCode;
using EldaTec;
using EldaTec.UIFrame;
using InJoy.Utils;

public class PlayerAccountBind : UIBase
{
  public InputField accountInput;
  public Text accountPlaceHolder;
  public Text accountError;

  public InputField passwordInput;
  public Text passwordInputPlaceHolder;
  public Text passwordError;

  public InputField confirmPasswordInput;
  public Text confirmPasswordPlaceHolder;
  public Text confirmPasswordError;

  /// <summary>
  /// 账户绑定回调
  /// </summary>
  private void CallBack_Protobuf_AccountBind(HttpCommand.NetResponse msg)
  {
    // Both branches stop the loading indicator that OnClickBindButton started.
    if (msg.Succeeded)
    {
      Singleton<UIMessageBox>.Instance.StopLoadingMessage();
      S2CAccountBind s2c = SocketManager.ProtoBuf_Deserialize<S2CAccountBind>(msg.msgData);
      // A positive errorCode means the server answered but rejected the bind; the panel stays open
      // and the saved login data is left untouched.
      if (s2c.errorCode > 0)
      {
        Singleton<UIMessageBox>.Instance.ShowMessageContent(Utils.GetErrorIDS(s2c.errorCode), MB_TYPE.MB_SCALE_TEXT, 1.3f);
        return;
      }

      // 更新玩家本地存储的最后登录数据
      Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_DES_BOUND_SUCCESS"), MB_TYPE.MB_SCALE_TEXT, 1.3f);
      string LastLoginStr = PlayerPrefs.GetString("LastLoginInfo");
      // Only username, password and loginMethod are overwritten; any other keys in the stored JSON
      // are kept.
      Hashtable hashLoginInfo = FCJson.jsonDecode(LastLoginStr) as Hashtable;
      hashLoginInfo["username"] = accountInput.text;
      hashLoginInfo["password"] = passwordInput.text;
      hashLoginInfo["loginMethod"] = U8SDKInterface.LoginMethod.Account_InJoy_UI.ToString();
      string LastLoginStrEncode = FCJson.jsonEncode(hashLoginInfo);
      PlayerPrefs.SetString("LastLoginInfo", LastLoginStrEncode);

      gameObject.SetActive(false);
    }
    else
    {
      Singleton<UIMessageBox>.Instance.StopLoadingMessage();
      Singleton<UIMessageBox>.Instance.ShowMessageContent(msg.errorCode.ToString(), MB_TYPE.MB_SCALE_TEXT, 1.3f);
    }
  }

    /// <summary>
    /// 绑定按钮响应
    /// </summary>
  public void OnClickBindButton()
  {
        // 只有账户名和密码合法才提交绑定账户请求
    if (UILogin.IsValidAccount(accountInput, accountError) && UILogin.IsValidPassword(passwordInput, passwordError) && IsValidConfirmPassword())
    {
      // The && chain stops at the first failing check, so only that field's error text is set.
      Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
      var c2s = new C2SAccountBind();
      c2s.guestAccount = PlayerData.Instance.userAccount;
      c2s.account = accountInput.text;
      c2s.pwd = passwordInput.text;
      HttpManager.Instance.SendMessage(ProtocolCommand.protobuf_AccountBind, c2s, CallBack_Protobuf_AccountBind, false);
    }
  }

  /// <summary>
  /// 判断确认密码是否合法
  /// </summary>
  private bool IsValidConfirmPassword()
  {
    // Exact, case-sensitive string comparison; on a mismatch the error label is filled and no
    // request is sent.
    if (confirmPasswordInput.text == passwordInput.text) return true;
    confirmPasswordError.text = Localization.Get("IDS_DES_PLEASE_PASS");
    return false;
  }

    /// <summary>
    /// 关闭界面
    /// </summary>
  public void OnClickCloseButton()
  {
        Singleton<UIManagerN>.Instance.CloseUI(true);
  }
}
