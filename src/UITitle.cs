/*
 * Runs the title screen. On enable it registers server, timer and lobby callbacks, loads the
 * player's preview model and head sprites, and asks for rank and vitality data; OnDisable removes
 * those callbacks. Pressing play either sets up a local guide battle or sends a get-room request,
 * shows the lobby and starts a timeout coroutine. A get-room reply connects to the map server; its
 * connected callback sends enter-room, and a load-begin reply fills PlayerData and swaps mainRoot
 * for uiRoom. A gold reward-video button is gated by a cooldown stored in PlayerPrefs and counted
 * down once per second.
 */
using System.Collections;
using System.Collections.Generic;
using EvroLio;
using UnityEngine;
using UnityEngine.SceneManagement;
using EldaTec;
using EldaTec.UIFrame;
using MELMEMEX.Conflict.Model;
using ProtoCode;
using MELMEMEX.Conflict.NET;
using static Umeng.GA;
using UnityEngine.UI;
using DG.Tweening;

public class UITitle : UIBase
{   
    public Image headIcon;
    public Image headFrame;
    public Text nameText;
    public Text lvText;
    public Dropdown dropdown;
    public Button btnGetGold;
    public Text adText;
    public Text adGoldText;
    public GameObject mainRoot;
    public UIRoomNew uiRoom;
    public UILobby uiLobby;
    public GameObject modelPreview;
    public UIDraggableRotate draggableRotateTarget;
    /// <summary>
    /// Seconds left before the gold video button unlocks, or -1 when no countdown is running;
    /// SetADText and ShowAdReward set it and OnTimerBySecond counts it down.
    /// </summary>
    private int _waitADTime;
    /// <summary>
    /// Never assigned before Start, so it holds the enum's zero value and the dropdown opens on the
    /// first region key; only DropdownValueChanage changes it afterwards.
    /// </summary>
    private EnumPhotonRegion _curRegion;
    public GameObject redRank;
    public DOTweenAnimation activityAnim;
    public Image activityIcon;
    private int _distance = 20;
    /// <summary>
    /// True when the next activity click should play the tween forward; each click flips it.
    /// </summary>
    private bool _isShowActivityPanel = true;
    public GameObject chatPanel;
    public Text chatText;

    private void Awake()
    {
    }

    private void Start()
    {
        // The chat center is switched on here and off again in OnDestroy, so it runs only while
        // this screen exists.
        if (!Singleton<ChatMessageCenter>.Instance.enabled)
        {
            Singleton<ChatMessageCenter>.Instance.enabled = true;
        }
        // Unsubscribed in OnDestroy, not OnDisable, so world chat keeps updating chatText while
        // the screen is hidden.
        Singleton<ChatMessageCenter>.Instance.ReceiveMessageEvent += ReceiveMessageHandeler;
        chatPanel.gameObject.SetActive(ServerManager.s_isShowChat);
        // The timer manager's object must be active because OnTimerBySecond drives the video
        // cooldown display.
        if (!Singleton<TimerManager>.Instance.gameObject.activeSelf)
        {
            Singleton<TimerManager>.Instance.gameObject.SetActive(true);
        }
        Singleton<GameLogicManager>.Instance.IsShowAwardUI = true;
        btnGetGold.gameObject.SetActive(ServerManager.s_adIsOpen);
        // Runs before the listener below is attached, so setting dropdown.value inside
        // InitDropdownData does not call DropdownValueChanage.
        InitDropdownData((int)_curRegion);
        dropdown.onValueChanged.AddListener((int a) => { DropdownValueChanage(dropdown); });
        SetADText();
        // The seven-day sign panel opens at most once here; clearing the flag also lets Refresh
        // start the guide check.
        if (PlayerData.Instance.isShowSevenSign)
        {
            Singleton<UIManagerN>.Instance.OpenUI("Prefabs/UI/Activitys/UIActivitySevenSigin", null, true);
            PlayerData.Instance.isShowSevenSign = false;
        }
        Singleton<MopubADManager>.Instance.ReqeustRewardedVideo();
    }

    private void OnDestroy()
    {
        // The singleton can be null during teardown, so it is checked before being disabled and
        // unsubscribed.
        if(Singleton<ChatMessageCenter>.Instance != null)
        {
            if (Singleton<ChatMessageCenter>.Instance.enabled)
            {
                Singleton<ChatMessageCenter>.Instance.enabled = false;
            }
            Singleton<ChatMessageCenter>.Instance.ReceiveMessageEvent -= ReceiveMessageHandeler;
        }
    }

