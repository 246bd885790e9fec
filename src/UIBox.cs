using System.Collections.Generic;
using EldaTec;
using ProtoCode;
using UnityEngine;

/// <summary>
/// 百宝箱: the box page of the market. On enable it asks the server for the player's boxes
/// (C2SPieceBoxQuery) and lists one UIBoxItem per box; each row calls OpenBox with its box id.
/// What a box gives comes as an S2CUpdateInfo, which shows the award panel.
/// </summary>
public class UIBox : MonoBehaviour
{
    public GameObject itemPrefab;
    public GameObject MiddlePanelBox;

    public List<UIBoxItem> itemList = new List<UIBoxItem>();
    private Dictionary<int, UIBoxItem> _itemDict = new Dictionary<int, UIBoxItem>();

    void OnEnable()
    {
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_PieceBoxQuery, CallBack_Protobuf_PieceBoxQuery);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_OpenPieceBox, CallBack_Protobuf_OpenPieceBox);
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_PieceBoxQuery, new C2SPieceBoxQuery());
    }

    void OnDisable()
    {
        if (null != Singleton<MessageCenter>.Instance)
        {
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_PieceBoxQuery, CallBack_Protobuf_PieceBoxQuery);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_OpenPieceBox, CallBack_Protobuf_OpenPieceBox);
        }
    }

    public void OpenBox(int boxID)
    {
        C2SOpenPieceBox msg = new C2SOpenPieceBox();
        msg.boxID = boxID;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_OpenPieceBox, msg);
    }

    private void CallBack_Protobuf_PieceBoxQuery(byte[] _msgData)
    {
        S2CPieceBoxQuery sc = SocketManager.ProtoBuf_Deserialize<S2CPieceBoxQuery>(_msgData);
        // Destroy is deferred to the end of the frame, so the old rows still count here.
        for (int i = 0; i < MiddlePanelBox.transform.childCount; i++)
        {
            Destroy(MiddlePanelBox.transform.GetChild(i).gameObject);
        }
        itemList.Clear();
        _itemDict.Clear();
        foreach (ProtoCode.BoxData data in sc.boxData)
        {
            UIBoxItem item = UITools.AddChild(MiddlePanelBox, itemPrefab).GetComponent<UIBoxItem>();
            item.gameObject.SetActive(true);
            item.InitItemData(this, data);
            itemList.Add(item);
            _itemDict[data.boxID] = item;
        }
    }

    // The opened box's new state (a free box starts its countdown again).
    private void CallBack_Protobuf_OpenPieceBox(byte[] _msgData)
    {
        S2COpenPieceBox sc = SocketManager.ProtoBuf_Deserialize<S2COpenPieceBox>(_msgData);
        UIBoxItem item;
        if (_itemDict.TryGetValue(sc.boxData.boxID, out item))
        {
            item.InitItemData(this, sc.boxData);
        }
    }
}
