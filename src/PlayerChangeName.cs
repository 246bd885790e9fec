/*
 * Rename panel that reads the current nickname and the gold cost from global config in Start and
 * registers for change-name replies. Confirming validates the typed name and opens a prompt
 * showing the cost, old name and new name. Accepting sends the request over the socket, and the
 * reply handler applies the new name to the labels, PlayerData and this panel, closes the prompt
 * and records the spend. The observer is removed in OnDestroy.
 */
using UnityEngine;
using EldaTec;
using UnityEngine.UI;
using ProtoCode;
using DG.Tweening;
public class PlayerChangeName : MonoBehaviour
{
    public GameObject MainPlane; //改名面板
    public GameObject Inputfield; //输入框
    public GameObject SettingBackButton; //返回按钮 
    public GameObject PlayerName; //玩家名字

    public GameObject NewPlayerName;  //最终新名字
    public GameObject Confirmpanel; //修改提示面板
    public Text Confirmpaneltext ;
    public Text GoldText; //要花费的金币数
    public GameObject ChangeBackButton;  //提示面板中的取消按钮

    string Gold; //要花费的金币数
    string PlayerNewNickName; //玩家新名字
    string PlayerCurrentNickName; //玩家当前名字

    public string CallBackNewName;
    public Text PlayerSettingName; //玩家设置面板下的昵称文字
    public PlayerSettingPanel playerSettingPanel; //玩家设置面板

    /// <summary>
    /// 初始化玩家名字，要花费的金币数
    /// </summary>
    void Start()
    {
        PlayerCurrentNickName = PlayerData.Instance.role_mine.nickName;
        // Kept as a string because it is only shown in GoldText and inserted into the prompt text.
        Gold = Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("fix_name_need_gold").ToString();

        // Rich-text color tags style the label and the name differently.
        string CurrentNickNameVlaue = string.Format("<color=#000000C8>{0}</color>", Localization.Get ("IDS_DES_CURRENT_NAME"));
        string PlayerCurrentNickNameValue = string.Format("<color=#50DDDFFF>{0}</color>",PlayerCurrentNickName);
        PlayerName.GetComponent<Text>().text = CurrentNickNameVlaue + "  " + PlayerCurrentNickNameValue ;
        GoldText.text = Gold;
        // Replies for protobuf_ChangeNickName arrive through MessageCenter rather than as a
        // per-request callback, so the handler runs for any such message while this object exists.
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_ChangeNickName, CallBack_Protobuf_ChangePlayerName);
  }

    /// <summary>
    /// 更换玩家名字
    /// </summary>
    /// <param name="NewName">玩家新名字</param>
    public void  SetPlayerName(string NewName)
    {
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        var msg = new C2SChangeNickName();
        msg.nickName = NewName;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_ChangeNickName, msg);
    }
    void Update()
    {
  }
  void OnDestroy()
  {
     // Guarded so the removal is skipped when no MessageCenter instance exists.
     if(Singleton<MessageCenter>.Instance != null)
     {
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_ChangeNickName, CallBack_Protobuf_ChangePlayerName);
     }
    }

   /// <summary>
   /// 收到改名服务器的回调
   /// </summary>
  private void CallBack_Protobuf_ChangePlayerName(byte[] _msgData)
  {
        // The new name is read from the NewPlayerName text, not from the deserialized reply.
        CallBackNewName = NewPlayerName.GetComponent<Text>().text;
        PlayerSettingName.text = CallBackNewName;
        PlayerName.GetComponent<Text>().text = CallBackNewName;
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        S2CChangeNickName s2c = SocketManager.ProtoBuf_Deserialize<S2CChangeNickName>(_msgData);
        Inputfield.GetComponent<InputField>().text = string.Empty;
        Confirmpanel.SetActive(false);
        ChangeBackButton.GetComponent<Button>().interactable = true;
        // PlayerData keeps the name in two places, role_mine.nickName and nickName; both are set
        // so that either read sees the new name.
        PlayerData.Instance.role_mine.nickName = CallBackNewName;
        PlayerCurrentNickName = CallBackNewName;
        PlayerData.Instance.nickName = PlayerData.Instance.role_mine.nickName;
        playerSettingPanel.PlayerName.GetComponent<Text>().text = PlayerData.Instance.nickName;
        Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_DES_NEW_NICK_SUCCEED"), MB_TYPE.MB_SCALE_TEXT, 1.3f);
        // The cost is read again here and cast to int for the analytics event.
        AnalyticsWrapper.Instance.UseItem("changeName", 1, (int)Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("fix_name_need_gold"));
  }

    /// <summary>
    /// 返回按钮
    /// </summary>
  public void  BackButton()
  {
           MainPlane.SetActive (false);
           SettingBackButton.GetComponent<Button>().interactable = true;
  }

    /// <summary>
    /// 点击修改按钮
    /// </summary>
    public void OnClickConfirmButton()
    {
        PlayerNewNickName = NewPlayerName.GetComponent<Text>().text;

        if (Utils.ValidateNewplayerName(PlayerNewNickName))
        {
          Confirmpanel.SetActive(true);

          Confirmpaneltext.text = string.Format(Localization.Get("IDS_DES_CHANGE_NAME"), Gold, PlayerCurrentNickName, PlayerNewNickName);
          // ChangeBackButton stays non-interactable while the prompt is open; OnClickCancelButton
          // and the reply handler re-enable it.
          ChangeBackButton.GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// 提示面板按钮
    /// </summary>
    public void OnClickChangeButton()
    {
        // Sends the current NewPlayerName text, which the reply handler later reads again.
        SetPlayerName(NewPlayerName.GetComponent<Text>().text);
    }

    /// <summary>
    /// 取消按钮
    /// </summary>
    public void OnClickCancelButton()
    {
        Confirmpanel.SetActive(false);
        ChangeBackButton.GetComponent<Button>().interactable = true;
    }
}
