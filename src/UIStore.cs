/*
 * Runs the hero store screen. On each enable it rebuilds a grid of items from shop data and marks
 * the one matching the player's current model. Using or composing an item records it, shows a
 * loading message and sends a request. The matching server reply updates PlayerData and moves the
 * selection. Both replies read the item stored by the last request, so a reply applies to
 * whichever item was requested most recently.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoCode;
using EldaTec;
using EldaTec.UIFrame;

public class UIStore : MonoBehaviour
{
    public GameObject itemPrefab;
    public GameObject grid;

    //当前使用选择英雄的按钮 下标从0开始   
    int _curChooseItemId = 0;

    //当前使用的英雄 圆球存储列表  方便更改状态
    public List<UIStoreItem> itemList = new List<UIStoreItem>();

    //当前使用的Item  完善UI显示逻辑 界面关闭时状态正常    
    UIStoreItem _curUseStoreItem;

    void Start()
    {
    }

    private void OnEnable()
    {
        // Handlers are registered before InitData and removed in OnDisable, so replies are handled
        // only while the store is enabled.
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UseItem, CallBack_Protobuf_UseItem);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_HeroCompund, CallBack_Protobuf_HeroCompund);

        InitData();
    }

    private void OnDisable()
    {
        // Removal is skipped when the MessageCenter singleton is absent.
        if (Singleton<MessageCenter>.Instance != null)
        {
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UseItem, CallBack_Protobuf_UseItem);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_HeroCompund, CallBack_Protobuf_HeroCompund);
        }
    }

    public void ShowStoreDialog(UIStoreItem item, int id, ShopInfoData shopInfoData)
    {
        // The item is stored so that a later use or compose reply applies to it; the dialog gets
        // this store to call back into.
        _curUseStoreItem = item;
        UIStoreDialog dialog = Singleton<UIManagerN>.Instance.OpenUI("Prefabs/UI/Store/UIStoreDialog") as UIStoreDialog;
        dialog.InitDialogInfo(this, id, shopInfoData);
    }

    //当前使用的英雄更改状态
    public void RefreshChooseItem(int id)
    {
        // Indices are positions in itemList; with current 0 and id 2, SetItemState runs once on
        // item 0 and once on item 2, then 2 becomes current. The same id does nothing.
        if (_curChooseItemId != id)
        {
            //更改旧按钮状态
            itemList[_curChooseItemId].SetItemState();
            //更改新按钮状态
            itemList[id].SetItemState();
            _curChooseItemId = id;
        }
    }

    //更换英雄协议
    void CallBack_Protobuf_UseItem(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();

        //处理上个英雄数据
        if (PlayerData.Instance.itemDict.ContainsKey(PlayerData.Instance.role_mine.modelID))
        {
            // The old model's entry is set to 0 before the new one is set to 1, so if both ids are
            // equal the entry ends as 1.
            PlayerData.Instance.itemDict[PlayerData.Instance.role_mine.modelID].itemType = 0;
        }

        //处理当前英雄数据
        PlayerData.Instance.role_mine.modelID = _curUseStoreItem.shopInfoData.itemID;
        if (PlayerData.Instance.itemDict.ContainsKey(_curUseStoreItem.shopInfoData.itemID))
        {
            PlayerData.Instance.itemDict[_curUseStoreItem.shopInfoData.itemID].itemType = 1;
        }
        //更新UI界面效果
        RefreshChooseItem(_curUseStoreItem.id);
    }

    //英雄合成
    void CallBack_Protobuf_HeroCompund(byte[] _msgData)
    {
        // Compose replies also add a new inventory entry with itemType 1 when the composed hero
        // was not owned yet.
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();

        //处理上个英雄数据
        if (PlayerData.Instance.itemDict.ContainsKey(PlayerData.Instance.role_mine.modelID))
        {
            PlayerData.Instance.itemDict[PlayerData.Instance.role_mine.modelID].itemType = 0;
        }

        //处理新合成的英雄数据
        if (PlayerData.Instance.itemDict.ContainsKey(_curUseStoreItem.shopInfoData.itemID))
        {
            PlayerData.Instance.itemDict[_curUseStoreItem.shopInfoData.itemID].itemType = 1;
        }
        else
        {
            ProtoCode.ItemInfo itemInfo = new ProtoCode.ItemInfo();
            itemInfo.itemID = _curUseStoreItem.shopInfoData.itemID;
            itemInfo.itemType = 1;
            PlayerData.Instance.itemDict.Add(itemInfo.itemID, itemInfo);
        }

        //处理当前玩家数据
        PlayerData.Instance.role_mine.modelID = _curUseStoreItem.shopInfoData.itemID;
        //更新UI界面显示
        RefreshChooseItem(_curUseStoreItem.id);

        //调起购买成功的提示告诉玩家 购买成功
        Singleton<UIMessageBox>.Instance.ShowMessageContent( EldaTec.Localization.Get("IDS_DES_BUY_SUCCESSFUL"), MB_TYPE.MB_POSITION_TEXT,1.3f);
    }


    public void CloseOnClick()
    {
        Singleton<UIManagerN>.Instance.CloseUI();
    }

    //右侧英雄列表控制逻辑
    #region
    //清空子节点
    void ClearAllGridElements()
    {
        // Unity delays Destroy until the end of the frame, so childCount does not shrink during
        // the loop and each child is visited.
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            Destroy(grid.transform.GetChild(i).gameObject);
        }
    }


    //初始化UIData数据
    public void InitData()
    {
        //先请空
        ClearAllGridElements();
        //itemList储存右侧的 UIStoreItem  方便快速刷新UI显示
        itemList.Clear();
        // i gives each item its position in itemList, which RefreshChooseItem relies on; if no
        // entry matches the current model, the previous selection index is kept.
        int i = 0;
        foreach (var itemData in Singleton<DataManager>.Instance.shopInfoDataList.dataList)
        {
            UIStoreItem storeItem = UITools.AddChild(grid.gameObject, itemPrefab).GetComponent<UIStoreItem>();
            //显示按钮
            storeItem.gameObject.SetActive(true);
            // storeItem 显示对应的图片
            storeItem.InitItem(this, i, itemData);
            itemList.Add(storeItem);
            //获取当前选中的
            if (PlayerData.Instance.role_mine.modelID == itemData.itemID)
            {
                _curChooseItemId = i;
            }

            i++;
        }
        //策划需求  最后一个按钮不做具体逻辑处理 只是显示问号图案
        UIStoreItem item = UITools.AddChild(grid.gameObject, itemPrefab).GetComponent<UIStoreItem>();
        //显示按钮
        item.gameObject.SetActive(true);
        // The extra placeholder gets id -1 and no shop data, so three shop entries give a list of
        // four with the placeholder at index 3.
        item.InitItem(this, -1, null);
        itemList.Add(item);
    }

    //道具使用
    public void UseItem(UIStoreItem item)
    {
        // The reply is handled by CallBack_Protobuf_UseItem, which stops the loading message.
        _curUseStoreItem = item;
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        C2SUseItem sendMsg = new C2SUseItem();
        sendMsg.itemID = _curUseStoreItem.shopInfoData.itemID;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UseItem, sendMsg);
    }

    //合成
    public void ComposeItem(UIStoreItem item)
    {
        // The reply is handled by CallBack_Protobuf_HeroCompund; the item is sent as the message's
        // id field.
        _curUseStoreItem = item;
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        ProtoCode.C2SHeroCompund sendMsg = new C2SHeroCompund();
        sendMsg.id = _curUseStoreItem.shopInfoData.itemID;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_HeroCompund, sendMsg);
    }
    #endregion
}
