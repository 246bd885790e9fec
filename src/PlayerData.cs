/*
 * Process-wide store for the local player's session, room, social and economy state, reached
 * through the lazily created Instance. Gold, level, exp and diamonds are not stored here; they are
 * read and written through role_mine.props by key, so role_mine must be set before any of them is
 * touched. The friend and chat setters rebuild or append to the collections that the read-only
 * properties expose. SetPropData copies server props into role_mine in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using InJoy.RuntimeDataProtection;
using ProtoCode;
using UnityEngine;

public class PlayerData
{
    public CommonDelegate.DelegateVoid_Int_Int OnRefreshPlayerInfoCallback;

    public CommonDelegate.DelegateVoid_Void OnRefreshPlayerPropCallback;

    public CommonDelegate.DelegateVoid_Int_Int OnRefreshPlayerGoldCallback;

    public CommonDelegate.DelegateVoid_Void OnRefreshPlayerRewardCallback;

    /// <summary>
    /// Backing field for Instance. It is created on first access and never replaced.
    /// </summary>
    private static PlayerData _instance;
    public int uid;
    public string ip = string.Empty;
    public int session;
    public string nickName;
    public int curAdGameNum = 1;
    public string roomName;
    public int roomPlayerCount;
    public int roomPos;
    public int grenadeKillNum;
    public int potionUseNum;
    public string userAccount = string.Empty;
    private EncryptInt _gold = 0;
    public int maxCanBuyCount;
    public int hasBuyCount;
    public int nextCostSc;
    public int nextGotVit;
    public int vitRemainTime;
    //Recovery of the physical fitness of time
    public int vitRecoveryTime;
    //recovery of the physical fitness point
    public int vitRecoveryPoint;
    //Maximum physical strength
    public int vitMaxValue;
    //consume the physical fitness of the number
    public int gameConsumeVit;
    //Current physical strength
    public int vitality;
    public int randomSpeed = 10000;
    public int canSeeAdCount;
    public int currGetDiamond;

    //Online number of friends
    public int currFriendOnLineNum;
    //Friend ID
    public int currFriendId;

    // Login time - the first box opens time
    public string startGameTime = string.Empty;
    // After login, the player enters the door time - the first box time
    public string enterGameTime = string.Empty;
    // Game end time
    public string gameOverTime = string.Empty;
    public string cdKey = string.Empty;

    //AI Waiting time，AI release the buff
    public int aiWaitTime;
    //Waitting times，will Kick out the room if without operation
    public int playerWaitTime;

    public ProtoCode.RoleInfo role_mine;

    //This battle both sides will be sure players，which is not less than four people
    public int roomSumNum;
    //robot number
    public int robotNum;

    public List<string> aiNameList = new List<string>();

    public List<ProtoCode.PlayerData> PlayerInfoList = new List<ProtoCode.PlayerData>();
    public Dictionary<int, PlayerInfo> PlayerDic = new Dictionary<int, PlayerInfo>();

    public List<MapItemInfo> mapItemInfo = new List<MapItemInfo>();

    public int showAdTimeStamp;
    public bool isGuiding;
    public int roomID;
    public int winNum;
    public int gameSumNum;
    public int nKillNum;
    public int nDeadNum;
    public Hashtable htLogin;
    /// <summary>
    /// Holds price text per store googleId, read by the diamond store rows. While it is empty,
    /// those rows show a dash instead of a price.
    /// </summary>
    public Dictionary<string, string> BuyDiamondDic = new Dictionary<string, string>();

    public int CreateTime;
    public string guildName;
    public bool isViewSpot;
    public bool isViewSkillSpot;
    public bool isAttkerCheckLogic;
    public bool isShadow;
    public bool isAIModel;

    /// <summary>
    /// Creates the object on the first read and returns that same object on every later read.
    /// </summary>
    public static PlayerData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayerData();
            }
            return _instance;
        }
    }

    public int gold
    {
        get
        {
            // The enum value is used as the array index, so props must be long enough to hold
            // every key these properties use.
            return role_mine.props[(int)EnumPlayerPropKey.Gold];
        }

        set
        {
            role_mine.props[(int)EnumPlayerPropKey.Gold] = value;
        }
    }

    public int Level
    {
        get
        {
            return role_mine.props[(int)EnumPlayerPropKey.Level];
        }
    }

    public int Exp
    {
        get
        {
            return role_mine.props[(int)EnumPlayerPropKey.Exp];
        }
    }

    /// <summary>
    /// Diamonds are stored under the Hc key of the props array.
    /// </summary>
    public int diamonds
    {
        get
        {
            return role_mine.props[(int)EnumPlayerPropKey.Hc];
        }

        set
        {
            role_mine.props[(int)EnumPlayerPropKey.Hc] = value;
        }
    }

    Dictionary<int, FriendData> _friendDataDic = new Dictionary<int, FriendData>();
    public Dictionary<int, FriendData> FriendDataDic
    {
        get { return _friendDataDic; }
    }

    /// <summary>
    /// Replaces the friend map with one FriendData per list entry. When a roleID repeats, the first
    /// entry is kept and an error is logged for each later one.
    /// </summary>
    public void SetMailList(List<ProtoCode.PlayerData> friendlList)
    {
        if (_friendDataDic != null && _friendDataDic.Count > 0)
        {
            _friendDataDic.Clear();
        }
        foreach (var item in friendlList)
        {
            FriendData data = new FriendData();
            data.roleID = item.roleID;
            data.headIcon = item.headIcon;
            data.headFrame = item.headFrame;
            data.level = item.level;
            data.name = item.name;
            data.state = item.state;
            data.inviteMsg = item.inviteMsg;
            data.inviteTime = item.inviteTime;
            data.lastLoginTime = item.lastLoginTime;
            if (!_friendDataDic.ContainsKey(data.roleID))
            {
                _friendDataDic.Add(data.roleID, data);
            }
            else
            {
                Debug.LogError("邮件数据中有重复ID：" + data.roleID);
            }
        }
    }

    /// <summary>
    /// Keyed by conversation id. See SetFriendChatDic for how each message is filed.
    /// </summary>
    Dictionary<int, List<S2CChat>> _friendChatDic = new Dictionary<int, List<S2CChat>>();
    public Dictionary<int, List<S2CChat>> FriendChatDic
    {
        get { return _friendChatDic; }
    }

    /// <summary>
    /// Files each message under its toId. When the message is addressed to the local player, the
    /// same object is also filed under the sender's roleID. Example: a message from 42 to the local
    /// player lands in both the local player's list and list 42.
    /// </summary>
    public void SetFriendChatDic(S2CChat chat)
    {
        if (!_friendChatDic.ContainsKey(chat.toId))
        {
            _friendChatDic.Add(chat.toId, new List<S2CChat>() { chat });
        }
        else
        {
            _friendChatDic[chat.toId].Add(chat);
        }

        if (chat.toId == role_mine.roleID)
        {
            if (!_friendChatDic.ContainsKey(chat.data.roleID))
            {
                _friendChatDic.Add(chat.data.roleID, new List<S2CChat>() { chat });
            }
            else
            {
                _friendChatDic[chat.data.roleID].Add(chat);
            }
        }
    }

    List<S2CChat> _worldChatList = new List<S2CChat>();
    public List<S2CChat> WorldChatList
    {
        get { return _worldChatList; }
    }

    /// <summary>
    /// Appends without limit, so world chat history grows for the life of the process.
    /// </summary>
    public void SetWorldChatDic(S2CChat chat)
    {
        _worldChatList.Add(chat);
    }

    public bool isShowSevenSign = true;
    public List<string> goodsList = new List<string>();
    public Dictionary<string, ItemInfo> itemDict = new Dictionary<string, ItemInfo>();
    public List<int> currentRankList = new List<int>();

    /// <summary>
    /// Splits a comma-separated string into a new list; null or empty input gives an empty list.
    /// Empty segments, as in "a,,b", are kept as empty strings. The goodsList field is not touched,
    /// because the local variable shadows it.
    /// </summary>
    public List<string> EncodeGoodsListData(string goodsStr)
    {
        List<string> goodsList = new List<string>();
        if (!string.IsNullOrEmpty(goodsStr))
        {
            string[] split = goodsStr.Split(',');
            foreach (string goods in split)
            {
                goodsList.Add(goods);
            }
        }

        return goodsList;
    }

    /// <summary>
    /// Copies the first four props by position: index 0 to level, 1 to exp, 2 to gold and 3 to
    /// diamonds. Passing fewer than four entries throws.
    /// </summary>
    public void SetPropData(List<Prop> propData)
    {
        this.role_mine.props[(int)EnumPlayerPropKey.Level] = propData[0].value;
        this.role_mine.props[(int)EnumPlayerPropKey.Exp] = propData[1].value;
        this.role_mine.props[(int)EnumPlayerPropKey.Gold] = propData[2].value;
        this.role_mine.props[(int)EnumPlayerPropKey.Hc] = propData[3].value;
    }

    public void SetItemDataList(List<ItemInfo> itemInfoData)
    {
    }

}
