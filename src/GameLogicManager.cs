/*
 * Keeps the client's player state in step with server messages and with a one-second tick. Start
 * subscribes seven protocol handlers and the second tick, and OnDestroy removes the same set. Each
 * handler deserializes its message into a ProtoCode type and writes the result into PlayerData;
 * several then call Broadcast, which fires PlayerData's property-refresh callback. Reconnection
 * runs as a chain: Update sees the socket's success flag and, on the game screen, requests roles;
 * the roles reply sends EnterGame, and its reply rebuilds the item dictionary before offline data
 * is sent. Between server queries, the tick regenerates vitality locally.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using UnityEngine;
using EldaTec;

public class GameLogicManager : Singleton<GameLogicManager>
{
    /// <summary>
    /// Receives true when at least one rank red dot is set in dic and false when none is;
    /// RefreshRedData invokes it.
    /// </summary>
    public CommonDelegate.DelegateVoid_Bool OnRefreshRedCallback;


    private float heartTime = 0f;
    public bool isRestGame = false;
    /// <summary>
    /// When false, UpdateInfo and UpProps replies store their changes without calling Broadcast;
    /// this class never sets it, so code that clears it must set it back.
    /// </summary>
    public bool isAutoRefreshProp = true;

    /// <summary>
    /// One-shot switch behind IsShowAwardUI: false hides the award popup for the next UpdateInfo
    /// reply only, because that handler sets it back to true afterwards.
    /// </summary>
    private bool _isShowAwardUI = true;

    public string netState = string.Empty;

    //button红点
    public Dictionary<int, int> dic = new Dictionary<int, int>();

    public bool IsShowAwardUI
    {
        get
        {
            return _isShowAwardUI;
        }
        set
        {
            _isShowAwardUI = value;
        }
    }

    #region UnityMehod

    // Use this for initialization
    void Start()
    {
        // Each subscription here has a matching removal in OnDestroy; adding a handler in one
        // place and not the other leaves a callback on a destroyed object.
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_RedDot, CallBack_Protobuf_RedDot);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_ErrorCode, CallBack_Protobuf_ErrorCode);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UpProps, CallBack_Protobuf_UpProps);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_GetRoles, CallBack_Protobuf_GetRoles);
        // Every EnterGame reply goes to the reconnection handler, so any entry into the game
        // clears and rebuilds the item dictionary.
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_EnterGame, CallBack_Protobuf_ReconnectionGame);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UpdateInfo, CallBack_Protobuf_UpdateInfo);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_QueryVitality, CallBack_Protobuf_QueryVitality);
        // The reconnect retry and vitality regeneration both run from this one-second tick.
        Singleton<TimerManager>.Instance.OnTimerBySecond += OnTimerBySecond;
    }


    void OnDestroy()
    {
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_RedDot, CallBack_Protobuf_RedDot);
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_ErrorCode, CallBack_Protobuf_ErrorCode);
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UpProps, CallBack_Protobuf_UpProps);
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_GetRoles, CallBack_Protobuf_GetRoles);
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_EnterGame, CallBack_Protobuf_ReconnectionGame);
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UpdateInfo, CallBack_Protobuf_UpdateInfo);
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_QueryVitality, CallBack_Protobuf_QueryVitality);
        Singleton<TimerManager>.Instance.OnTimerBySecond -= OnTimerBySecond;
    }

    void OnTimerBySecond()
    {
        // A dropped lobby link is connected again on the next tick (the match stops the ticks until
        // its result shows); a failed attempt raises the flag again for the one after.
        if (SocketManager.Instance._isNetError)
        {
            SocketManager.Instance._isNetError = false;
            SocketManager.Instance.ReConnect();
        }
        // Below the cap, an expired countdown grants one step and restarts from vitRecoveryTime.
        // For example, with cap 100, step 5 and vitality 98, the tick gives 103, which is clamped
        // to 100. At or above the cap, the countdown is left as it is.
        if (PlayerData.Instance.vitality < PlayerData.Instance.vitMaxValue)
        {
            if (PlayerData.Instance.vitRemainTime <= 0)
            {
                PlayerData.Instance.vitality += PlayerData.Instance.vitRecoveryPoint;
                if (PlayerData.Instance.vitality > PlayerData.Instance.vitMaxValue)
                {
                    PlayerData.Instance.vitality = PlayerData.Instance.vitMaxValue;
                }
                Broadcast();
                PlayerData.Instance.vitRemainTime = PlayerData.Instance.vitRecoveryTime;
            }
            else
            {
                // One decrement per tick event; TimerManager raises a single tick even when one
                // frame spans several seconds, so a long frame lengthens the countdown in real
                // time.
                PlayerData.Instance.vitRemainTime--;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Consumes the reconnect flag once. On the game screen, the role fetch starts the GetRoles
        // then EnterGame chain, which ends by sending offline data; on any other screen, offline
        // data is sent at once.
        if (SocketManager.Instance.isReConnectSucessful)
        {
            SocketManager.Instance.isReConnectSucessful = false;
            if (SocketManager.Instance.uiState == SocketManager.UIState.Game)
            {
                GetRoleInfo();
            }
            else
            {
                SocketManager.Instance.SendOffLineData();//断回重连
            }
        }
    }

    //重新请求角色信息
    private void GetRoleInfo()
    {
        // This loading message is stopped by the GetRoles reply when no role comes back, otherwise
        // by the EnterGame reply, or by any error code.
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        ProtoCode.C2SGetRoles getRoles = new ProtoCode.C2SGetRoles();
        getRoles.accountId = PlayerData.Instance.uid;
        getRoles.ip = PlayerData.Instance.ip;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetRoles, getRoles);
    }

    //重新告诉服务器准备进入游戏
    public void EnterGame()
    {
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        ProtoCode.C2SEnterGame enterGame = new ProtoCode.C2SEnterGame();
        // Needs role_mine already set, as CallBack_Protobuf_GetRoles does just before calling
        // this.
        enterGame.roleId = PlayerData.Instance.role_mine.roleID;
        enterGame.serverID = 0;
        enterGame.version = ServerManager.s_build_tag;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_EnterGame, enterGame);
    }

    private void CallBack_Protobuf_GetRoles(byte[] _msgData)
    {
        // This handler ignores replies that arrive outside the game screen, so here only the
        // reconnect path acts on them.
        if (SocketManager.Instance.uiState != SocketManager.UIState.Game)
        {
            return;
        }
        ProtoCode.S2CGetRoles getRoles = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CGetRoles>(_msgData);
        // With no role returned, vitality is filled to the cap and EnterGame is not sent: the
        // loading ends and offline data is sent here.
        if(getRoles.roleInfo.Count == 0)
        {
            PlayerData.Instance.vitality = PlayerData.Instance.vitMaxValue;
            Singleton<UIMessageBox>.Instance.StopLoadingMessage();
            SocketManager.Instance.SendOffLineData();
        }
        else
        {
            // Only the first role is used; its vatality and nickName overwrite the local copies
            // before the game is entered.
            PlayerData.Instance.role_mine = getRoles.roleInfo[0];
            PlayerData.Instance.vitality = PlayerData.Instance.role_mine.vatality;
            PlayerData.Instance.nickName = PlayerData.Instance.role_mine.nickName;
            EnterGame();
        }
    }

    private void CallBack_Protobuf_ReconnectionGame(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        // Clearing first makes the reply the whole inventory; when an itemID repeats in the reply,
        // only its first entry is kept.
        PlayerData.Instance.itemDict.Clear();
        ProtoCode.S2CEnterGame enterGame = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CEnterGame>(_msgData);
        foreach (ProtoCode.ItemInfo item in enterGame.item)
        {
            if (!PlayerData.Instance.itemDict.ContainsKey(item.itemID))
            {
                PlayerData.Instance.itemDict.Add(item.itemID, item);
            }
        }
        // Offline data goes out only after the inventory is rebuilt, which ends the reconnect
        // chain.
        SocketManager.Instance.SendOffLineData();
    }


    #region 自动提示获得道具

    private void CallBack_Protobuf_UpdateInfo(byte[] _msgData)
    {
        // Collects gains for the award popup: awardItemDataList holds item gains and propDataList
        // holds positive property deltas.
        List<AwardItemData> awardItemDataList = new List<AwardItemData>();
        List<PropData> propDataList = new List<PropData>();
        ProtoCode.S2CUpdateInfo updateInfo = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CUpdateInfo>(_msgData);
        for (int i = 0; i < updateInfo.list.Count; i++)
        {
            // The entry's type picks which var field carries its data; types not listed in the
            // switch are skipped.
            Updatekey key = (Updatekey)updateInfo.list[i].type;
            switch (key)
            {
                case Updatekey.PlayerProp://属性改变
                    ProtoCode.UpdateVar1 updateVar1 = updateInfo.list[i].var.var1;
                    for (int j = 0; j < updateVar1.prop.Count; j++)
                    {
                        // The index is used directly on the props array, so it must lie within the
                        // role's array or the lookup throws.
                        int index = updateVar1.prop[j].index;
                        int oldValue = PlayerData.Instance.role_mine.props[index];
                        int newValue = updateVar1.prop[j].value;
                        // Only increases are recorded: old 50 and new 80 gives a delta of 30,
                        // while a drop is applied with no record.
                        if (newValue > oldValue)
                        {
                            PropData propData = new PropData();
                            propData.index = index;
                            propData.value = newValue - oldValue;
                            propDataList.Add(propData);
                        }

                        // The new value is stored whether it rose, fell or stayed the same.
                        PlayerData.Instance.role_mine.props[index] = newValue;

                        //分析
                        if (index == (int)EnumPlayerPropKey.Level)
                        {
                            AnalyticsWrapper.Instance.SetPlayerLevel(newValue);
                        }
                    }
                    break;
                case Updatekey.ItemChange://物品改变
                    ProtoCode.UpdateVar3 updateVar3 = updateInfo.list[i].var.var3;
                    // A change for an item not in the dictionary is dropped. A resulting count of
                    // zero or less removes the entry after any gain has been recorded.
                    if (PlayerData.Instance.itemDict.ContainsKey(updateVar3.itemID))
                    {
                        int oldValue = PlayerData.Instance.itemDict[updateVar3.itemID].itemCount;
                        Debug.Log("oldCount:" + oldValue + "itemCount:" + updateVar3.itemCount);
                        PlayerData.Instance.itemDict[updateVar3.itemID].itemCount = updateVar3.itemCount;
                        {
                            if (updateVar3.itemCount > oldValue)
                            {
                                AwardItemData awardItemData = new AwardItemData();
                                awardItemData.itemID = updateInfo.list[i].var.var3.itemID;
                                awardItemData.num = updateVar3.itemCount - oldValue;
                                awardItemDataList.Add(awardItemData);
                            }
                        }
                        if (PlayerData.Instance.itemDict[updateVar3.itemID].itemCount <= 0)
                            PlayerData.Instance.itemDict.Remove(updateVar3.itemID);
                    }
                    break;
                case Updatekey.ItemNew:
                    ProtoCode.UpdateVar4 updateVar4 = updateInfo.list[i].var.var4;
                    // A new item already present is logged as repeated and is neither stored again
                    // nor counted as an award.
                    if (!PlayerData.Instance.itemDict.ContainsKey(updateVar4.item.itemID))
                    {
                        PlayerData.Instance.itemDict.Add(updateVar4.item.itemID, updateVar4.item);
                        AwardItemData awardItemData = new AwardItemData();
                        awardItemData.itemID = updateVar4.item.itemID;
                        awardItemData.num = updateVar4.item.itemCount;
                        awardItemDataList.Add(awardItemData);
                    }
                    else
                    {
                        Debug.LogError("[CallBack_Protobuf_UpdateInfo] 新增物品：" + updateVar4.item.itemID + "重复");
                    }
                    break;
            }
        }
        // When the only change is a single gain in Gold or Hc, the gold callback gets it instead
        // of the popup. Any other mix turns those gains into "money" and "diamond" popup entries.
        if (propDataList.Count == 1 && awardItemDataList.Count == 0)
        {
            int index = propDataList[0].index;
            int value = propDataList[0].value;
            // A single gain in any other property shows no popup and fires no callback.
            if (index == (int)EnumPlayerPropKey.Hc || index == (int)EnumPlayerPropKey.Gold)
            {
                if (PlayerData.Instance.OnRefreshPlayerGoldCallback != null)
                {
                    PlayerData.Instance.OnRefreshPlayerGoldCallback(index,value);
                }
            }
        }
        else
        {
            // For example, Gold +200 together with one new item gives two popup entries: the item
            // and "money" 200. Gains in other properties are left out of the popup.
            for (int i = 0;i<propDataList.Count;i++)
            {
                int index = propDataList[i].index;
                int value = propDataList[i].value;
                if(index == (int)EnumPlayerPropKey.Hc || index == (int)EnumPlayerPropKey.Gold)
                {
                    AwardItemData awardItemData = new AwardItemData();
                    awardItemData.num = value;

                    switch (index)
                    {
                        case (int)EnumPlayerPropKey.Hc:
                            awardItemData.itemID = "diamond";
                            break;
                        case (int)EnumPlayerPropKey.Gold:
                            awardItemData.itemID = "money";
                            break;
                        default:
                            break;
                    }
                    awardItemDataList.Add(awardItemData);
                }
            }
        }


        Debug.Log("IsShowAwardUI:" + IsShowAwardUI + ",awardItemDataList.Count:" + awardItemDataList.Count);

        // The popup needs both the flag and at least one entry. The flag is then reset whatever
        // happened, so a suppression lasts one reply.
        if(IsShowAwardUI)
        {
            if(awardItemDataList.Count>0)
            {
                Singleton<UIMessageBox>.Instance.ShowAwardItemUI(awardItemDataList);
            }
        }
        IsShowAwardUI = true;


        //通知刷新玩家属性
        Debug.Log("isAutoRefreshProp:" + isAutoRefreshProp);
        // With auto refresh off, the stored values change but listeners are not told until a later
        // Broadcast.
        if (isAutoRefreshProp)
        {

            Debug.Log("Broadcast");

            Broadcast();
        }
    }

    #endregion

    private void CallBack_Protobuf_ErrorCode(byte[] _msgData)
    {
        // The loading message is stopped for every error code before the code is examined.
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        ProtoCode.S2CErrorCode errorCode = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CErrorCode>(_msgData);
        Debug.LogError("CallBack_Protobuf_ErrorCode:" + errorCode.errorCode);
        //role
        if (errorCode.errorCode == 1004)//名字重复
        {
            Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_DES_NAME_REPETITION"), MB_TYPE.MB_SCALE_TEXT, 1.3f);
        }
        else if (errorCode.errorCode == 1011)//金币药量检测不足
        {
            Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_DES_NO_MONEY"), MB_TYPE.MB_SCALE_TEXT, 1.3f);
        }else if (errorCode.errorCode == 1005)//没找到角色
        {
            // A missing role starts the role fetch again, which shows the loading message once
            // more.
            GetRoleInfo();
        }
        else
        {
            // Any other code is mapped by Utils.GetErrorIDS to a localization key and shown as a
            // message.
            string des = Utils.GetErrorIDS(errorCode.errorCode);
            Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get(des), MB_TYPE.MB_SCALE_TEXT, 1.3f);
        }
    }

    // The vitality rules and state that the panel, the refill and a match's cost read.
    private void CallBack_Protobuf_QueryVitality(byte[] _msgData)
    {
        ProtoCode.S2CQueryVitality sc = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CQueryVitality>(_msgData);
        PlayerData.Instance.maxCanBuyCount = sc.maxCanBuyCount;
        PlayerData.Instance.hasBuyCount = sc.hasBuyCount;
        PlayerData.Instance.nextCostSc = sc.nextCostSc;
        PlayerData.Instance.nextGotVit = sc.nextGotVit;
        PlayerData.Instance.vitRecoveryTime = sc.vitRecoveryTime;
        PlayerData.Instance.vitRecoveryPoint = sc.vitRecoveryPoint;
        PlayerData.Instance.vitMaxValue = sc.vitMaxValue;
        PlayerData.Instance.gameConsumeVit = sc.gameConsumeVit;
        PlayerData.Instance.canSeeAdCount = sc.adSeeCount;
        // remVitRocTime restarts the local countdown that OnTimerBySecond decrements, so local
        // regeneration resumes from the server's timing.
        PlayerData.Instance.vitRemainTime = sc.remVitRocTime;
        PlayerData.Instance.vitality = sc.vitality;
        // Listeners are told after every field has been written, so they never see a half-updated
        // set.
        Broadcast();
    }

    private void CallBack_Protobuf_UpProps(byte[] _msgData)
    {
        ProtoCode.S2CUpProps upProps = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CUpProps>(_msgData);
        UpdatePropData(upProps.prop, true);
        if (isAutoRefreshProp)
        {
            Broadcast();
        }
    }

    //更新角色属性数组
    private void UpdatePropData(List<ProtoCode.Prop> list, bool isShowPlayGold = false)
    {
      
    }

    #endregion

    #region Protobuf

    private void CallBack_Protobuf_RedDot(byte[] msgData)
    {
        // dic is rebuilt from scratch on each reply, so a dot the server has cleared disappears
        // here.
        dic.Clear();
        ProtoCode.S2CGetRankRedPoint redDot = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CGetRankRedPoint>(msgData);
        // 1今日吃掉，2今日击杀，3本周吃掉，4本周击杀
        if (redDot.todayEat == 1)
        {
            AddDic(1);
        }
        if (redDot.todaykill == 1)
        {
            AddDic(2);
        }
        if (redDot.weekEat == 1)
        {
            AddDic(3);
        }
        if (redDot.weekKill == 1)
        {
            AddDic(4);
        }
        //红点
        if (RankListController.instance != null)
        {
            // The rank list is updated only while its instance exists; RefreshRedData below runs
            // either way.
            RankListController.instance.IsShowRedDot(dic);
            RankListController.instance.rankAwardButton.GetComponent<RankAwardButton>().IsShowRedButton();
        }

        RefreshRedData();
    }

    public void RefreshRedData()
    {
        if(OnRefreshRedCallback != null)
        {
            // True when any of the four keys was added by this reply.
            OnRefreshRedCallback(!(dic.Count == 0));
        }
    }

    void AddDic(int key)
    {
        // The guard keeps Add from throwing on a repeated key; each key present maps to 1.
        if (dic.ContainsKey(key) == false)
        {
            dic.Add(key, 1);
        }
    }
    #endregion

    public void Broadcast()
    {
        // Called from the vitality tick, UpdateInfo, QueryVitality and UpProps; with no listener
        // attached, it does nothing.
        if (PlayerData.Instance.OnRefreshPlayerPropCallback != null)
        {
            Debug.Log("[GameLogicManager] Broadcast()");
            PlayerData.Instance.OnRefreshPlayerPropCallback();
        }
    }
}
