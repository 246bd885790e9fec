/*
 * Runs the role-creation screen: it fills the name field with a generated nickname, sends a
 * create-role request for a valid name, and on the server's reply stores the new role in
 * PlayerData before calling welcome. The reply handler is registered in Start and removed in
 * OnDestroy.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;
using ProtoCode;
using ProtoBuf;
using UnityUitlity;
using System.Collections.Generic;

/// <summary>
/// 玩家命名界面
/// </summary>
public class UISelectRole : MonoBehaviour
{
    public InputField playerName;

    public UIWelcome welcome;

	// Use this for initialization
	void Start ()
    {
        RefreshNameOnClick();
        MessageCenter.Instance.addObsever(ProtocolCommand.protobuf_CreatRole, CreateRoleCallBack);

        AnalyticsWrapper.Instance.LogEventFirst("fInCreateRoleUI", false);
    }



    void OnDestroy()
    {
        MessageCenter.Instance.removeObserver(ProtocolCommand.protobuf_CreatRole, CreateRoleCallBack);
    }

	public void RefreshNameOnClick()
	{
		playerName.text = DataManager.Instance.nickNameDataList.GetNickName ();
	}

    public void PlayOnClick()
    {
        AnalyticsWrapper.Instance.LogEventFirst("fInCreateRole", false);

        string _name = playerName.text;
        // An invalid name sends nothing and leaves the screen unchanged.
        if (Utils.ValidateNewplayerName(_name))
        {
            // This loading message is stopped only when the reply reaches CreateRoleCallBack.
            UIMessageBox.Instance.ShowLoadingMessage();
            C2SCreatRole creatRole = new C2SCreatRole();
            creatRole.accountId = PlayerData.Instance.uid;
            creatRole.nickName = _name;
            creatRole.ip = PlayerData.Instance.ip;
            SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_CreatRole, creatRole); 
        }
    }

    private void CreateRoleCallBack(byte[] msgData)
    {
        UIMessageBox.Instance.StopLoadingMessage();
        S2CCreatRole creatRoleData = SocketManager.ProtoBuf_Deserialize<S2CCreatRole>(msgData);

        PlayerData.Instance.role_mine = creatRoleData.roleInfo;
        // The nickname comes from the input field at reply time, not from the reply.
        PlayerData.Instance.nickName = playerName.text;
        PlayerData.Instance.vitality = PlayerData.Instance.role_mine.vatality;
        // Diamonds are read from props slot 3 and gold from slot 2.
        PlayerData.Instance.diamonds = PlayerData.Instance.role_mine.props[3];
        PlayerData.Instance.gold = PlayerData.Instance.role_mine.props[2];

        AnalyticsWrapper.Instance.LogEventFirst("fCreateRoleSucessful", false);
        Dictionary<string, object> _map = new Dictionary<string, object>();
        _map.Add("GUID", PlayerData.Instance.role_mine.roleID);
        AnalyticsWrapper.Instance.LogEvent("fInCreateRole", _map, false, true);
        welcome.EnterGame();
    }

}
