using UnityEngine;
using UnityEngine.UI;
using EldaTec.UIFrame;

/// <summary>
/// Asks to confirm deleting a friend, shown with the friend's name. Confirm tells the server and takes
/// the friend off the local friend list; either button closes the panel.
/// </summary>
public class TipPanel : UIBase
{
    public Text contentText;

    private string _name;

    public void InitData(string name)
    {
        _name = name;
        contentText.text = name;
    }

    /// <summary>
    /// The friend is found by name, since that is all the row passes.
    /// </summary>
    public void OnClickConfirm()
    {
        foreach (FriendData data in PlayerData.Instance.FriendDataDic.Values)
        {
            if (data.name == _name)
            {
                SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_DeleteFriend, new ProtoCode.C2SDeleteFriend { id = data.roleID });
                PlayerData.Instance.FriendDataDic.Remove(data.roleID);
                break;
            }
        }
        Singleton<UIManagerN>.Instance.CloseUI(true);
    }

    public void OnClickCancel()
    {
        Singleton<UIManagerN>.Instance.CloseUI(true);
    }
}