    /// <summary>
    /// The guide check is skipped while the seven-day sign flag is still set.
    /// </summary>
    public override void Refresh(object obj)
    {
        if (!PlayerData.Instance.isShowSevenSign)
        {
            CheckGuideData();
        }
    }

    /// <summary>
    /// The guide offer appears only for a level 1 player whose "guide_finish" pref is 0, which is
    /// also the default when the key is unset. isGuiding is set true before the player answers, so
    /// PlayGameOnClick goes to BattleBeginGuide unless the dialog's non-OK branch clears it. For
    /// any other player isGuiding is forced to false.
    /// </summary>
    private void CheckGuideData()
    {
        bool isGuideFinish = PlayerPrefs.GetInt("guide_finish", 0) == 0 ? false : true;
        if (!isGuideFinish && PlayerData.Instance.Level == 1)
        {
            UIMessageBox.Instance.ShowGuideDialog(Callback_ShowGuideDialog);
            PlayerData.Instance.isGuiding = true;
        }
        else
        {
            PlayerData.Instance.isGuiding = false;
        }
    }

    private void Callback_ShowGuideDialog(ID_BUTTON button)
    {
        // OK starts the title guide and leaves isGuiding true; any other button writes
        // guide_finish = 1, so the offer is never shown again.
        if (button == ID_BUTTON.ID_OK)
        {
            AnalyticsWrapper.Instance.LogEvent("newPlayer", false, false);
            Singleton<UIManagerN>.Instance.guideManager.Init(GuideType.Title);
        }
        else
        {
            AnalyticsWrapper.Instance.LogEvent("oldPlayer", false, false);
            PlayerData.Instance.isGuiding = false;
            PlayerPrefs.SetInt("guide_finish", 1);
        }
    }

    /// <summary>
    /// id indexes regionKeys directly, so it must be 0 to 2. Options are cleared first, so repeated
    /// calls do not duplicate the three entries.
    /// </summary>
    private void InitDropdownData(int id)
    {
        dropdown.options.Clear();
        string[] regionKeys = new string[] { "IDS_NAME_SEVER_EU", "IDS_NAME_SEVER_AMERICA", "IDS_NAME_SEVER_ASIA" };
        for (int i = 0; i < regionKeys.Length; i++)
        {
            Dropdown.OptionData item = new Dropdown.OptionData();
            item.text = Localization.Get(regionKeys[i]);
            dropdown.options.Add(item);
        }
        dropdown.captionText.text = Localization.Get(regionKeys[id]);
        dropdown.value = id;
    }

    private void DropdownValueChanage(Dropdown dd)
    {
        // The selected index is cast straight to the enum, so option order maps onto the enum's
        // numeric values 0, 1 and 2.
        _curRegion = (EnumPhotonRegion)dd.value;
    }

