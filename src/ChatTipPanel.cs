/*
 * Pop-up for another player's chat entry that offers an add-friend request. InitData stores the
 * target id and hides the add button when that id is already a friend. AddFriendBtnOnClick shows a
 * loading box and sends the request; the add-friend reply closes the loading box and shows a
 * success message. While enabled, Update raycasts the first touch against the UI and hides the
 * panel when the top hit is not one of the objects in touchArr.
 */
using UnityEngine;
using UnityEngine.UI;
using EldaTec;
using ProtoCode;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class ChatTipPanel : MonoBehaviour
{
    public Button addFriendBtn;
    private int _currId;

    public GameObject[] touchArr;
    Dictionary<int, GameObject> touchDic = new Dictionary<int, GameObject>();
    private void OnEnable()
    {
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_AddFriend, CallBack_protobuf_AddFriend);
        // The lookup is rebuilt on every enable and keyed by instance id; a duplicate entry in
        // touchArr would make Add throw.
        touchDic.Clear();
        for (int i = 0; i < touchArr.Length; i++)
        {
            touchDic.Add(touchArr[i].GetInstanceID(), touchArr[i]);
        }
    }

    private void OnDisable()
    {
        // Skips unsubscribing when the MessageCenter instance is null.
        if (Singleton<MessageCenter>.Instance != null)
        {
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_AddFriend, CallBack_protobuf_AddFriend);
        }
    }

    private void CallBack_protobuf_AddFriend(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
		S2CQueryFriendLists data = SocketManager.ProtoBuf_Deserialize<S2CQueryFriendLists>(_msgData);
        //好友申请已经发送
        Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_DES_CHAT_SUCCEED"), MB_TYPE.MB_SCALE_TEXT, 1.3f);
    }


    public void InitData(int itemId)
    {
        _currId = itemId;
        addFriendBtn.gameObject.SetActive(!PlayerData.Instance.FriendDataDic.ContainsKey(_currId));
    }

    public void AddFriendBtnOnClick()
    {
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
		C2SAddFriend data = new C2SAddFriend();
		data.id = _currId;
        //加个您为好友。
        // The request carries a localised greeting text.
        data.str = Localization.Get("IDS_DES_FRIEND_ADD_1");
		SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_AddFriend, data);
    }

    public void CloseBtnClick()
    {
        gameObject.SetActive(false);
    }

    GameObject GetCurrentUI()
    {
        PointerEventData mEventData = new PointerEventData(EventSystem.current);
        mEventData.position = new Vector2(Input.touchCount > 0 ? Input.GetTouch(0).position.x : 0, Input.touchCount > 0 ? Input.GetTouch(0).position.y : 0);
        results.Clear();
        EventSystem.current.RaycastAll(mEventData, results);
        // Only the first entry of RaycastAll's sorted list is used, which is the topmost hit.
        if (results.Count > 0)
        {
            return results[0].gameObject;
        }
        else
        {
            return null;
        }
    }

    List<RaycastResult> results = new List<RaycastResult>();
    void Update()
    {
        if (Input.touchCount <= 0)
        {
            return;
        }
        GameObject curObject = GetCurrentUI();
        // A touch that hits no UI leaves the panel open.
        if (curObject == null)
        {
            return;
        }
        if (!touchDic.ContainsKey(curObject.GetInstanceID()))
        {
            gameObject.SetActive(false);
        }
    }
}
