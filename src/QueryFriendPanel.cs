/*
 * Keeps the friend tab's rows in step with the server. While the panel is enabled it listens for
 * friend-list and delete replies, draws the cached list at once, then asks the server for a fresh
 * list; each list reply is stored through PlayerData and redrawn.
 */
using UnityEngine;
using EldaTec;
using ProtoCode;

/// <summary>
/// Friend tab of the chat panel: one GameFriendsItem row per friend in PlayerData. Each time the tab
/// is shown, and after a friend is deleted, it asks the server for the friends and rebuilds the rows.
/// </summary>
public class QueryFriendPanel : MonoBehaviour
{
    public GameFriendsItem itemPrefab;
    public GameObject content;

    void OnEnable()
    {
        // Handlers are added before the request is sent, and OnDisable removes the same pair, so
        // toggling the tab does not stack callbacks.
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_QueryFriendLists, CallBack_protobuf_QueryFriendLists);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_DeleteFriend, CallBack_protobuf_DeleteFriend);
        // The cached rows show straight away, and the reply redraws them.
        ShowFriends();
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_QueryFriendLists, new C2SQueryFriendLists());
    }

    void OnDisable()
    {
        if (Singleton<MessageCenter>.Instance != null)
        {
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_QueryFriendLists, CallBack_protobuf_QueryFriendLists);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_DeleteFriend, CallBack_protobuf_DeleteFriend);
        }
    }

    void CallBack_protobuf_QueryFriendLists(byte[] _data)
    {
        S2CQueryFriendLists data = SocketManager.ProtoBuf_Deserialize<S2CQueryFriendLists>(_data);
        PlayerData.Instance.SetMailList(data.data);
        ShowFriends();
    }

    /// <summary>
    /// The reply's bytes are not read: any delete answer just asks for the list again, and that
    /// reply rebuilds the rows.
    /// </summary>
    void CallBack_protobuf_DeleteFriend(byte[] _data)
    {
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_QueryFriendLists, new C2SQueryFriendLists());
    }

    void ShowFriends()
    {
        for (int i = 0; i < content.transform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed while this
            // loop indexes the children.
            Destroy(content.transform.GetChild(i).gameObject);
        }
        foreach (FriendData data in PlayerData.Instance.FriendDataDic.Values)
        {
            GameFriendsItem item = UITools.AddChild(content, itemPrefab.gameObject).GetComponent<GameFriendsItem>();
            item.gameObject.SetActive(true);
            item.SetFriendData(data);
        }
    }
}
