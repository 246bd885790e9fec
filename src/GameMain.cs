/*
 * Runs one match scene and is reached through a static Instance that Awake sets. It spawns the
 * player and AI roles, places pickups on the map, and sends item, hp and death changes either to
 * SenderProxy for the server or straight to the local roles in AI-model or guide play.
 * serverPlayerActorDict (player index to Role) and mapCellDict (cell id to MapCell) are the shared
 * state that most methods read and write. The map snapshot handlers overwrite role state, item
 * cells and the poison ring with what the server sends. A reconnect runs ReconnectHandler, then
 * ConnectedHandler or DisconnectedHandler, then ConnectResult. Update drives the once-per-second
 * ping display and the kill message queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EvroLio;
using EvroLio.RuntimeDataProtection;
using EvroLio.Utils;
using ProtoCode;
using ProtoBuf;
using UnityEngine;
using UnityEngine.UI;
using MELMEMEX.Conflict.Model;
using MELMEMEX.Conflict.NET;
using EldaTec;
using UnityEngine.SceneManagement;

/// <summary>
/// Expects every serialized reference to be assigned in the scene: Awake, InitData and the UI
/// helpers use btnBack, cureInfo, cancelSkill, uiCamera and cameraShakeEffect without null checks.
/// </summary>
public class GameMain : MonoBehaviour
{
    private static GameMain _instance;

    /// <summary>
    /// Get Instance
    /// </summary>
    public static GameMain Instance
    {
        get
        {
            // A read before this scene's Awake, or after the object is destroyed, logs and then
            // returns null to the caller.
            if (_instance == null)
            {
                Debug.Log("[GameMain] _instance is null");
            }
            return _instance;
        }
    }

    private List<PlayerBirthInfo> _posSlots;
    public List<PlayerBirthInfo> posSlots
    {
        get
        {
            // Built on first read from every PlayerBirthInfo under playerPosRoot, inactive
            // children included, and then cached; spawn points added later under the root are not
            // seen.
            if (_posSlots == null)
            {
                List<PlayerBirthInfo> _posInfos = new List<PlayerBirthInfo>();
                PlayerBirthInfo[] posInfos = playerPosRoot.GetComponentsInChildren<PlayerBirthInfo>(true);
                foreach (PlayerBirthInfo posInfo in posInfos)
                {
                    _posInfos.Add(posInfo);
                }

                _posSlots = _posInfos;
            }
            return _posSlots;
        }
    }

    public string killName=string.Empty;

    /// <summary>
    /// Holds the result of shuffling posSlots in InitPlayerRole. Each player index picks its spawn
    /// point from this list.
    /// </summary>
    private List<PlayerBirthInfo> realPosSlots=new List<PlayerBirthInfo>();
    private List<PlayerBirthInfo> _grassPosSlots;
    public List<PlayerBirthInfo> grassPosSlots
    {
        get
        {
            // Built lazily like posSlots, but from aiPlayerPosRoot. Because the setter replaces
            // the cache, a list narrowed by SetGrassPosSlots stays in use, and the list is rebuilt
            // from the root only if null is assigned.
            if (_grassPosSlots == null)
            {
                List<PlayerBirthInfo> _posInfos = new List<PlayerBirthInfo>();
                PlayerBirthInfo[] posInfos = aiPlayerPosRoot.GetComponentsInChildren<PlayerBirthInfo>(true);
                foreach (PlayerBirthInfo posInfo in posInfos)
                {
                    _posInfos.Add(posInfo);
                }

                _grassPosSlots = _posInfos;
            }
            return _grassPosSlots;
        }
        set { _grassPosSlots = value; }
    }

    private ItemPosInfo[] _itemSlots;
    public ItemPosInfo[] itemSlots
    {
        get
        {
            if (_itemSlots == null)
            {
                _itemSlots = itemPosRoot.GetComponentsInChildren<ItemPosInfo>(true);
            }
            return _itemSlots;
        }
    }

    private Vector2 _cancelSkillPos;
    /// <summary>
    /// Bottom-left screen corner of the cancel-skill image. InitData sets it together with
    /// cancelSkillSize so a screen rectangle can be tested against touch positions.
    /// </summary>
    public Vector2 cancelSkillPos
    {
        get { return _cancelSkillPos; }
        set { _cancelSkillPos = value; }
    }

    private Vector2 _cancelSkillSize;
    public Vector2 cancelSkillSize
    {
        get { return _cancelSkillSize; }
        set { _cancelSkillSize = value; }
    }
    public Transform playerRoot;
    public UIGameResult uiGameResult;
    public GameObject goodsRoot;
    public GameObject poisonEffect;
    public GameObject bulletRoot;
    public GameObject killTipsRoot;
    public GameObject killInfoPrefab;
    public Image cancelSkill;
    public SmallMap smallMap;
    public CureInfo cureInfo;
    public GameObject playerPosRoot;
    public GameObject aiPlayerPosRoot;
    public GameObject itemPosRoot;
    public GameObject spot;
    public Camera uiCamera;
    public PlayerActor localPlayerActor;
    public SkillAssist skillAssist;
    public List<GameObject> skillIconList = new List<GameObject>();
    /// <summary>
    /// Every spawned role, keyed by player index: the local player, remote players and AI roles.
    /// MapPlayerInfoHandler treats an index that is missing from a snapshot as a dead player and
    /// removes it here.
    /// </summary>
    public Dictionary<int, Role> serverPlayerActorDict = new Dictionary<int, Role>();
    public CameraFollow cameraFollow;
    public CameraShakeEffect cameraShakeEffect;
    public CameraStretch cameraStretch;
    public bool isCameraShake;

    /// <summary>
    /// Prefab cache used by GetPrefab. InitPlayerRole clears it at the end, so it only saves
    /// reloads within one spawn pass.
    /// </summary>
    private Dictionary<string, GameObject> prefabDic = new Dictionary<string, GameObject>();

    public int killNum;
    //弱网断开提示
    public GameObject netReconnected;
    public Text netReconnectedText;
    public GameObject roomInfo;
    public Text roomNoText;
    public Button btnBack;
    /// <summary>
    /// Set by GameResult: rank 1 marks a win and any other rank a loss.
    /// </summary>
    private int rank = 0;
    private bool isWin=false;

    //膨胀数据
    public int umDeadWay;
    public Dictionary<string, int> umWeaponUseDict = new Dictionary<string, int>();
    public Dictionary<string, int> umHitDict = new Dictionary<string, int>();
    public bool isShowResult=false;
    public bool isPressSkill = false;

    // 引导数据
    public PlayerBirthInfo guidePlayerBirthInfo;
    public PlayerBirthInfo guideAIBirthInfo;
    public GuideItemInfo guideItemInfo;
    public GameObject guidePath;
    public GameObject uiCanvas;
    /// <summary>
    /// Counter behind MapCellId. Each read of that property increments it first.
    /// </summary>
    private int mapCellId;
    public bool isRoomOver = false;
    public GuideManager guideManager;

    public AirDropManager airDropManager;

    /// <summary>
    /// Kill labels in creation order. DelayShowKillInfo appends to it and HideKillInfo destroys the
    /// oldest, so they leave in first-in, first-out order.
    /// </summary>
    public Queue<GameObject> killInfoLabelQuene = new Queue<GameObject>();
    /// <summary>
    /// Kill count per player index. MapPlayerInfoHandler overwrites it with server values, and
    /// RefreshKillNumber reads the local player's entry.
    /// </summary>
    public Dictionary<int, int> playerKillInfoDict = new Dictionary<int, int>();
    public Dictionary<int, List<string>> killInfoDict=new Dictionary<int, List<string>>();

    public Text playerNumText;
    public Text aliveNumText;
    public Text killNumText;
    public Text pingLabelText;
    public Image pingIcon;

    /// <summary>
    /// Pickups currently on the map, keyed by cell id. Every add path checks or skips an existing
    /// id, and removal recycles both the cell and its child item to ObjectPool.
    /// </summary>
    public Dictionary<int, MapCell> mapCellDict = new Dictionary<int, MapCell>();

    public Shader translucentShader;
    public Shader invisibleShader;
    public Shader characterShader;

    [HideInInspector]
    public Dictionary<int, AIActor> aiActorDict = new Dictionary<int, AIActor>();

    public GameObject joystick;
    public UISkillInfo uiSkillInfo;
    public Text timerShow;

    /// <summary>
    /// The single coroutine that drives the loading overlay; ShowLoadingPersistent stops the
    /// previous one before starting another, so two loops never fight over the overlay's active
    /// state.
    /// </summary>
    private IEnumerator showLoadingCoroutine = null;

    /// <summary>
    /// Player indexes already reported by PlayerDead. Nothing in this class clears it, so each
    /// index is reported at most once while this object lives.
    /// </summary>
    private List<int> sendPlayerDeadList = new List<int>();

    /// <summary>
    /// Set by the first RoomOver call so later calls do not start a second timer.
    /// </summary>
    private bool isHandlingRoomOver = false;
    public bool isFightEnd = false;

    void Awake()
    {
        // Set before any other step so that handlers called during this frame can already reach
        // Instance.
        _instance = this;
        // In guide play no disconnect handler is registered and no reconnect prompt is shown.
        if (!PlayerData.Instance.isGuiding)
        {
            Singleton<MapStateManager>.Instance.currentMapStateItem.disconnectHandler = ReconnectHandler;
            // The connection may already be lost before this scene loads, so the player is asked
            // right away whether to reconnect.
            if (Singleton<MapStateManager>.Instance.currentMapStateItem.isDisconnected)
            {
                string content = "Net disconnected , reconnect ?";
                Singleton<UIMessageBox>.Instance.ShowMessageContentWithOK(content, OnReconnectButtonClick, MB_TYPE.MB_OKCANCEL);
            }
        }
        Singleton<TimerManager>.Instance.gameObject.SetActive(false);
        Singleton<MopubADManager>.Instance.isShowInterstitialAd = false;
        Singleton<GameLogicManager>.Instance.IsShowAwardUI = false;
        btnBack.gameObject.SetActive(false);
        HideCureInfo();
        isCameraShake = false;
        // Keeps isCameraShake in step with the effect. ClearData removes this subscription again.
        cameraShakeEffect.OnShakeStopCallback += StopCameraShake;
    }

    /// <summary>
    /// OK starts a reconnect and Cancel leaves the match. Any other button id does nothing.
    /// </summary>
    private void OnReconnectButtonClick(ID_BUTTON buttonID)
    {
        if (buttonID == ID_BUTTON.ID_OK)
            ReconnectHandler();
        else if (buttonID == ID_BUTTON.ID_CANCEL)
            OnCloseGame();
    }

    /// <summary>
    /// Turns off outgoing game messages first, so nothing is sent on the dead link, and then starts
    /// the reconnect. Exactly one of ConnectedHandler and DisconnectedHandler is expected to
    /// follow.
    /// </summary>
    void ReconnectHandler()
    {
        SendingSetting(false);
        string content = "Reconnecting...";
        Singleton<UIMessageBox>.Instance.ShowMessageContent(content, MB_TYPE.MB_SCALE_TEXT, 1.3f);
        Singleton<MapStateManager>.Instance.ReconnectMap();
        Singleton<MapStateManager>.Instance.WaitNetConnected(ConnectedHandler, DisconnectedHandler);
    }

    /// <summary>
    /// Once the link is back, it asks the server to restore this player by roleID and keeps the
    /// loading overlay up. ConnectResult later hides the overlay and turns sending back on.
    /// </summary>
    void ConnectedHandler()
    {
        Singleton<MapStateManager>.Instance.ReportMapConnection(MapConnectionState.ReconnectSuccess);
        RequestReconnect(PlayerData.Instance.role_mine.roleID);
        Singleton<MapStateManager>.Instance.StartUdpDetector(true);
        ShowLoadingPersistent(true);
    }

    /// <summary>
    /// A failed reconnect shows the same prompt again, so the player can retry through
    /// OnReconnectButtonClick as many times as wanted or cancel out.
    /// </summary>
    void DisconnectedHandler()
    {
        Singleton<MapStateManager>.Instance.ReportMapConnection(MapConnectionState.ReconnectFailure);
        Singleton<MapStateManager>.Instance.StopUdpDetector();
        string content = "Net disconnected , reconnect ?";
        Singleton<UIMessageBox>.Instance.ShowMessageContentWithOK(content, OnReconnectButtonClick, MB_TYPE.MB_OKCANCEL);
    }

    public void RequestReconnect(int playerID)
    {
        var reconnectMsg = new C2SReconnect();
        reconnectMsg.playerID = playerID;
        TcpManager.Instance.SendMessage(ProtocolCommand.protobuf_Reconnect, reconnectMsg);
    }

    /// <summary>
    /// The IsNetConnected flag and the On/Off switch of SenderProxy are always changed together.
    /// </summary>
    void SendingSetting(bool isOn)
    {
        if (isOn)
        {
            Singleton<SenderProxy>.Instance.IsNetConnected = true;
            Singleton<SenderProxy>.Instance.On();
        }
        else
        {
            Singleton<SenderProxy>.Instance.IsNetConnected = false;
            Singleton<SenderProxy>.Instance.Off();
        }
    }

    /// <summary>
    /// Passing true keeps the overlay shown until it is called again with false; passing false
    /// hides it once.
    /// </summary>
    public void ShowLoadingPersistent(bool isEnable)
    {
        GameObject loading = Singleton<UIMessageBox>.Instance.loading;
        if (showLoadingCoroutine != null)
            StopCoroutine(showLoadingCoroutine);
        showLoadingCoroutine = ShowLoadingCoroutine(loading, isEnable);
        StartCoroutine(showLoadingCoroutine);
    }

    /// <summary>
    /// The do-while runs at least once, so a call with false still hides the overlay. With true it
    /// re-activates the overlay every frame while this component stays enabled, which overrides
    /// anything else that hides it in the meantime.
    /// </summary>
    private IEnumerator ShowLoadingCoroutine(GameObject loading, bool isEnable)
    {
        do
        {
            if (loading.activeSelf != isEnable)
                loading.SetActive(isEnable);
            yield return null;

        } while (isEnable && enabled);
    }

    /// <summary>
    /// On success, sending, the map heartbeat and the connected flag are restored before any
    /// state-specific message goes out. On failure the UDP detector is stopped and the match is
    /// left through OnCloseGame.
    /// </summary>
    public void ConnectResult(bool isSuccess)
    {
        if (isSuccess == true)
        {
            SendingSetting(true);
            Singleton<MapStateManager>.Instance.StartMapHeart();
            Singleton<MapStateManager>.Instance.currentMapStateItem.isDisconnected = false;
            Singleton<MapStateManager>.Instance.StopUdpDetector();
            ShowLoadingPersistent(false);
            switch (Singleton<MapStateManager>.Instance.currentMapStateItem.state)
            {
                // The player dropped while still loading, so the loaded notice is sent again for
                // roleID and roomPos.
                case MapState.Load:
                    Singleton<SenderProxy>.Instance.SendPlayerLoaded(PlayerData.Instance.role_mine.roleID, PlayerData.Instance.roomPos);
                    break;
                case MapState.Ready:
                    break;
                case MapState.Fight:
                    // What happened while the link was away comes back as the map snapshot.
                    Singleton<SenderProxy>.Instance.SendRequestMap(PlayerData.Instance.role_mine.roleID, PlayerData.Instance.cdKey);
                    break;
                default:
                    break;
            }
        }
        else
        {
            Singleton<MapStateManager>.Instance.StopUdpDetector();
            ShowLoadingPersistent(false);
            OnCloseGame();
        }
    }

    /// <summary>
    /// Overwrites local role state from a full server snapshot. Each known index gets hp, items,
    /// props, a standing position and its kill count. Unknown indexes in the snapshot are skipped,
    /// and known indexes that are absent are treated as dead.
    /// </summary>
    public void MapPlayerInfoHandler(List<S2CMapPlayerInfo> mapPlayerInfo)
    {
        Dictionary<int, bool> existPlayerDict = new Dictionary<int, bool>();
        Dictionary<int, bool> diePlayerDict = new Dictionary<int, bool>();

        foreach (S2CMapPlayerInfo playerInfo in mapPlayerInfo)
        {
            int index = playerInfo.playerIndex;
            if (!serverPlayerActorDict.ContainsKey(index))
            {
                continue;
            }

            // Records which indexes the snapshot contains so the second pass can find the ones
            // that are missing.
            existPlayerDict.Add(index, true);

            Role playerRole = serverPlayerActorDict[index];

            int hp = playerInfo.hp;
            playerRole.roleData.propDict[RolePropKey.Hp] = hp;
            playerRole.roleInfo.RefeshHp(hp);

            foreach (PlayerItemInfo itemInfo in playerInfo.item)
            {
                // Passing false as the last argument updates each item in place rather than as a
                // replacement.
                playerRole.RefreshItem(itemInfo.itemId, itemInfo.count, itemInfo.pos, false);
            }

            foreach (S2CPlayerProp propInfo in playerInfo.prop)
            {
                playerRole.roleData.propDict[(RolePropKey)propInfo.propKey] = propInfo.propValue;
            }

            // lastMoveMessage 1 takes the start-move origin and 2 takes the stop position. Both
            // paths call StopMove, so the role ends up standing at the snapshot position with its
            // current height kept, and a move that was under way is not resumed.
            if (playerRole.actor.isLocal)
            {
                if (playerInfo.lastMoveMessage == 1)
                {
                    float y = playerRole.transform.position.y;
                    Vector3 newPos = playerInfo.startMove.originPos.IntToV3(y);
                    Vector3 moveVecor = playerInfo.startMove.moveEuler.YToEuler();
                    Vector3 moveDir = Quaternion.Euler(moveVecor) * Vector3.forward;

                    playerRole.StopMove(newPos);
                }
                else if (playerInfo.lastMoveMessage == 2)
                {
                    float y = playerRole.transform.position.y;
                    Vector3 newPos = playerInfo.stopMove.stopPos.IntToV3(y);
                    playerRole.StopMove(newPos);
                }
            }
            else
            {
                if (playerInfo.lastMoveMessage == 1)
                {
                    float y = playerRole.transform.position.y;
                    Vector3 newPos = playerInfo.startMove.originPos.IntToV3(y);
                    Vector3 moveVecor = playerInfo.startMove.moveEuler.YToEuler();

                    playerRole.StopMove(newPos);
                }
                else if (playerInfo.lastMoveMessage == 2)
                {
                    float y = playerRole.transform.position.y;
                    Vector3 newPos = playerInfo.stopMove.stopPos.IntToV3(y);
                    playerRole.StopMove(newPos);
                }
            }
            // Passing true overwrites the kill count with the server's value instead of adding to
            // it.
            RefreshPlayerKillInfoDict(index, playerInfo.killCount, true);
        }

        foreach (int index in serverPlayerActorDict.Keys)
        {
            if (existPlayerDict.ContainsKey(index))
            {
                continue;
            }
            diePlayerDict.Add(index, true);
        }

        foreach (int index in diePlayerDict.Keys)
        {
            // When the local player is missing from the snapshot, the match is left and the method
            // returns at once, so the roles checked after it are not removed.
            if (index == localPlayerActor.roleData.id)
            {
                Singleton<UIMessageBox>.Instance.ShowMessageContent("You have been dead...", MB_TYPE.MB_SCALE_TEXT, 1.3f);
                OnCloseGame();
                return;
            }

            Role playerRole = serverPlayerActorDict[index];
            serverPlayerActorDict.Remove(index);

            // Only roles that this client drives have a sender, so only those need to be
            // unregistered from SenderProxy. Every role has a receiver.
            if (playerRole.actor.isLocal)
            {
                Singleton<SenderProxy>.Instance.RemoveSender(index, playerRole.transform);
            }

            Singleton<ReceiverProxy>.Instance.RemoveReceiver(index, playerRole.transform);
            Destroy(playerRole.gameObject);
        }

        RefreshAliveNum();
        RefreshKillNumber();
    }

    /// <summary>
    /// Replaces the whole item layer: every current cell and its child item go back to the pool,
    /// and the map is rebuilt from the snapshot list.
    /// </summary>
    public void MapItemInfoHandler(List<MapItemInfo> mapItemInfo)
    {
        //清除
        foreach (int id in mapCellDict.Keys)
        {
            ObjectPool.RecycleGameObject(mapCellDict[id].childItem);
            ObjectPool.RecycleGameObject(mapCellDict[id].gameObject);
        }
        mapCellDict.Clear();
        //刷新
        ItemListToMap(mapItemInfo);
    }

    /// <summary>
    /// A ring is started only when no ring is running or its id differs from the current one, so
    /// receiving the same phase twice does not restart it.
    /// </summary>
    public void MapPoisonRingHandler(S2CPoisonRing mapPoisonRing, float mapPoisonRingTime)
    {
        // A phase missed while the link was away starts late by the time it has run.
        if (mapPoisonRing != null && (PoisonRingManager.Instance.bigRingInfoData == null || PoisonRingManager.Instance.bigRingInfoData.id != mapPoisonRing.id))
        {
            // The wait before the ring moves is cut by the whole seconds already elapsed and never
            // drops below zero. For example, motionlessTime 30 with 12.7 seconds elapsed gives 30
            // - 12 = 18.
            mapPoisonRing.motionlessTime = Mathf.Max(0, mapPoisonRing.motionlessTime - (int)mapPoisonRingTime);
            PoisonRingManager.Instance.StartPoisonRing(mapPoisonRing);
            DoAirdropLogic(mapPoisonRing.airdropID, mapPoisonRing.airdropPos, mapPoisonRing.startFlyPos, mapPoisonRing.endFlyPos);
        }
    }

    /// <summary>
    /// Fills aiNameList with distinct random robot nicknames until it holds robotNum names; a
    /// duplicate draw is discarded and drawn again.
    /// </summary>
    private void InitAIPlayerInRoom()
    {
        int countIndex = 0;
        PlayerData.Instance.aiNameList.Clear();
        while (PlayerData.Instance.aiNameList.Count < PlayerData.Instance.robotNum)
        {
            string randomName = Singleton<DataManager>.Instance.GetRandomRobotNickName();
            if (!PlayerData.Instance.aiNameList.Contains(randomName))
            {
                PlayerData.Instance.aiNameList.Add(randomName);
                countIndex++;
            }
        }
    }

    /// <summary>
    /// InitData must run before InitMapData and before PlayerLoaded, because the roles and the
    /// local player have to exist before items are placed and before the server is told this client
    /// has loaded.
    /// </summary>
    void Start()
    {
        Singleton<ObjectPoolManager>.Instance.PreloadOnMapLoaded();
        if (PlayerData.Instance.isGuiding)
        {
            GameObject guideInMap = ResourceLoader.Load("Prefabs/UIGuideInMap") as GameObject;
            UITools.AddChild(uiCanvas, guideInMap);
        }
        isShowResult = false;
        PlayerData.Instance.enterGameTime = Utils.GetTimeStamp(true);
        InitData();
        InitMapData();
        if (!PlayerData.Instance.isGuiding)
        {
            PlayerLoaded();
        }
        roomInfo.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sound and message box singletons are null-checked here because they may already be gone
    /// while the scene is torn down.
    /// </summary>
    void OnDestroy()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.StopAudioSFX();
        }

        if (Singleton<UIMessageBox>.Instance != null)
        {
            Singleton<UIMessageBox>.Instance.StopLoadingMessage();
            Singleton<UIMessageBox>.Instance.HideMessageContent();
        }
        // airDropManager is used without a null check.
        airDropManager.ClearData();
    }

    private void PlayerLoaded()
    {
        StartCoroutine(SendPlayerLoaded());
    }

    /// <summary>
    /// Waits until the end of the current frame, so the scene setup done in Start is finished
    /// before the server is told this client has loaded.
    /// </summary>
    private IEnumerator SendPlayerLoaded()
    {
        yield return new WaitForEndOfFrame();
        Singleton<SenderProxy>.Instance.SendPlayerLoaded(PlayerData.Instance.role_mine.roleID, PlayerData.Instance.roomPos);
    }

    public void ResetGame()
    {
        SoundManager.Instance.StopAudioPlayerRunSFX();
        SoundManager.Instance.StopAuioBGM();
    }

    /// <summary>
    /// Gives the match 5 seconds to finish normally; if isFightEnd has not become true by then, a
    /// message is shown and the match is left.
    /// </summary>
    public void RoomOver()
    {
        if (isHandlingRoomOver)
            return;

        isHandlingRoomOver = true;
        StartCoroutine(WaitForFightEnd(5f));
    }

    IEnumerator WaitForFightEnd(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (isFightEnd == false)
        {
            Singleton<UIMessageBox>.Instance.ShowMessageContent("RoomOver", MB_TYPE.MB_SCALE_TEXT, 1.3f);
            OnCloseGame();
        }
    }

    /// <summary>
    /// If the room is still open, the leave request is sent first and the sockets close 0.5 seconds
    /// later; after that, sound, data and the scene are reset. If the room is already over,
    /// everything closes and resets at once.
    /// </summary>
    public void OnCloseGame()
    {
        if (isRoomOver == false)
        {
            SendLeaveRoom();
            CloseMapNetDelay(0.5f, isReset =>
            {
                ResetGame();
                ClearData();
                SceneManager.LoadScene("Title");
            });
        }
        else
        {
            CloseMapNetImmediate();
            ResetGame();
            ClearData();
            SceneManager.LoadScene("Title");
        }
    }

    public void SendLeaveRoom()
    {
        C2SLeaveRoom message = new C2SLeaveRoom();
        TcpManager.Instance.SendMessage(ProtocolCommand.protobuf_LeaveRoom, message);
    }

    /// <summary>
    /// Closes both sockets, stops the heartbeat, empties the network buffers and clears the player
    /// and item lists held in PlayerData, so a later match starts from empty lists.
    /// </summary>
    public void CloseMapNetImmediate()
    {
        TcpManager.Instance.Close();
        UdpManager.Instance.Close();
        Singleton<MapStateManager>.Instance.StopMapHeart();
        UdpManager.Instance.ClearBuffer();
        TcpManager.Instance.ClearBuffer();
        Singleton<NetMonitor>.Instance.ClearBuffer();
        PlayerData.Instance.PlayerDic.Clear();
        PlayerData.Instance.mapItemInfo.Clear();
    }

    public void CloseMapNetDelay(float delay, Action<bool> closedCallback = null, bool isRestGame = false)
    {
        StartCoroutine(CloseMapNetCoroutine(delay, closedCallback, isRestGame));
    }

    /// <summary>
    /// After the delay and the close, the callback receives isRestGame. OnCloseGame's callback
    /// ignores that value.
    /// </summary>
    IEnumerator CloseMapNetCoroutine(float delay, Action<bool> closedCallback = null, bool isRestGame = false)
    {
        yield return new WaitForSeconds(delay);
        CloseMapNetImmediate();
        if (closedCallback != null)
            closedCallback(isRestGame);
    }

    /// <summary>
    /// _elapsedTime starts at 1, so the first frame already refreshes the ping. Subtracting 1
    /// rather than resetting to zero keeps a steady one-second cadence even when frames arrive
    /// late. Queued kill messages come out one per tick, so three kills in one frame take three
    /// seconds to show.
    /// </summary>
    private void Update()
    {
        _elapsedTime += Time.deltaTime;
        if (_elapsedTime >= 1.0f)
        {
            _elapsedTime -= 1.0f;
            GetPingInfo();

            if (killInfoQuene.Count > 0)
            {
                DelayShowKillInfo(killInfoQuene.Dequeue());
            }
        }

        // SkillManager's isShoot flag clears itself about 0.3 seconds after OnPlaySkill sets it.
        if (SkillManager.Instance.isShoot)
        {
            _skillCDTime += Time.deltaTime;
            if (_skillCDTime > 0.3f)
            {
                SkillManager.Instance.isShoot = false;
                _skillCDTime = 0;
            }
        }
    }

    public void PlayCameraShake()
    {
        isCameraShake = true;
        cameraShakeEffect.StartShakeEffect();
    }

    public void StopCameraShake()
    {
        isCameraShake = false;
    }

    public void PlayCameraStretch()
    {
        cameraStretch.PlayStretch();
    }

    public void RestoreCameraStretch()
    {
        cameraStretch.RestoreCamera();
    }

    public void DropSkillMasterClientRPC(int playerIndex, string itemId, Vector3 pos, int num, string subItemJson = "")
    {
        DropSkillMasterClientLoc(playerIndex, itemId, pos, num, subItemJson);
    }

    /// <summary>
    /// Each drop gets a fresh cell id from MapCellId, and the drop is then sent to the server or
    /// placed locally by PutItemToMapRPC.
    /// </summary>
    public void DropSkillMasterClientLoc(int playerIndex, string itemId, Vector3 pos, int num, string subItemJson = "")
    {
        int id = MapCellId;

        PutItemToMapRPC(playerIndex, id, itemId, pos, num, true, subItemJson);
    }

    /// <summary>
    /// Does nothing if the box id is not on the map. Otherwise the box's items are dropped on the
    /// positions around it from NineLatticeData, with entry i going to position i; entries beyond
    /// the available positions are skipped, and the box itself is then removed.
    /// </summary>
    public void OpenBoxMasterClient(int id, Vector3 pos, string itemJson)
    {
        if (mapCellDict.ContainsKey(id))
        {
            if (!string.IsNullOrEmpty(itemJson))
            {
                List<Vector3> posList = Utils.NineLatticeData(pos);
                Hashtable json1 = FCJson.jsonDecode(itemJson) as Hashtable;
                // The "item" table is keyed by the string form of 0, 1, 2 and so on, with "id"
                // holding the item id and "n" its count, matching the layout DropBoxMasterClient
                // builds.
                Hashtable item = json1["item"] as Hashtable;
                for (int i = 0; i < item.Count; i++)
                {
                    Hashtable json = item[i.ToString()] as Hashtable;
                    if (json != null && i < posList.Count)
                    {
                        string itemId = json["id"] as string;
                        int num = (int)json["n"];

                        DropSkillMasterClientRPC(localPlayerActor.roleData.id, itemId, posList[i], num, string.Empty);
                    }
                }
            }

            RemoveItemToMap(id);
        }
    }

    /// <summary>
    /// Reading this property changes state, because the counter is incremented first. The room
    /// position shifts each client into its own band of 10000: with roomPos 3 the first read gives
    /// 30001 and the next 30002. The bands stay apart while fewer than 10000 ids are drawn.
    /// </summary>
    private int MapCellId { get { mapCellId++; return mapCellId + PlayerData.Instance.roomPos * 10000; } }
    /// <summary>
    /// In online play the drop only goes to the server through SenderProxy, and nothing is placed
    /// here. In AI-model play it is placed locally at once.
    /// </summary>
    public void PutItemToMapRPC(int playerIndex, int id, string itemId, Vector3 pos, int num, bool isDropItem, string itemJson = "")
    {
        if (!PlayerData.Instance.isAIModel)
        {
            Singleton<SenderProxy>.Instance.SendPutItem(playerIndex, id, itemId, pos, num, isDropItem, itemJson);
        }
        else
        {
            PutItemToMapRPCLoc(id, itemId, pos, num, isDropItem, itemJson);
        }
    }

    public void PutItemToMapRPCLoc(int id, string itemId, Vector3 pos, int num, bool isDropItem, string itemJson = "")
    {
        // An id that is already placed is ignored, so a repeated message does not create a second
        // pickup.
        if (mapCellDict.ContainsKey(id))
        {
            return;
        }
        GameObject item = ObjectPool.GetGameObject("Prefabs/Icon/Goods", goodsRoot.gameObject);

        // Only x and z are taken from the caller; every dropped pickup is placed at the same fixed
        // height.
        pos = new Vector3(pos.x, 15.23f, pos.z);
        item.transform.position = pos;
        MapCell mapCell = item.GetComponent<MapCell>();
        mapCell.InitCellData(Singleton<DataManager>.Instance.itemDataList.itemDict[itemId], id, num, itemJson);
        mapCellDict.Add(id, mapCell);
        // The scale is set on every branch because pooled objects keep the scale from their last
        // use.
        if (itemId == "grenade")
        {
            item.transform.localScale = new Vector3(2, 2, 2);
        }
        else if (itemId == "handgun")
        {
            item.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }
        else
        {
            item.transform.localScale = Vector3.one;
        }

        if (isDropItem)
        {
            StartCoroutine(RestItemBoxCollider(item));
        }
    }

    /// <summary>
    /// Deactivates the dropped item for 0.1 seconds and then activates it again, so its components
    /// go through Unity's disable and enable callbacks once more after placement.
    /// </summary>
    IEnumerator RestItemBoxCollider(GameObject item)
    {
        item.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        item.SetActive(true);
    }

    /// <summary>
    /// Unlike PutItemToMapRPC, the removal is always applied locally as well; the server is told
    /// only in online play.
    /// </summary>
    public void RemoveItemToMap(int id)
    {
        if (!PlayerData.Instance.isAIModel)
        {
            Singleton<SenderProxy>.Instance.SendRemoveItem(localPlayerActor.roleData.id, id);
        }
        RemoveItemToMapLoc(id);
    }

    public void OpenAirDrop(int airDropID, int id)
    {
        Singleton<SenderProxy>.Instance.SendOpenAirDrop(airDropID, id);
    }

    public void RemoveItemToMapLoc(int id)
    {
        if (mapCellDict.ContainsKey(id))
        {
            ObjectPool.RecycleGameObject(mapCellDict[id].childItem);
            ObjectPool.RecycleGameObject(mapCellDict[id].gameObject);
            mapCellDict.Remove(id);
        }
    }

    /// <summary>
    /// Empties the per-match collections before spawning roles, then works out the cancel-skill
    /// screen rectangle and seeds the counters with the room size and zero kills.
    /// </summary>
    private void InitData()
    {
        killInfoLabelQuene.Clear();
        serverPlayerActorDict.Clear();
        killInfoDict.Clear();
        mapCellDict.Clear();
        aiActorDict.Clear();
        InitSkillData();

        if (!PlayerData.Instance.isGuiding)
        {
            // 无引导
            InitPlayerRole();
        }
        else
        {
            InitGuidingPlayerRole();
            InitGuildingRobotRole();
        }
        if (PlayerData.Instance.isViewSpot)
        {
            ShowHouseSpotLight();
        }

        // The transform position is treated as the centre of the image, and half the size is
        // subtracted to get the bottom-left corner. For example, a 100 by 80 image centred at
        // screen (500, 300) gives (450, 260).
        cancelSkillSize = new Vector2(cancelSkill.rectTransform.rect.width, cancelSkill.rectTransform.rect.height);
        Vector3 screenPos = uiCamera.WorldToScreenPoint(cancelSkill.transform.position);
        cancelSkillPos = new Vector2(screenPos.x - cancelSkillSize.x / 2, screenPos.y - cancelSkillSize.y / 2);
        cancelSkill.gameObject.SetActive(false);

        playerNumText.text = "/" + PlayerData.Instance.roomSumNum.ToString();
        RefreshAliveNum(PlayerData.Instance.roomSumNum);
        RefreshKillNumber(0);

        PlayerData.Instance.grenadeKillNum = 0;
        PlayerData.Instance.potionUseNum = 0;
    }

    /// <summary>
    /// Adds one human entry at player index 1 built from role_mine. Dictionary.Add throws if index
    /// 1 is already present.
    /// </summary>
    private void InitSingleData()
    {
        PlayerInfo playerInfo = new PlayerInfo();
        playerInfo.playerIndex = 1;
        playerInfo.isAI = false;
        playerInfo.roleID = PlayerData.Instance.role_mine.roleID;
        playerInfo.modelID = PlayerData.Instance.role_mine.modelID;
        playerInfo.nickName = PlayerData.Instance.role_mine.nickName;
        playerInfo.headIcon = "boy";
        playerInfo.headFrame = "headFrame";
        PlayerData.Instance.PlayerDic.Add(playerInfo.playerIndex, playerInfo);
    }

    private void InitSkillData()
    {
    }

    /// <summary>
    /// Guide play always uses index 0 for the local player and index 1 for the robot, and neither
    /// is registered with the sender or receiver proxies.
    /// </summary>
    private void InitGuidingPlayerRole()
    {
        string path = Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.modelID).var2;
        GameObject prefab = ResourceLoader.Load(path) as GameObject;
        GameObject player = Instantiate(prefab, guidePlayerBirthInfo.transform.position, Quaternion.identity);
        player.name = PlayerData.Instance.role_mine.nickName;
        player.transform.parent = playerRoot;

        RoleSex sex = (RoleSex)Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.modelID).var1;

        localPlayerActor = player.GetComponent<PlayerActor>();
        localPlayerActor.InitData(0, PlayerData.Instance.role_mine.nickName, sex, -1);
        localPlayerActor.actor.isWalkAudio = true;
        serverPlayerActorDict.Add(0, localPlayerActor);
    }
	
    private void InitGuildingRobotRole()
    {
        string path = "Prefabs/Role/AIRole";
        GameObject prefab = ResourceLoader.Load(path) as GameObject;
        GameObject  robot = Instantiate(prefab, guideAIBirthInfo.transform.position, Quaternion.identity);
        robot.name = Singleton<DataManager>.Instance.GetRandomRobotNickName();
        robot.transform.parent = playerRoot;
        RoleSex sex = RoleSex.Man;

        AIActor aiActor = robot.GetComponent<AIActor>();
        Role role = aiActor;
        role.InitData(1, robot.name, sex, PlayerData.Instance.roomPos);
        serverPlayerActorDict.Add(1, role);
    }

    /// <summary>
    /// Loads each prefab path once and reuses it for later roles that share the same model.
    /// </summary>
    private GameObject GetPrefab(string name)
    {
        if (!prefabDic.ContainsKey(name))
        {
            GameObject prefab = ResourceLoader.Load(name) as GameObject;
            prefabDic.Add(name, prefab);
        }

        return prefabDic[name];
    }

    /// <summary>
    /// The spawn order comes from shuffling posSlots with a generator seeded by randomSpeed.
    /// realPosSlots is indexed by player index, so every PlayerDic key must be smaller than the
    /// number of spawn slots.
    /// </summary>
    private void InitPlayerRole()
    {
        System.Random random = new System.Random(PlayerData.Instance.randomSpeed);
        realPosSlots = Utils.ShuffleList<PlayerBirthInfo>(random, posSlots);
        foreach (int index in PlayerData.Instance.PlayerDic.Keys)
        {
            PlayerInfo playerInfo = PlayerData.Instance.PlayerDic[index];
            // Entries that carry this client's roleID are driven here: an AI entry becomes an
            // AIRole, and a human entry becomes localPlayerActor. Both get a sender and a receiver
            // flagged true.
            if (playerInfo.roleID == PlayerData.Instance.role_mine.roleID)
            {
                if (playerInfo.isAI)
                {
                    string path = "Prefabs/Role/AIRole";
                    GameObject prefab = GetPrefab(path);
                    Vector3 rebornPos = realPosSlots[index].transform.position;
                    GameObject robot = Instantiate(prefab, rebornPos, Quaternion.identity);
                    robot.name = playerInfo.nickName;
                    robot.transform.parent = playerRoot;
                    RoleSex sex = RoleSex.Man;

                    AIActor newPlayer = robot.GetComponent<AIActor>();
                    Role role = newPlayer;
                    role.InitData(index, playerInfo.nickName, sex, PlayerData.Instance.roomPos);
                    serverPlayerActorDict.Add(index, role);
                    Singleton<SenderProxy>.Instance.AddSender(index, robot.transform);
                    Singleton<ReceiverProxy>.Instance.AddReceiver(index, robot.transform, true);
                }
                else
                {
                    // var2 of the model's item data holds the prefab path and var1 holds the
                    // role's sex.
                    string path = Singleton<DataManager>.Instance.itemDataList.GetData(playerInfo.modelID).var2;
                    GameObject prefab = GetPrefab(path);
                    Vector3 rebornPos = realPosSlots[index].transform.position;
                    GameObject player = Instantiate(prefab, rebornPos, Quaternion.identity);
                    player.name = playerInfo.nickName;
                    player.transform.parent = playerRoot;
                    RoleSex sex = (RoleSex)Singleton<DataManager>.Instance.itemDataList.GetData(playerInfo.modelID).var1;

                    localPlayerActor = player.GetComponent<PlayerActor>();
                    localPlayerActor.InitData(index, playerInfo.nickName, sex, -1);
                    localPlayerActor.actor.isWalkAudio = true;
                    serverPlayerActorDict.Add(index, localPlayerActor);
                    Singleton<SenderProxy>.Instance.AddSender(index, player.transform);
                    Singleton<ReceiverProxy>.Instance.AddReceiver(index, player.transform, true);
                }
            }
            else
            {
                // Roles driven elsewhere start at MapDefine.hidePosition, get an OtherPlayerActor
                // component and only a receiver, so their position comes from network updates. A
                // human uses its model path with "_Other" added.
                string path;
                if (playerInfo.isAI)
                {
                    path = "Prefabs/Role/PlayerRole_Other";
                }
                else
                {
                    path = Singleton<DataManager>.Instance.itemDataList.GetData(playerInfo.modelID).var2;
                    path += "_Other";
                }
                
                GameObject prefab = GetPrefab(path);
                Vector3 birthPos = MapDefine.hidePosition;
                GameObject player = Instantiate(prefab, birthPos, Quaternion.identity);
                player.name = playerInfo.nickName;
                player.transform.parent = playerRoot;
                RoleSex sex;

                if (playerInfo.isAI)
                {
                    sex = RoleSex.Man;
                }
                else
                {
                    sex = (RoleSex)Singleton<DataManager>.Instance.itemDataList.GetData(playerInfo.modelID).var1;
                }

                Role Player = player.AddComponent<OtherPlayerActor>();
                Player.InitData(index, playerInfo.nickName, sex, -1);

                serverPlayerActorDict.Add(index, Player);
                Singleton<ReceiverProxy>.Instance.AddReceiver(index, player.transform, false);
            }
        }
        // After the pass, the cache is cleared, player count and room are logged to analytics,
        // both proxies are switched on, and AI role components are disabled, so AI roles do
        // nothing until AIBehaviourSetting(true) is called.
        prefabDic.Clear();
        Dictionary<string, object> paraJson = new Dictionary<string, object>();
        paraJson.Add("playerNum", serverPlayerActorDict.Count);
        paraJson.Add("roomID", PlayerData.Instance.roomName);
        AnalyticsWrapper.Instance.LogEvent("20180802EnterMapPlayerNumE", paraJson, true);
        Singleton<SenderProxy>.Instance.On();
        Singleton<ReceiverProxy>.Instance.On();
        AIBehaviourSetting(false);

        if (!PlayerData.Instance.isAIModel)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("num", PlayerData.Instance.roomPlayerCount);
            AnalyticsWrapper.Instance.LogEvent("room_player_num", dict, true);
        }
        else
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("isAI", true);
            AnalyticsWrapper.Instance.LogEvent("ai_model", dict, true);
        }
    }

    /// <summary>
    /// Toggles the enabled flag of AI roles only; human roles are left as they are.
    /// </summary>
    public void AIBehaviourSetting(bool enable = true)
    {
        foreach (Role role in serverPlayerActorDict.Values)
        {
            if (role.roleData.isAI)
            {
                role.enabled = enable;
            }
        }
    }

    /// <summary>
    /// Replaces whatever role holds playerIndex with a locally driven AI at the given position and
    /// rotation. The old role's hp is carried over; -1 marks that there was no old role, in which
    /// case the new AI keeps its initial hp.
    /// </summary>
    public void GetAI(int playerIndex, string name, Vector3 pos, Quaternion rotation)
    {
        int hp = -1;
        if (serverPlayerActorDict.ContainsKey(playerIndex))
        {
            Role oldActor = serverPlayerActorDict[playerIndex];
            hp = (int)oldActor.roleData.propDict[RolePropKey.Hp];
            Singleton<ReceiverProxy>.Instance.RemoveReceiver(playerIndex, oldActor.transform);
            oldActor.Hide();
            Destroy(oldActor.gameObject);
            serverPlayerActorDict.Remove(playerIndex);
        }

        string path = "Prefabs/Role/AIRole";
        GameObject prefab = ResourceLoader.Load(path) as GameObject;
        GameObject robot = Instantiate(prefab, pos, rotation);
        robot.name = name;
        robot.transform.parent = playerRoot;
        RoleSex sex = RoleSex.Man;

        AIActor aiActor = robot.GetComponent<AIActor>();
        Role role = aiActor;
        aiActor.InitData(playerIndex, name, sex, PlayerData.Instance.roomPos);
        if (hp != -1)
        {
            aiActor.roleData.propDict[RolePropKey.Hp] = hp;
            aiActor.roleInfo.RefeshHp(hp);
        }
        aiActor.ac.SimpleMove(Vector3.zero);
        serverPlayerActorDict.Add(playerIndex, role);
        Singleton<SenderProxy>.Instance.AddSender(playerIndex, robot.transform);
        Singleton<ReceiverProxy>.Instance.AddReceiver(playerIndex, robot.transform, true);
    }

    /// <summary>
    /// Gives the local player the two default items: fist goes in icon slot 0 and roll in slot 4.
    /// count indexes both arrays so each skill is paired with its slot.
    /// </summary>
    public void InitNormalSkill(PlayerActor playerActor)
    {
        string[] defaultSkill = new string[2] { "fist", "roll" };
        int[] defaultSkillIcon = new int[2] { 0, 4 };
        int count = 0;
        foreach (var skill in defaultSkill)
        {
            var skillInfo = ObjectPool<UISkillButton>.Instance.GetGameObject("Prefabs/UISkillButton", uiSkillInfo.iconList[defaultSkillIcon[count]].gameObject);
            skillInfo.InitSkillInfo(skill, Vector3.zero, Singleton<DataManager>.Instance.itemDataList.itemDict[skill].stack, defaultSkillIcon[count], true);
            playerActor.roleData.itemNumDict.Add(skill, 1);
            skillInfo.RefreshNum(1);
            playerActor.roleData.uiButtonDict.Add(skill, skillInfo);
            playerActor.SetActorWeaponModel(skill);
            playerActor.roleData.weaponIconStateDict[defaultSkillIcon[count]] = skill;

            count++;
        }
    }

    /// <summary>
    /// Destroys the local player's object and clears the per-match dictionaries. The shake callback
    /// is removed here because Awake added it, and with isDisConnetion the player's callback
    /// listeners are removed before it is destroyed.
    /// </summary>
    public void ClearData(bool isDisConnetion = false)
    {
        if (localPlayerActor != null)
        {
            if (isDisConnetion)
            {
                localPlayerActor.RemoveCallbackListener();
            }
            Destroy(localPlayerActor.gameObject);
        }

        umWeaponUseDict.Clear();
        umHitDict.Clear();

        killInfoDict.Clear();
        serverPlayerActorDict.Clear();

        if (cameraShakeEffect != null && cameraShakeEffect.OnShakeStopCallback != null)
        {
            cameraShakeEffect.OnShakeStopCallback -= StopCameraShake;
        }
    }

    /// <summary>
    /// itemID must be in uiButtonDict, because that dictionary is read before anything is removed.
    /// Afterwards icon slot pos holds the empty string, which SetWeaponIcon treats as a free slot.
    /// </summary>
    public void ClearWeaponData(string itemID, int pos)
    {
        ObjectPool<UISkillButton>.Instance.RecycleGameObject(localPlayerActor.roleData.uiButtonDict[itemID]);
        localPlayerActor.roleData.itemNumDict.Remove(itemID);
        localPlayerActor.roleData.uiButtonDict.Remove(itemID);
        localPlayerActor.roleData.weaponIconStateDict[pos] = string.Empty;
    }

    /// <summary>
    /// Outside guide play goodsRoot is deactivated right after the items are placed, which hides
    /// every pickup under it.
    /// </summary>
    private void InitMapData()
    {
        InitRefreshItem();

        if (!PlayerData.Instance.isGuiding)
        {
            goodsRoot.SetActive(false);
        }
    }

    private void ItemListToMap(List<MapItemInfo> itemList)
    {
        foreach (MapItemInfo item in itemList)
        {
            Vector3 pos = item.pos.V3NewToV3();
            int id = item.id;
            string itemId = item.itemId;

            // Snapshot entries with no item id are skipped, so they leave no cell behind.
            if (string.IsNullOrEmpty(itemId))
            {
                continue;
            }

            PutItemToMapLoc(pos, id, itemId);
        }
    }

    /// <summary>
    /// Guide play rolls a single item for the guide spot with the seeded generator; a group id of
    /// empty or "empty" means no item. Outside guide play the item list stored in PlayerData is
    /// placed instead.
    /// </summary>
    private void InitRefreshItem()
    {
        System.Random random = new System.Random(PlayerData.Instance.randomSpeed);
        int id = 0;

        if (PlayerData.Instance.isGuiding)
        {
            EnumRefreshID refreshID = guideItemInfo.refreshID;
            string groupID = GenerateRefreshGruopID(random, refreshID);
            if (groupID != string.Empty && groupID != "empty")
            {
                GenerateRefrehItem(guideItemInfo.transform.position, random, id, groupID);
            }
        }
        else
        {
            guideItemInfo.gameObject.SetActive(false);
            ItemListToMap(PlayerData.Instance.mapItemInfo);
        }
    }

    /// <summary>
    /// Weighted pick: a roll between 1 and the total weight chooses the first group whose running
    /// sum reaches it. With weights 3, 5 and 2 (total 10) a roll of 4 passes 3, stops at 8 and
    /// returns group[1]. If all weights are zero the roll is 1, nothing matches, and the empty
    /// string is returned.
    /// </summary>
    private string GenerateRefreshGruopID(System.Random random, EnumRefreshID id)
    {
        string groupID = string.Empty;
        ItemRefreshIdData data = Singleton<DataManager>.Instance.itemRefreshIdList.itemRefreshIdDict[id];
        int weight = 0;
        for (int i = 0; i < data.weight.Length; i++)
        {
            weight += data.weight[i];
        }
        int rand = random.Next(1, weight + 1);
        int weightTmp = 0;
        for (int i = 0; i < data.weight.Length; i++)
        {
            weightTmp += data.weight[i];
            if (rand <= weightTmp)
            {
                groupID = data.group[i];
                break;
            }
        }
        return groupID;
    }

    /// <summary>
    /// Uses the same weighted pick as GenerateRefreshGruopID, over the items of the chosen group;
    /// when nothing matches, no item is placed.
    /// </summary>
    private void GenerateRefrehItem(Vector3 itemPosInfo, System.Random random, int id, string groupId)
    {
        string itemId = string.Empty;
        ItemRefreshGroupData data = Singleton<DataManager>.Instance.itemRefreshGroupList.itemRefreshGroupDict[groupId];
        int weight = 0;
        for (int i = 0; i < data.weight.Length; i++)
        {
            weight += data.weight[i];
        }
        int rand = random.Next(1, weight + 1);
        int weightTmp = 0;
        for (int i = 0; i < data.weight.Length; i++)
        {
            weightTmp += data.weight[i];
            if (rand <= weightTmp)
            {
                itemId = data.item[i];
                break;
            }
        }
        if (itemId != string.Empty)
        {
            PutItemToMapLoc(itemPosInfo, id, itemId);
        }
    }

    /// <summary>
    /// The amount comes from the item data: skill items use var2, with "-1" read as 1; armor uses
    /// var1; everything else uses 1. An id that is already in mapCellDict is not registered a
    /// second time.
    /// </summary>
    private void PutItemToMapLoc(Vector3 itemPosInfo, int id, string itemId)
    {
        GameObject item = ObjectPool.GetGameObject("Prefabs/Icon/Goods", goodsRoot.gameObject);
        ItemData itemData = Singleton<DataManager>.Instance.itemDataList.itemDict[itemId];
        int num = 1;
        if (itemData.type == EnumItemType.Skill)
        {
            num = int.Parse(itemData.var2 == "-1" ? "1" : itemData.var2);
        }
        else if (itemData.type == EnumItemType.Armor)
        {
            num = itemData.var1;
        }
        item.transform.position = itemPosInfo;
        if (itemId == "grenade")
        {
            item.transform.localScale = new Vector3(2, 2, 2);
        }
        else if (itemId == "handgun")
        {
            item.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }
        else
        {
            item.transform.localScale = Vector3.one;
        }
        MapCell mapCell = item.GetComponent<MapCell>();
        mapCell.InitCellData(Singleton<DataManager>.Instance.itemDataList.itemDict[itemId], id, num, null);
        if (!mapCellDict.ContainsKey(mapCell.id))
        {
            mapCellDict.Add(mapCell.id, mapCell);
        }
    }

    /// <summary>
    /// Online play outside the guide sends the hp change to the server; AI-model and guide play
    /// apply it directly, which needs playerIndex to be present in serverPlayerActorDict.
    /// </summary>
    public void RefreshHp(int playerIndex, int skillID, int hp, string hitSTR, bool isHit = false)
    {
        if (!PlayerData.Instance.isAIModel && !PlayerData.Instance.isGuiding)
        {
            Singleton<SenderProxy>.Instance.SendRefreshHp(playerIndex, skillID, hp, hitSTR, isHit);
        }
        else
        {
            serverPlayerActorDict[playerIndex].RefreshHp(skillID, hp, hitSTR, isHit);
        }
    }

    /// <summary>
    /// Follows the same routing as RefreshHp. In local play a missing playerIndex throws
    /// KeyNotFoundException.
    /// </summary>
    public void RefreshItem(int playerIndex, string itemId, int count, int pos, bool isReplace = false)
    {
        if (!PlayerData.Instance.isAIModel && !PlayerData.Instance.isGuiding)
        {
            Singleton<SenderProxy>.Instance.SendRefreshItem(playerIndex, itemId, count, pos, isReplace);
        }
        else
        {
            serverPlayerActorDict[playerIndex].RefreshItem(itemId, count, pos, isReplace);
        }

    }

    /// <summary>
    /// For the local player, every live role this client drives first gets a stop-move message, and
    /// their positions are attached to the death message; base data is then synced and sending is
    /// switched off, so this client sends nothing after its own death.
    /// </summary>
    public void PlayerDead(int playerIndex, int killerID = 0, int skillID = 0, string hitSTR = "", string killName = "")
    {
        if (sendPlayerDeadList.Contains(playerIndex))
        {
            return;
        }
        sendPlayerDeadList.Add(playerIndex);

        if (playerIndex == localPlayerActor.roleData.id)
        {
            Dictionary<int, Vector3> localPlayerPos = GetLocalPlayerPos();
            foreach (var playerid in localPlayerPos.Keys)
            {
                Singleton<SenderProxy>.Instance.SendPlayerStopMove(playerid, localPlayerPos[playerid]);
            }
            Singleton<SenderProxy>.Instance.SendPlayerDead(playerIndex, killerID, skillID, hitSTR, killName, localPlayerPos);
            Singleton<SenderProxy>.Instance.SynPlayerBaseData(false);
            Singleton<SenderProxy>.Instance.Off();
        }
        else
        {
            // In guide play the death is played locally one frame later and ends the guide with
            // rank 1. Otherwise only a death message goes to the server.
            if (PlayerData.Instance.isGuiding)
            {
                StartCoroutine(PlayGuidingDead(playerIndex, killerID, skillID, hitSTR, killName));
            }
            else
            {
                Singleton<SenderProxy>.Instance.SendPlayerDead(playerIndex, killerID, skillID, hitSTR, killName, null);
            }
        }
    }

    private IEnumerator PlayGuidingDead(int playerIndex, int killerID = 0, int skillID = 0, string hitSTR = "", string killName = "")
    {
        yield return null;
        serverPlayerActorDict[playerIndex].PlayerDeadLoc(killerID, skillID, string.Empty, killName);
        GameResult(1, 0, 1);
    }

    /// <summary>
    /// Collects the positions of live roles that this client drives; null entries, remote roles and
    /// dead roles are skipped.
    /// </summary>
    private Dictionary<int, Vector3> GetLocalPlayerPos()
    {
        Dictionary<int, Vector3> dict = new Dictionary<int, Vector3>();
        foreach (Role role in serverPlayerActorDict.Values)
        {
            if (role == null || role.actor.isLocal == false || role.roleData.isDead)
                continue;
            dict.Add(role.roleData.id,role.myTransform.position);
        }
        return dict;
    }

    /// <summary>
    /// Volume falls off linearly with distance and reaches 0 at MapDefine.playerView. For example,
    /// with a view range of 20 a role 5 units away gives (20 - 5) / 20 = 0.75. The local player
    /// gets 1, and a null role or missing local player gets 0.
    /// </summary>
    public float GetAuidoDistanceRatio(Role player)
    {
        float ratio = 1.0f;
        if (player == null || localPlayerActor == null)
        {
            return 0;
        }
        if (player == localPlayerActor)
        {
            return ratio;
        }
        float distance = Vector3.Distance(player.transform.position, localPlayerActor.transform.position);
        if (distance > MapDefine.playerView)
        {
            distance = MapDefine.playerView;
        }
        ratio = (MapDefine.playerView - distance) / MapDefine.playerView;
        return ratio;
    }

    public void GenerateSkillBuffer(int buffID, int playerIndex, int senderPlayerID, int senderSkillID, string senderName)
    {
        Singleton<SenderProxy>.Instance.SendGenerateSkillBuffer(buffID, playerIndex, senderPlayerID, senderSkillID, senderName);
    }

    public void RemoveSkillBuffer(int playerIndex, int buffID)
    {
        Singleton<SenderProxy>.Instance.SendRemoveSkillBuffer(playerIndex, buffID);
    }

    public void RemoveDurativeHit(int playerIndex, int buffID)
    {
        Singleton<SenderProxy>.Instance.SendRemoveDurativeHit(playerIndex, buffID);
    }

    public void ShowSuperGodInfo(int killerID, string killName, int killNum)
    {
    }

    /// <summary>
    /// A count of -1 means the value is computed instead: live roles are counted, and roles with no
    /// roleData are skipped.
    /// </summary>
    public void RefreshAliveNum(int count = -1)
    {
        if (count != -1)
        {
            aliveNumText.text = count.ToString();
            return;
        }

        int aliveNum = 0;
        foreach (var role in serverPlayerActorDict.Values)
        {
            if (role.roleData == null)
                continue;
            if (!role.roleData.isDead)
                aliveNum++;
        }

        aliveNumText.text = aliveNum.ToString();
    }

    /// <summary>
    /// A count of -1 reads the local player's entry from playerKillInfoDict. If there is no entry,
    /// or no local player, the text is left unchanged.
    /// </summary>
    public void RefreshKillNumber(int count = -1)
    {
        if (count != -1)
        {
            killNumText.text = count.ToString();
            return;
        }

        if (localPlayerActor != null&&playerKillInfoDict.ContainsKey(localPlayerActor.roleData.id))
        {
            killNumText.text = playerKillInfoDict[localPlayerActor.roleData.id].ToString();
        }
    }

    /// <summary>
    /// With isReset the stored count is overwritten; otherwise count is added to it. A new index
    /// always starts at count. For example, 2 plus count 1 gives 3, while 2 with isReset and count
    /// 1 gives 1.
    /// </summary>
    public void RefreshPlayerKillInfoDict(int playerIndex, int count, bool isReset = false)
    {
        if (playerKillInfoDict.ContainsKey(playerIndex))
        {
            if (isReset)
            {
                playerKillInfoDict[playerIndex] = count;
            }
            else
            {
                playerKillInfoDict[playerIndex] += count;
            }

        }
        else
        {
            playerKillInfoDict.Add(playerIndex, count);
        }
    }

    /// <summary>
    /// Shows both the aim assist and the cancel area, then configures the assist for skillID and
    /// places it at pos.
    /// </summary>
    public void ShowSkillAssist(Vector3 pos, int skillID)
    {
        if (!skillAssist.gameObject.activeSelf)
            skillAssist.gameObject.SetActive(true);
        if (!cancelSkill.gameObject.activeSelf)
            cancelSkill.gameObject.SetActive(true);

        SkillInfoData skillInfo = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);
        skillAssist.InitSkillAssistInfo(skillInfo);
        skillAssist.transform.position = pos;
    }

    public void MoveSkillAssist(Vector3 pos)
    {
        if (skillAssist.gameObject.activeSelf)
            skillAssist.transform.position = pos;
    }

    public void HideSkillAssist()
    {
        if (skillAssist.gameObject.activeSelf)
            skillAssist.gameObject.SetActive(false);
        if (cancelSkill.gameObject.activeSelf)
            cancelSkill.gameObject.SetActive(false);
    }

    public void SkillAssistScope(Vector3 pos)
    {
        if (skillAssist.IsCanMoveScope)
        {
            skillAssist.MoveScope(pos);
        }
    }

    public Vector3 GetSkillAssistScopePosition()
    {
        return skillAssist.GetScopePosition();
    }

    /// <summary>
    /// The assist lies flat through a 90 degree tilt on x, and the role's yaw is applied negated on
    /// z. A yaw of 30 gives Euler (90, 0, -30). With isActorRotation the local actor is turned to
    /// the same rotation as well.
    /// </summary>
    public void SetSkillAssistDir(Quaternion rotation, bool isActorRotation = false)
    {
        if (isActorRotation)
        {
            localPlayerActor.actor.transform.rotation = rotation;
            skillAssist.dirParent.transform.rotation = Quaternion.Euler(90, 0, -rotation.eulerAngles.y);
        }
        else
        {
            skillAssist.dirParent.transform.rotation = Quaternion.Euler(90, 0, -rotation.eulerAngles.y);
        }
    }

    public void ShowPoisonEffect()
    {
        if (!poisonEffect.activeSelf)
            poisonEffect.SetActive(true);
    }

    public void HidePoisonEffect()
    {
        if (poisonEffect.activeSelf)
            poisonEffect.SetActive(false);
    }

    /// <summary>
    /// One ping in flight: the number SenderProxy gave it and the Time.time at which it was sent.
    /// </summary>
    private struct PingItem
    {
        public uint pingNumber;
        public float pingStartTime;
    }

    /// <summary>
    /// sendQueue holds pings that were sent and pingQueue holds round-trip samples in milliseconds;
    /// InitPingBuffer creates both with pingBufferLength.
    /// </summary>
    private QueuePlus<PingItem> sendQueue;
    private QueuePlus<int> pingQueue;
    private uint pingNumberTemp;
    /// <summary>
    /// Time.time of the last matched reply, used to measure how long no reply has arrived.
    /// </summary>
    private float lastReceiveTime;
    [SerializeField]
    private int pingBufferLength = 10;
    [SerializeField]
    private float sendInterval = 1f;
    [SerializeField]
    private int defaultPing = 34;
    /// <summary>
    /// waitOffset is in seconds, pingOffset in milliseconds, and defaultPing is the value shown
    /// while there are no samples.
    /// </summary>
    [SerializeField]
    private float waitOffset = 1f;
    [SerializeField]
    private int pingOffset = 5;

    private bool _isStartPing = false;
    private IEnumerator sendPing;

    private float _elapsedTime = 1.0f;
    private float _skillCDTime = 0;

    /// <summary>
    /// Has to run before the first ping arrives: ReceivePing and GetPingFromBuffer read the queues
    /// it creates, and GetPingInfo stays idle until _isStartPing is set. Calling it again restarts
    /// the send loop with new queues.
    /// </summary>
    public void InitPingBuffer()
    {
        sendQueue = new QueuePlus<PingItem>(pingBufferLength);
        pingQueue = new QueuePlus<int>(pingBufferLength);

        if (sendPing != null)
        {
            StopCoroutine(sendPing);
        }
        sendPing = SendPing(sendInterval);
        StartCoroutine(sendPing);
        _isStartPing = true;
    }

    private void GetPingInfo()
    {
        if (PlayerData.Instance.isGuiding)
            return;
        if (!_isStartPing)
            return;

        int millisecond = GetPingFromBuffer();
        ShowPingInfo(millisecond);
    }

    /// <summary>
    /// Sends a ping every sendInterval seconds while the component is enabled. If no reply has
    /// matched for longer than waitOffset, the silence itself is recorded as a sample: 2.5 seconds
    /// without a reply adds 2500, so the shown ping rises during an outage.
    /// </summary>
    private IEnumerator SendPing(float sendInterval)
    {
        lastReceiveTime = Time.time;
        while (this.enabled)
        {
            Singleton<SenderProxy>.Instance.SendPing(out pingNumberTemp);
            PingItem pingItem = new PingItem() { pingNumber = pingNumberTemp, pingStartTime = Time.time, };
            sendQueue.EnqueueConstraint(pingItem);
            float timeOffset = Time.time - lastReceiveTime;
            if (timeOffset > waitOffset)
            {
                pingQueue.EnqueueConstraint((int)(timeOffset * 1000));
            }
            yield return new WaitForSeconds(sendInterval);
        }
    }

    /// <summary>
    /// Only a number still held in sendQueue counts. The sample is the time since that ping was
    /// sent, and a reply with an unknown number is ignored.
    /// </summary>
    public void ReceivePing(uint number)
    {
        foreach (PingItem item in sendQueue)
        {
            if (item.pingNumber == number)
            {
                float millisecond = (Time.time - item.pingStartTime) * 1000;
                pingQueue.EnqueueConstraint((int)millisecond);
                lastReceiveTime = Time.time;
                break;
            }
        }
    }

    /// <summary>
    /// Integer average of the samples: 40, 50 and 61 give 151 / 3 = 50. With no samples defaultPing
    /// is returned.
    /// </summary>
    private int GetPingFromBuffer()
    {
        int sum = 0;
        if (pingQueue.Count <= 0)
        {
            return defaultPing;
        }

        foreach (int ping in pingQueue)
        {
            sum += ping;
        }

        return sum / pingQueue.Count;
    }

    private int lastPing;
    private int lastPingUI;
    /// <summary>
    /// Values are capped at 10000, and a change smaller than pingOffset from the last shown value
    /// is ignored to stop flicker. The text is updated on every accepted change, but the colour and
    /// sprite change only when the band changes: under 100, 100 to 150, or above 150.
    /// </summary>
    private void ShowPingInfo(int millisecond)
    {
        int m = millisecond;
        if (m > 10000)
        {
            m = 10000;
        }

        if (Math.Abs(m - lastPing) < pingOffset)
            return;

        lastPing = m;
        pingLabelText.text = m + "ms";
        if (m < 100)
        {
            if (lastPingUI == 1)
                return;
            lastPingUI = 1;
            pingLabelText.color = Color.green;
            pingIcon.sprite = ObjectPool.GetPrefab<Sprite>("UI/ugui/Ping/icon_ping_green");
        }
        else if (m >= 100 && m <= 150)
        {
            if (lastPingUI == 2)
                return;
            lastPingUI = 2;
            pingLabelText.color = new Color(1, 120 / 255f, 0);
            pingIcon.sprite = ObjectPool.GetPrefab<Sprite>("UI/ugui/Ping/icon_ping_yellow");
        }
        else
        {
            if (lastPingUI == 3)
                return;
            lastPingUI = 3;
            pingLabelText.color = new Color(1, 49 / 255f, 49 / 255f);
            pingIcon.sprite = ObjectPool.GetPrefab<Sprite>("UI/ugui/Ping/icon_ping_red");
        }
    }

    private void NetDisconnect(ID_BUTTON buttonID)
    {
    }

    /// <summary>
    /// Destroy here receives the PlayerActor component, so the component is removed and its
    /// GameObject stays. Disabling this component stops Update and ends the send-ping loop. The
    /// 5-second disconnect runs on ReceiverProxy's coroutine runner, so the sockets close even
    /// though this component is off.
    /// </summary>
    public void FightEnd(int rank, int gold, int killCount, string killName)
    {
        Singleton<SenderProxy>.Instance.SynPlayerBaseData(false);
        Singleton<SenderProxy>.Instance.Off();
        Destroy(localPlayerActor);
        enabled = false;
        GameResult(rank, gold, killCount, killName);
        Singleton<MapStateManager>.Instance.currentMapStateItem.state = MapState.FightEnd;
        Singleton<MapStateManager>.Instance.currentMapStateItem.disconnectHandler = DisconnectedAfterFightHandler;
        Singleton<ReceiverProxy>.Instance.StartCoroutine(AutoDisconnectedAfterFight(5));
    }

    /// <summary>
    /// Closes the sockets and stops the heartbeat after the fight. Unlike CloseMapNetImmediate, it
    /// leaves NetMonitor and the player and item lists in PlayerData as they are.
    /// </summary>
    void DisconnectedAfterFightHandler()
    {
        TcpManager.Instance.Close();
        UdpManager.Instance.Close();
        Singleton<MapStateManager>.Instance.StopMapHeart();
        UdpManager.Instance.ClearBuffer();
        TcpManager.Instance.ClearBuffer();
    }

    IEnumerator AutoDisconnectedAfterFight(float delay)
    {
        yield return new WaitForSeconds(delay);
        DisconnectedAfterFightHandler();
    }

    /// <summary>
    /// Stops run and background sound and opens the result panel; guide play reports a room of 2
    /// instead of roomSumNum.
    /// </summary>
    public void GameResult(int rank, int gold, int killCount, string killName="")
    {
        SoundManager.Instance.StopAudioPlayerRunSFX();
        SoundManager.Instance.StopAuioBGM();

        if (rank == 1)
            isWin = true;
        else
            isWin = false;
        this.rank = rank;
        uiGameResult.gameObject.SetActive(true);
        if (!PlayerData.Instance.isGuiding)
        {
            uiGameResult.InitGameResult(isWin, rank, killCount, gold, PlayerData.Instance.roomSumNum,killName);
        }
        else
        {
            uiGameResult.InitGameResult(isWin, rank, killCount, gold, 2, killName);
        }
       
    }

    private void ShowGameReslut(int gold)
    {
    }

    /// <summary>
    /// killInfoQuene holds texts that Update shows one per second.
    /// </summary>
    Queue<string> killInfoQuene = new Queue<string>();
    Queue<string> superGodQuene = new Queue<string>();

    public void ShowKillInfo(string killContent)
    {
        killInfoQuene.Enqueue(killContent);
    }

    void DelayShowKillInfo(string killContent)
    {
        GameObject killInfo = UITools.AddChild(killTipsRoot, killInfoPrefab);
        Text killInfoLabel = killInfo.GetComponent<Text>();
        killInfoLabel.text = killContent;
        killInfoLabel.gameObject.SetActive(true);
        killInfoLabelQuene.Enqueue(killInfo);
    }

    /// <summary>
    /// While a delayed call is pending the flag blocks another one, so at most one
    /// DelayShowSuperGod is scheduled; that call clears the flag and checks the queue again.
    /// </summary>
    private bool isShowSuperGold = false;
     private void ShowSuperGod()
    {
        if (superGodQuene.Count > 0 && !isShowSuperGold)
        {
            isShowSuperGold = true;
            Invoke("DelayShowSuperGod", 3);
        }
    }

    private void DelayShowSuperGod()
    {
        isShowSuperGold = false;
        ShowSuperGod();
    }


    public void HideKillInfo()
    {
        Destroy(killInfoLabelQuene.Dequeue());
    }

    /// <summary>
    /// A pickup of an item already held adds to its count, capped at var1 for armor and at stack
    /// for everything else: holding 2 of a stack-3 item and picking up 2 gives 3. At or above
    /// stack, only armor offers a replacement, and other items stay on the map.
    /// </summary>
    public void SetWeaponIcon(MapCell mapCell)
    {
        ItemData data = mapCell.itemData;
        int num = mapCell.num;
        //武器、技能：有没有stack
        if (localPlayerActor.roleData.uiButtonDict.ContainsKey(data.id))
        {
            if (localPlayerActor.roleData.itemNumDict[data.id] >= data.stack)
            {
                if (data.type == EnumItemType.Armor)
                {
                    ReplaceWeaponIcon(data.id, localPlayerActor.roleData.Durability, mapCell);
                }
            }
            else
            {
                int partNum = localPlayerActor.roleData.itemNumDict[data.id] + num;
                if (data.type == EnumItemType.Armor)
                {
                    if (partNum > data.var1)
                    {
                        partNum = data.var1;
                    }
                }
                else
                {
                    if (partNum > data.stack)
                    {
                        partNum = data.stack;
                    }
                }
                int pos = localPlayerActor.roleData.GetItemPos(data.id);
                RefreshItem(localPlayerActor.roleData.id, data.id, partNum, pos);
                RemoveItemToMap(mapCell.id);
            }
        }
        else
        {
            // data.pos lists the candidate slots, separated by commas. The item goes into the
            // first empty slot: with "1,2", slot 1 filled and slot 2 empty, it lands in slot 2. If
            // every candidate slot is full, a replacement is offered for the item in each slot.
            bool needReplace = true;
            int[] pos = Array.ConvertAll<string, int>(data.pos.Split(','), s => int.Parse(s));
            foreach (var p in pos)
            {
                if (localPlayerActor.roleData.weaponIconStateDict[p] == string.Empty)
                {
                    RefreshItem(localPlayerActor.roleData.id, data.id, num, p);
                    needReplace = false;
                    RemoveItemToMap(mapCell.id);
                    break;
                }
            }
            if (needReplace)
            {
                foreach (var p in pos)
                {
                    string replaceItemID = localPlayerActor.roleData.weaponIconStateDict[p];
                    if (data.type == EnumItemType.Armor)
                    {
                        ReplaceWeaponIcon(replaceItemID, localPlayerActor.roleData.Durability, mapCell);
                    }
                    else
                    {
                        ReplaceWeaponIcon(replaceItemID, localPlayerActor.roleData.itemNumDict[replaceItemID], mapCell);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Nothing happens when itemID has no button, which includes a slot holding the empty string.
    /// </summary>
    public void ReplaceWeaponIcon(string itemID, int num, MapCell mapCell)
    {
        if (localPlayerActor.roleData.uiButtonDict.ContainsKey(itemID))
        {
            localPlayerActor.roleData.uiButtonDict[itemID].SetReplaceWeaponInfo(itemID, num, mapCell);
        }
    }

    /// <summary>
    /// Puts the local actor into the CURE action, shows the item's model and starts the cure timer;
    /// HideCureInfo or InterruptionSupply undo this.
    /// </summary>
    public void ShowCureInfo(string itemId, float cdTime)
    {
        localPlayerActor.actor.SetAction(EnumRoleAction.CURE);
        localPlayerActor.actor.ShowCurWeaponModel(itemId, localPlayerActor.roleData.sex, false, true);
        cureInfo.gameObject.SetActive(true);
        cureInfo.StartCure(cdTime, EnumLoadItemType.Cure);
    }

    public void ShowLoadBoxInfo(string itemId, float cdTime, Action handleOpenBox)
    {
        cureInfo.gameObject.SetActive(true);
        cureInfo.StartLoadBox(cdTime, EnumLoadItemType.Box, handleOpenBox);
    }

    public void HideCureInfo()
    {
        cureInfo.gameObject.SetActive(false);

        if (localPlayerActor != null && localPlayerActor.actor != null)
        {
            localPlayerActor.actor.HideCurWeaponModel();
        }
    }

    public void ShowHouseSpotLight()
    {

    }

    public void HideHouseSpotLight()
    {

    }

    /// <summary>
    /// 断开重连
    /// </summary>
    public void ShowNetReconnected()
    {
        netReconnectedText.text = Localization.Get("IDS_DES_DISCONNECTED");
        netReconnected.gameObject.SetActive(true);
    }
    public void HideNetReconnected()
    {
        netReconnectedText.text = Localization.Get("IDS_DES_RECONNECTED");
        StartCoroutine(DelayHideNetReconnected());
    }
    IEnumerator DelayHideNetReconnected()
    {
        yield return new WaitForSeconds(1f);
        netReconnected.gameObject.SetActive(false);
    }

    public void UMSetCurUseWeaponData(string itemID)
    {
        //膨胀武器数据
        if (umWeaponUseDict.ContainsKey(itemID))
        {
            ++umWeaponUseDict[itemID];
        }
        else
        {
            umWeaponUseDict.Add(itemID, 1);
        }
    }

    public void UMSetCurHitData(string itemID)
    {
        //膨胀武器数据
        if (umHitDict.ContainsKey(itemID))
        {
            ++umHitDict[itemID];
        }
        else
        {
            umHitDict.Add(itemID, 1);
        }
    }
    /// <summary>
    /// The two checks are independent: a running cure timer is interrupted, and an actor whose
    /// action is between CURE and CURE_END is sent back to IDLE and has its cure UI hidden. The
    /// range check depends on the enum order of those values.
    /// </summary>
    public void InterruptionSupply()
    {
        //进行被打断的操作
        if (cureInfo.isRunning && cureInfo.type == EnumLoadItemType.Cure)
        {
            localPlayerActor.actor.SetAction(EnumRoleAction.IDLE);
            cureInfo.InterruptionSupply();
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.StopAudioSFX();
            }
        }

        if (localPlayerActor.actor.curAction >= EnumRoleAction.CURE && localPlayerActor.actor.curAction <= EnumRoleAction.CURE_END)
        {
            localPlayerActor.actor.SetAction(EnumRoleAction.IDLE);
            HideCureInfo();
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.StopAudioSFX();
            }
        }
    }

    /// <summary>
    /// Unlike InterruptionSupply it interrupts without checking that a box load is running.
    /// </summary>
    public void InterruptionLoadBox()
    {
        cureInfo.InterruptionSupply();
        localPlayerActor.actor.SetAction(EnumRoleAction.IDLE);
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.StopAudioSFX();
        }
    }

    public bool IsSupplying()
    {
        return cureInfo.isRunning;
    }

    /// <summary>
    /// Builds the die-box contents. fist, roll and items with no count are skipped. Armor becomes
    /// one entry whose n is the durability, and only if that is above 0. Skill items become one
    /// entry per unit. Other items become one entry with their full count. A box is dropped only if
    /// at least one entry was written.
    /// </summary>
    public void DropBoxMasterClient(int playerIndex, Vector3 pos, Dictionary<string, EncryptInt> itemNumDict, int durability)
    {
        Hashtable json = new Hashtable();
        Hashtable item = new Hashtable();

        int index = 0;
        bool hadItem = false;
        foreach (string itemID in itemNumDict.Keys)
        {
            if (itemID == "fist" || itemID == "roll")
            {
                continue;
            }
            if ((int)itemNumDict[itemID] <= 0)
            {
                continue;
            }
            if (Singleton<DataManager>.Instance.itemDataList.itemDict[itemID].type == EnumItemType.Armor && durability > 0)
            {
                Hashtable itemJson = new Hashtable();
                itemJson["id"] = itemID;
                itemJson["n"] = durability;
                item.Add(index, itemJson);
                hadItem = true;
                ++index;
            }
            else if (Singleton<DataManager>.Instance.itemDataList.itemDict[itemID].type == EnumItemType.Skill)
            {
                // For example, three units of a skill item take entries 0, 1 and 2 with n 1 each,
                // and a following non-skill item with count 2 takes entry 3 with n 2.
                for (int i = 0; i < (int)itemNumDict[itemID]; i++)
                {
                    Hashtable itemJson = new Hashtable();
                    itemJson["id"] = itemID;
                    itemJson["n"] = 1;
                    item.Add(index, itemJson);
                    hadItem = true;
                    ++index;
                }
            }
            else if (Singleton<DataManager>.Instance.itemDataList.itemDict[itemID].type != EnumItemType.Armor)
            {
                Hashtable itemJson = new Hashtable();
                itemJson["id"] = itemID;
                itemJson["n"] = (int)itemNumDict[itemID];
                item.Add(index, itemJson);
                hadItem = true;
                ++index;
            }
        }
        json["item"] = item;

        if (hadItem)
        {
            string itemJson = FCJson.jsonEncode(json);
            DropSkillMasterClientRPC(playerIndex, "die_box", pos, 1, itemJson);
        }
    }


    public void DropReplaceWeapon(Vector3 pos,string itemId,int num)
    {
        DropSkillMasterClientRPC(localPlayerActor.roleData.id, itemId, pos, num);
    }

    /// <summary>
    /// A rifle cancel also restores the camera stretch and removes the sniper infrared; every skill
    /// clears action separation, hides the weapon model, returns to IDLE and hides the aim assist.
    /// </summary>
    public void OnCancelSkill(int skillID)
    {
        if (skillID == (int)EnumSkillType.SkillRifle)
        {
            RestoreCameraStretch();
            localPlayerActor.RemoveSniperInfrared();
        }

        localPlayerActor.actor.ClearActionSeparation();

        localPlayerActor.actor.HideCurWeaponModel();

        localPlayerActor.actor.SetAction(EnumRoleAction.IDLE);

        HideSkillAssist();
    }

    /// <summary>
    /// Sets isShoot, which Update clears again after 0.3 seconds.
    /// </summary>
    public void OnPlaySkill(SkillInfoData skillInfo, Vector3 joyDir)
    {
        SkillManager.Instance.isShoot = true;

        if (skillInfo.id == (int)EnumSkillType.SkillRifle)
        {
            cameraStretch.StopStretch();
            localPlayerActor.roleData.sniperRange = skillAssist.SniperRanage();
            // The expression reduces to sniperRange / speed, the time the shot needs to cover the
            // chosen range: a range of 30 at speed 60 restores the camera after 0.5 seconds.
            float releaseTime = (float)localPlayerActor.roleData.sniperRange / (skillInfo.atkDistance) *  (skillInfo.atkDistance /skillInfo.speed);
            StartCoroutine(DelayRestoreCameraStretch(releaseTime));

            localPlayerActor.RemoveSniperInfrared();
        }
        else if (skillInfo.id == (int)EnumSkillType.Grenade)
        {
            // A grenade thrown with no separated action running skips separation.
            if (localPlayerActor.actor.SeparationAction == EnumRoleAction.NONE)
            {
                localPlayerActor.actor.isSkipSeparation = true;
            }
        }

        localPlayerActor.roleData.skillID = skillInfo.id;
        localPlayerActor.roleData.scopePosition = GetSkillAssistScopePosition();
        localPlayerActor.ReadyOpenFire(joyDir);

        //释放行为：隐藏辅助UI
        if (skillInfo.id != 3008 && skillInfo.id != 3007 && skillInfo.id  != 3009)
        {
            
            localPlayerActor.actor.ClearActionSeparation();
        
            HideSkillAssist();
        }
    }

    IEnumerator DelayRestoreCameraStretch(float time)
    {
        yield return new WaitForSeconds(time);
        RestoreCameraStretch();
    }


    public void DoAirdropLogic(int id, Vector3New airdropPos, Vector3New startFlyPos, Vector3New endFlyPos)
    {
        airDropManager.StartAirdrop(id, airdropPos, startFlyPos, endFlyPos);
    }

    public void CreateAirdrop(int airDropID, int id, string itemId, int num, string itemJson = "")
    {
        airDropManager.CreateAirdrop(airDropID, id, itemId, num, itemJson);
    }

    public void OpenAirDrop(int airDropID)
    {
        airDropManager.OpenAirDrop(airDropID);
    }

    public void ShowActionLabel(EnumRoleAction action)
    {
    }

    /// <summary>
    /// Picks a spot uniformly from the current grass list, and falls back to Vector3.zero when the
    /// list is empty.
    /// </summary>
    public Vector3 GetRandomInGrassPos()
    {
        if (grassPosSlots.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, grassPosSlots.Count);
            return grassPosSlots[index].transform.position;
        }
        else
        {
            return Vector3.zero;
        }
    }

    /// <summary>
    /// Squares distance before the call because GetSafeRegionPos compares squared lengths. With
    /// distance 10, a spot 8 units away (64 against 100) is kept. Each call can only shrink the
    /// list, since it filters the current list and not the full set under aiPlayerPosRoot.
    /// </summary>
    public void SetGrassPosSlots(Vector3 pos, float distance)
    {
        List<PlayerBirthInfo> posSlots = GetSafeRegionPos(grassPosSlots, pos, distance * distance);
        grassPosSlots = posSlots;
    }

    /// <summary>
    /// distance must already be squared: it is compared against sqrMagnitude. The input list is not
    /// changed, and a new list is returned.
    /// </summary>
    public List<PlayerBirthInfo> GetSafeRegionPos(List<PlayerBirthInfo> list, Vector3 pos, float distance)
    {
        List<PlayerBirthInfo> safeRegionPos = new List<PlayerBirthInfo>();
        for (int i = 0; i < list.Count; i++)
        {
            if ((pos - list[i].transform.position).sqrMagnitude <= distance)
            {
                safeRegionPos.Add(list[i]);
            }
        }

        return safeRegionPos;
    }
}