    private void OnEnable()
    {
        SocketManager.Instance.uiState = SocketManager.UIState.Game;
        // The lobby is created on the first enable and hidden; JoinLobby shows it later.
        // Everything below that touches uiLobby relies on this.
        if (uiLobby == null)
        {
            uiLobby = Singleton<UIManagerN>.Instance.OpenUI("Prefabs/UI/Title/UILobby", null, true).GetComponent<UILobby>();
            uiLobby.gameObject.SetActive(false);
        }
        nameText.text = PlayerData.Instance.nickName;
        lvText.text = string.Format("Lv.{0}", PlayerData.Instance.Level);

        // Each observer added here has a matching removeObserver in OnDisable; a new observer
        // needs a matching removal there as well.
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_ChangePhotonServer, CallBack_ChangePhotonServer);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_GetCurrentRank, CallBack_Protobuf_GetCurrentRank);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UnityAD, CallBack_Protobuf_UnityAD);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UnityADFinish, CallBack_Protobuf_UnityADFinish);
        Singleton<TimerManager>.Instance.OnTimerBySecond += OnTimerBySecond;
        AnalyticsWrapper.Instance.OpenPage("UIMain");

        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_GetRoom, CallBack_Protobuf_GetRoom);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_LeaveQueue, CallBack_Protobuf_LeaveQueue);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_LoadBegin, CallBack_Protobuf_LoadBegin);
        if (Singleton<UdpMessageCenter>.Instance != null)
        {
            Singleton<UdpMessageCenter>.Instance.AddObsever(UdpProtocolCommand.protobuf_MapErrorCode, CallBack_Protobuf_MapErrorCode);
        }

        uiLobby.CloseLobbyCallback += CloseLobbyCallback;
        // The red-dot handler is subscribed before RefreshRedData runs, so a result delivered
        // during that call still reaches it.
        Singleton<GameLogicManager>.Instance.OnRefreshRedCallback += OnRefreshRedRankCallback;
        Singleton<GameLogicManager>.Instance.RefreshRedData();

        InitData();
        // Map state is reset to None every time the title screen is shown.
        Singleton<MapStateManager>.Instance.currentMapStateItem.state = MELMEMEX.Conflict.Model.MapState.None;
    }

    void ReceiveMessageHandeler(S2CChat chat)
    {
        // Only world-channel messages are shown, one at a time. For example, sender "Kai" with
        // text "hi" becomes "【Kai】: hi", and AutoCut runs after the text is set.
        if (chat.channel == (int)E_CHAT_CHANNEL.World)
        {
            string name = string.Format("【{0}】", chat.data.name);
            string str = chat.str;
            chatText.text = name + ": " + str;
            chatText.GetComponent<AutoCutText>().AutoCut();
        }
    }

    /// <summary>
    /// Each singleton is null-checked before unsubscribing. The UIMain page close is logged only
    /// when the message center still exists.
    /// </summary>
    void OnDisable()
    {
        if (Singleton<MessageCenter>.Instance != null)
        {
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_ChangePhotonServer, CallBack_ChangePhotonServer);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_GetCurrentRank, CallBack_Protobuf_GetCurrentRank);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UnityAD, CallBack_Protobuf_UnityAD);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UnityADFinish, CallBack_Protobuf_UnityADFinish);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_GetRoom, CallBack_Protobuf_GetRoom);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_LeaveQueue, CallBack_Protobuf_LeaveQueue);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_LoadBegin, CallBack_Protobuf_LoadBegin);
            AnalyticsWrapper.Instance.ClosePage("UIMain");
        }
        if (Singleton<UdpMessageCenter>.Instance != null)
        {
            Singleton<UdpMessageCenter>.Instance.RemoveObserver(UdpProtocolCommand.protobuf_MapErrorCode, CallBack_Protobuf_MapErrorCode);
        }
        if (uiLobby != null)
        {
            uiLobby.CloseLobbyCallback -= CloseLobbyCallback;
        }
        if (Singleton<GameLogicManager>.Instance != null)
        {
            Singleton<GameLogicManager>.Instance.OnRefreshRedCallback -= OnRefreshRedRankCallback;
        }
        if (Singleton<TimerManager>.Instance != null)
        {
            Singleton<TimerManager>.Instance.OnTimerBySecond -= OnTimerBySecond;
        }
    }

    /// <summary>
    /// Handle to the running match-timeout coroutine. It is kept so the coroutine can be stopped
    /// when a room arrives, the queue is left, or a new wait starts.
    /// </summary>
    IEnumerator waitForMatch;
    /// <summary>
    /// Set true when a get-room reply arrives. The timeout coroutine and DisconnectedHandler both
    /// read it.
    /// </summary>
    private bool _isMatch;

    void CallBack_Protobuf_MapErrorCode(Event_UdpMessageData data)
    {
        S2CMapErrorCode scMapErrorCode = UdpManager.ProtoBuf_Deserialize<S2CMapErrorCode>(data.eventData);
    }

    void CallBack_Protobuf_GetRoom(byte[] _msgData)
    {
        // The match is marked and the timeout stopped first, so the coroutine cannot report a
        // timeout while the map connection is being made.
        _isMatch = true;
        if (waitForMatch != null)
        {
            StopCoroutine(waitForMatch);
        }
        AnalyticsWrapper.Instance.LogEvent("20180802PressPlay", false, false);
        S2CGetRoom scPtoGetRoom = SocketManager.ProtoBuf_Deserialize<S2CGetRoom>(_msgData);
        // Room id and key are kept in fields because ConnectedHandler needs them later for
        // EnterRoom; they are also copied to PlayerData.
        _roomID = scPtoGetRoom.roomID;
        _cdKey = scPtoGetRoom.key;
        PlayerData.Instance.roomID = scPtoGetRoom.roomID;
        PlayerData.Instance.cdKey = scPtoGetRoom.key;
        string ip = scPtoGetRoom.ip;
        int tcpPort = scPtoGetRoom.tcpPort;
        int udpPort = scPtoGetRoom.udpPort;
        PlayerData.Instance.winNum = scPtoGetRoom.winNum;
        PlayerData.Instance.gameSumNum = scPtoGetRoom.gameSumNum;
        PlayerData.Instance.nKillNum = scPtoGetRoom.nKillNum;
        PlayerData.Instance.nDeadNum = scPtoGetRoom.nDeadNum;
        // Acknowledges the room to the main server before connecting to the map server at the
        // address and ports from the reply.
        C2SGotRoom cs = new C2SGotRoom() { playerID = PlayerData.Instance.role_mine.roleID, roomID = PlayerData.Instance.roomID };
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GotRoom, cs);

        Singleton<MapStateManager>.Instance.ConnectMap(ip, tcpPort, udpPort);
        Debug.Log(string.Format("[ServerManager]MapServer({0}) Start...", ip));
        // Exactly one of the two handlers is expected to run when the connection attempt resolves.
        Singleton<MapStateManager>.Instance.WaitNetConnected(ConnectedHandler, DisconnectedHandler);
    }

    /// <summary>
    /// On connect, the handler reports the state, starts the map heartbeat, clears the disconnected
    /// flag, ends the lobby wait, and then sends EnterRoom with the id and key saved from the
    /// get-room reply.
    /// </summary>
    private void ConnectedHandler()
    {
        Singleton<MapStateManager>.Instance.ReportMapConnection(MapConnectionState.Connected);
        Singleton<MapStateManager>.Instance.StartMapHeart();
        Singleton<MapStateManager>.Instance.currentMapStateItem.isDisconnected = false;
        uiLobby.WaiteFinish();
        EnterRoom(_roomID, _cdKey);
    }

    /// <summary>
    /// Closes both UDP and TCP, clears their buffers, resets map state and hides the lobby. The
    /// reconnect error appears only after a room was matched. When LeaveQueue calls this before a
    /// match, _isMatch is false and no message is shown.
    /// </summary>
    private void DisconnectedHandler()
    {
        Singleton<MapStateManager>.Instance.ReportMapConnection(MapConnectionState.Disconnected);
        UdpManager.Instance.Close();
        TcpManager.Instance.Close();
        UdpManager.Instance.ClearBuffer();
        TcpManager.Instance.ClearBuffer();
        Singleton<MapStateManager>.Instance.currentMapStateItem.state = MELMEMEX.Conflict.Model.MapState.None;
        uiLobby.gameObject.SetActive(false);
        if (_isMatch)
        {
            UIMessageBox.Instance.ShowMessageContent(Localization.Get("IDS_MESSAGE_RECONNECT_MISTAKE"), MB_TYPE.MB_SCALE_TEXT, 1.3f);
        }
        Singleton<MapStateManager>.Instance.StopUdpDetector();
    }

    private int _roomID;
    private string _cdKey;

    void CallBack_Protobuf_LeaveQueue(byte[] _msgData)
    {
    }

    /// <summary>
    /// Stops the UDP detector, then rebuilds PlayerDic keyed by playerIndex; Dictionary.Add throws
    /// if two entries share an index. Your own seat is the non-AI entry with your roleID. Example:
    /// 4 entries, 3 of them AI, gives roomPlayerCount 1, roomSumNum 4 and robotNum 3, and the
    /// single human switches on isAIModel.
    /// </summary>
    void CallBack_Protobuf_LoadBegin(byte[] _msgData)
    {
        Singleton<MapStateManager>.Instance.StopUdpDetector();
        S2CLoadBegin scPtoLoadBegin = TcpManager.ProtoBuf_Deserialize<S2CLoadBegin>(_msgData);
        List<PlayerInfo> list = scPtoLoadBegin.playerInfo;
        int robotNum = 0;
        PlayerData.Instance.PlayerDic.Clear();
        foreach (PlayerInfo item in list)
        {
            if (item.roleID == PlayerData.Instance.role_mine.roleID && !item.isAI)
            {
                PlayerData.Instance.roomPos = item.playerIndex;
            }
            if (item.isAI)
            {
                robotNum++;
            }
            PlayerData.Instance.PlayerDic.Add(item.playerIndex, item);
        }
        PlayerData.Instance.roomName = _roomID.ToString();
        PlayerData.Instance.roomPlayerCount = list.Count - robotNum;
        PlayerData.Instance.roomSumNum = list.Count;
        // Vitality is deducted locally once for each load-begin reply.
        PlayerData.Instance.vitality -= PlayerData.Instance.gameConsumeVit;
        PlayerData.Instance.robotNum = robotNum;

        if (PlayerData.Instance.roomPlayerCount == 1)
        {
            PlayerData.Instance.isAIModel = true;
        }
        else
        {
            PlayerData.Instance.isAIModel = false;
        }
        PlayerData.Instance.mapItemInfo = scPtoLoadBegin.mapItemInfo;
        if (PlayerData.Instance.OnRefreshPlayerPropCallback != null)
        {
            PlayerData.Instance.OnRefreshPlayerPropCallback();
        }
        // The server's random seed is stored in randomSpeed.
        PlayerData.Instance.randomSpeed = scPtoLoadBegin.randomSeed;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("playerNum", PlayerData.Instance.roomSumNum);
        dict.Add("RoomID", PlayerData.Instance.roomName);
        AnalyticsWrapper.Instance.LogEvent("20180802EnterMapPlayerNumS", dict, true, false);

        // PlayerData is fully filled before the room is shown and uiRoom.JoinRoom runs.
        SetCurrentRoom(true);
        uiLobby.gameObject.SetActive(false);
    }    

    /// <summary>
    /// Marks the map state as Enter and registers DisconnectedHandler for later drops. The request
    /// goes over TcpManager to the map server, not over SocketManager. It carries the local UDP
    /// port, playerIndex -1 and fixed head icon and frame strings, and the UDP detector starts
    /// after the send.
    /// </summary>
    void EnterRoom(int roomID, string CDKEY)
    {
        Singleton<MapStateManager>.Instance.currentMapStateItem.state = MELMEMEX.Conflict.Model.MapState.Enter;
        Singleton<MapStateManager>.Instance.currentMapStateItem.disconnectHandler = DisconnectedHandler;

        C2SEnterRoom cs = new C2SEnterRoom()
        {
            roomID = roomID,
            key = CDKEY,
            udpPort = UdpManager.Instance.LocalIPEndPoint.Port,
            playerID = PlayerData.Instance.role_mine.roleID,
            playerInfo = new PlayerInfo()
            {
                playerIndex = -1,
                roleID = PlayerData.Instance.role_mine.roleID,
                nickName = PlayerData.Instance.role_mine.nickName,
                modelID = PlayerData.Instance.role_mine.modelID,
                headIcon = "boy",
                headFrame = "headFrame",
            },
        };
        TcpManager.Instance.SendMessage(ProtocolCommand.protobuf_EnterRoom, cs);
        Singleton<MapStateManager>.Instance.StartUdpDetector(false);
    }

    /// <summary>
    /// Old preview models are destroyed before a new one is added, so repeated enables do not stack
    /// models. The model and head sprites are looked up by the role's item ids. If isRestGame is
    /// set, it is cleared and matchmaking starts at once.
    /// </summary>
    private void InitData()
    {
        ClearAllPreviewModel();
        GameObject go = ResourceLoader.Load(Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.modelID).modelItem) as GameObject;
        GameObject preObj = modelPreview.AddChild(go);
        headIcon.sprite = Resources.Load(Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headIcon).icon, typeof(Sprite)) as Sprite;
        headFrame.sprite = Resources.Load(Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headFrame).icon, typeof(Sprite)) as Sprite;
        draggableRotateTarget.target = preObj.transform;
        GetCurrentRankInfo();
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_QueryVitality, new C2SQueryVitality());
        if (Singleton<GameLogicManager>.Instance.isRestGame)
        {
            Singleton<GameLogicManager>.Instance.isRestGame = false;
            JoinLobby();
        }
        SetADText();
    }

    /// <summary>
    /// Cooldown check using a second-based timestamp parsed as int. An unset pref defaults to now
    /// minus the cooldown, so the first run is always claimable. Example: cooldown 600, last shown
    /// at 1000, now 1300, so 300 seconds have elapsed and _waitADTime becomes 300. Only the Button
    /// component is toggled; the object stays visible.
    /// </summary>
    void SetADText()
    {
        adGoldText.text = ServerManager.s_videoADTitleE.ToString();
        _waitADTime = -1;
        int ticks = int.Parse(Utils.GetTimeStamp(true));
        int showAdTick = PlayerPrefs.GetInt("showAdTimeStampTitle", ticks - ServerManager.s_videoADTitleTime);
        if (ticks - showAdTick >= ServerManager.s_videoADTitleTime)
        {
            adText.text = Localization.Get("IDS_DES_CLAIM_GOLD");
            btnGetGold.enabled = true;
        }
        else
        {
            _waitADTime = ServerManager.s_videoADTitleTime - (ticks - showAdTick);
            adText.text = Utils.GetTimeStr(_waitADTime);
            btnGetGold.enabled = false;
        }
    }

    void GetCurrentRankInfo()
    {
        // Rank data is requested (type 5) only when none is cached; the reply is stored by
        // CallBack_Protobuf_GetCurrentRank.
        if (PlayerData.Instance.currentRankList.Count == 0)
        {
            C2SGetCurrentRank cs = new C2SGetCurrentRank();
            cs.type = 5;
            SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetCurrentRank, cs);
        }
    }

    /// <summary>
    /// -1 means no countdown. Example: at 2 the tick shows 1 second left; at 1 it reaches 0, resets
    /// to -1 and re-enables the button.
    /// </summary>
    void OnTimerBySecond()
    {
        if (_waitADTime == -1)
        {
            return;
        }
        _waitADTime--;
        if (_waitADTime <= 0)
        {
            _waitADTime = -1;
            adText.text = Localization.Get("IDS_DES_CLAIM_GOLD");
            btnGetGold.enabled = true;
        }
        else
        {
            adText.text = Utils.GetTimeStr(_waitADTime);
        }
    }

    void Callback_PlayGetGold(ID_BUTTON button)
    {
        ShowAdReward();
    }

    /// <summary>
    /// The timestamp is saved and the button locked when the video is requested, so the cooldown
    /// starts even if the video is not finished.
    /// </summary>
    void ShowAdReward()
    {
        int ticks = int.Parse(Utils.GetTimeStamp(true));
        PlayerPrefs.SetInt("showAdTimeStampTitle", ticks);
        _waitADTime = ServerManager.s_videoADTitleTime;
        adText.text = Utils.GetTimeStr(_waitADTime);
        btnGetGold.enabled = false;
        Singleton<MopubADManager>.Instance.ShowRewardedVideo(AdFinishCallback);
    }

    /// <summary>
    /// Tells the server that video type 2 finished; its reply is handled by
    /// CallBack_Protobuf_UnityADFinish.
    /// </summary>
    void AdFinishCallback()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("step", "2");
        AnalyticsWrapper.Instance.LogEvent("ad_title", dict, false, true);
        C2SSeeUnityAdFinish cs = new C2SSeeUnityAdFinish() { type = 2 };
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UnityADFinish, cs);
    }

    #region 接受服务器信息

    /// <summary>
    /// Reached after OnADOnClick's request and ends its loading message. When s_videoADTitleS is
    /// positive, a gold popup is shown first and its callback plays the video; otherwise the video
    /// plays at once.
    /// </summary>
    void CallBack_Protobuf_UnityAD(byte[] _msgData)
    {
        UIMessageBox.Instance.StopLoadingMessage();
        if (ServerManager.s_videoADTitleS > 0)
        {
            UIMessageBox.Instance.PlayGetGold(EnumPlayerPropKey.Sc, ServerManager.s_videoADTitleS, Callback_PlayGetGold);
        }
        else
        {
            Callback_PlayGetGold(ID_BUTTON.ID_OK);
        }
        AnalyticsWrapper.Instance.GetItem(true, ServerManager.s_videoADTitleS, null, 0, 0, BonusSource.Source10);
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("step", "1");
        AnalyticsWrapper.Instance.LogEvent("ad_title_click", dict, false, true);
    }

    void CallBack_Protobuf_UnityADFinish(byte[] _msgData)
    {
        // Shows the end-of-video gold amount, the same value SetADText displays.
        UIMessageBox.Instance.PlayGetGold(EnumPlayerPropKey.Sc, ServerManager.s_videoADTitleE, null);
        AnalyticsWrapper.Instance.GetItem(true, ServerManager.s_videoADTitleE, null, 0, 0, BonusSource.Source11);
    }

    void CallBack_Protobuf_GetCurrentRank(byte[] _msgData)
    {
        S2CGetCurrentRank sc = SocketManager.ProtoBuf_Deserialize<S2CGetCurrentRank>(_msgData);
        int type = sc.type;
        List<int> rankList = sc.rank;
        // Replaces the cached list, so GetCurrentRankInfo stops requesting it.
        PlayerData.Instance.currentRankList = rankList;
    }
    #endregion

    /// <summary>
    /// Only children carrying PlayerPreview are destroyed. Destroy is deferred to the end of the
    /// frame, so childCount and the indices stay stable while the loop runs.
    /// </summary>
    void ClearAllPreviewModel()
    {
        for (int i = 0; i < modelPreview.transform.childCount; i++)
        {
            if (modelPreview.transform.GetChild(i).GetComponent<PlayerPreview>() != null)
            {
                GameObject.Destroy(modelPreview.transform.GetChild(i).gameObject);
            }
        }
    }
    #region 按钮点击

    /// <summary>
    /// 商店
    /// </summary>
    public void StoreOnClick()
    {
        Singleton<UIManagerN>.Instance.OpenUI("Prefabs/UI/Market/UIMarket", MarketType.Store, true);
    }

    public void RankOnClick()
    {
        Singleton<UIManagerN>.Instance.OpenUI("Prefabs/UI/Rank/UIRank", null, true);
    }

    public void ChatOnClick()
    {
        Singleton<UIManagerN>.Instance.OpenUI("Prefabs/UI/ChatPanel/ChatPanel", null, true);
    }

    public void FriendOnClick()
    {
        Singleton<UIManagerN>.Instance.OpenUI("Prefabs/UI/AddFriends/AddFriends", null, true);
    }

    /// <summary>
    /// 邮件
    /// </summary>
    public void EmailOnClick()
    {
        Singleton<UIManagerN>.Instance.OpenUI("Prefabs/UI/Email/UIEmail", null, true);
    }

    /// <summary>
    /// 体力
    /// </summary>
    public void VitalityOnClick()
    {
        // includeInactive is true, so the panel is found even while it is hidden.
        GetComponentInChildren<UIGetVitality>(true).gameObject.SetActive(true);
    }

    /// <summary>
    /// 任务
    /// </summary>
    public void TaskOnClick()
    {
        Singleton<UIManagerN>.Instance.OpenUI("Prefabs/UI/Task/UITask", null, true);
    }

    /// <summary>
    /// 头像
    /// </summary>
    public void HeadOnClick()
    {
        Singleton<UIManagerN>.Instance.OpenUI("Prefabs/UI/Setting/UIPlayerSetting", null, true);
    }

    /// <summary>
    /// 地图
    /// </summary>
    public void PlayGameOnClick()
    {
        // While the guide is active, play starts a local guide battle instead of matchmaking.
        if (PlayerData.Instance.isGuiding)
        {
            BattleBeginGuide();
        }
        else
        {
            JoinLobby();
        }
    }

    /// <summary>
    /// 背包
    /// </summary>
    public void OnClickBag()
    {
        Singleton<UIManagerN>.Instance.OpenUI("Prefabs/UI/Bag/UIBag", null, true);
    }

    /// <summary>
    /// 活动面板打开
    /// </summary>
    public void ActivityOnClick()
    {
        // The first click flips the icon 180 degrees on Y and plays the tween forward; the next
        // click restores the icon and plays it backward.
        if (_isShowActivityPanel)
        {
            activityIcon.transform.localRotation = Quaternion.Euler(0, 180, 0);
            activityAnim.DOPlayForward();
            _isShowActivityPanel = false;
        }
        else
        {
            activityIcon.transform.localRotation = Quaternion.identity;
            activityAnim.DOPlayBackwards();
            _isShowActivityPanel = true;
        }
    }

    /// <summary>
    /// 七天签到
    /// </summary>
    public void SevenSignOnClick()
    {
        Singleton<UIManagerN>.Instance.OpenUI("Prefabs/UI/Activitys/UIActivitySevenSigin", null, true);
    }

    public void OnADOnClick()
    {
        // The loading message stays up until the server's video reply calls StopLoadingMessage.
        UIMessageBox.Instance.ShowLoadingMessage();
        C2SSeeUnityAd cs = new C2SSeeUnityAd();
        cs.type = 2;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UnityAD, cs);
    }

    /// <summary>
    /// Resets view flags, records the start time, sends get-room, shows the lobby and starts the
    /// match timeout.
    /// </summary>
    private void JoinLobby()
    {
        PlayerData.Instance.isViewSpot = false;
        PlayerData.Instance.isViewSkillSpot = false;
        PlayerData.Instance.isAttkerCheckLogic = true;
        PlayerData.Instance.isShadow = false;
        PlayerData.Instance.startGameTime = Utils.GetTimeStamp(true);
        C2SGetRoom cs = new C2SGetRoom();
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetRoom, cs);
        uiLobby.InitInfoData(0);
        uiLobby.gameObject.SetActive(true);
        WaitForMatch();
    }

    private void WaitForMatch()
    {
        // The limit is the configured maximum player wait plus 5 seconds; for example, 30 gives
        // 35. Any earlier timer is stopped, so only one runs at a time.
        int limit = (int)Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("wait_time_player_max") + 5;
        _isMatch = false;
        if (waitForMatch != null)
        {
            StopCoroutine(waitForMatch);
        }
        waitForMatch = WaitForMatch(limit);
        StartCoroutine(waitForMatch);
    }

    /// <summary>
    /// Adds frame deltaTime each frame and exits quietly once a match arrives or the component is
    /// disabled. On timeout it shows a hint, leaves the queue and calls JoinLobby, which queues
    /// again and starts a new timer.
    /// </summary>
    IEnumerator WaitForMatch(float limit)
    {
        float time = 0;
        while (time < limit)
        {
            if (_isMatch || !enabled)
            {
                yield break;
            }
            time += Time.deltaTime;
            yield return null;
        }
        if (!_isMatch)
        {
            string info = Localization.Get("IDS_DES_HINT_MATCH_TIMEOUT");
            UIMessageBox.Instance.ShowMessageContent(info, MB_TYPE.MB_SCALE_TEXT, 1.3f);
            LeaveQueue();
            JoinLobby();
        }
    }

    /// <summary>
    /// Stops the timer, tells the server the player left the queue, then runs DisconnectedHandler
    /// to close connections and hide the lobby.
    /// </summary>
    void LeaveQueue()
    {
        if (waitForMatch != null)
        {
            StopCoroutine(waitForMatch);
        }
        C2SLeaveQueue cs = new C2SLeaveQueue();
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_LeaveQueue, cs);
        DisconnectedHandler();
    }

    /// <summary>
    /// Closing the lobby always leaves the queue.
    /// </summary>
    void CloseLobbyCallback()
    {
        LeaveQueue();
    }

    #endregion

    void OnRefreshRedRankCallback(bool isShowRed)
    {
        redRank.gameObject.SetActive(isShowRed);
    }

    /// <summary>
    /// Fills PlayerData with fixed values for one human and one robot (2 - 1 = 1) and seed 10000,
    /// then shows the room without contacting any server.
    /// </summary>
    void BattleBeginGuide()
    {
        PlayerData.Instance.roomName = "1";
        PlayerData.Instance.roomPos = 0;
        PlayerData.Instance.roomPlayerCount = 1;
        PlayerData.Instance.roomSumNum = 2;
        PlayerData.Instance.winNum = 0;
        PlayerData.Instance.gameSumNum = 0;
        PlayerData.Instance.nKillNum = 0;
        PlayerData.Instance.nDeadNum = 0;
        PlayerData.Instance.robotNum = PlayerData.Instance.roomSumNum - PlayerData.Instance.roomPlayerCount;
        if (PlayerData.Instance.OnRefreshPlayerPropCallback != null)
        {
            PlayerData.Instance.OnRefreshPlayerPropCallback();
        }
        PlayerData.Instance.randomSpeed = 10000;
        SetCurrentRoom(true);
        if (PlayerData.Instance.isGuiding)
        {
            AnalyticsWrapper.Instance.LogEvent("guidePlay", false, false);
        }
    }

    private void CallBack_ChangePhotonServer(byte[] _msgData)
    {
        // A server-change reply only ends the loading message.
        UIMessageBox.Instance.StopLoadingMessage();
    }

    /// <summary>
    /// true hides mainRoot, shows uiRoom and calls JoinRoom; false does the reverse. The player
    /// info panel is hidden in both cases.
    /// </summary>
    public void SetCurrentRoom(bool isShowRoom)
    {
        mainRoot.SetActive(!isShowRoom);
        Singleton<UIManagerN>.Instance.uiPlayerInfo.gameObject.SetActive(false);
        uiRoom.gameObject.SetActive(isShowRoom);
        if (isShowRoom)
        {
            uiRoom.JoinRoom();
        }
    }
}
