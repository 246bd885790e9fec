/*
 * Keeps the client's link to a map server alive and watched. Once StartMapHeart is called,
 * FixedUpdate sends a TCP ping every _heartInterval seconds, and any ping reply from the server
 * resets the disconnect timer that LateUpdate advances. With no reply for 5 to 10 seconds the
 * shared loading panel is shown; at 10 seconds the heartbeat stops and currentMapStateItem is
 * flagged disconnected and its handler called. ConnectMap stores the address and ports so
 * ReconnectMap can close, clear and reopen both TCP and UDP links. WaitNetConnected and
 * StartUdpDetector run coroutines that wait for both links or resend UDP info each second, and
 * _isShowLoading is shared so the panel is only toggled when its state changes.
 */
using System;
using System.Collections;
using MELMEMEX.Conflict.Model;
using MELMEMEX.Conflict.NET;

public class MapStateManager : Singleton<MapStateManager> {
    /// <summary>
    /// 心跳发送间隔
    /// </summary>
    private float _heartInterval = 1;
    /// <summary>
    /// 心跳发送计时器
    /// </summary>
    private float _heartTimer = 0;

    /// <summary>
    /// 等待网络链接时的间隔
    /// </summary>
    private float _waitNetConnectedInterval = 3;

    /// <summary>
    /// 断线检测计时器
    /// </summary>
    private float _disconnectTimer = 0;
    /// <summary>
    /// 网络不佳时的间隔
    /// </summary>
    private float _badNetInterval = 5;
    /// <summary>
    /// 断线检测间隔
    /// </summary>
    private float _disconnectInterval = 10;

    /// <summary>
    /// 是否开始心跳
    /// </summary>
    private bool _isStartMapHeart;

    /// <summary>
    /// 是否显示loading界面
    /// </summary>
    private bool _isShowLoading;

    /// <summary>
    /// 当前地图状态对象
    /// </summary>
    public MapStateItem currentMapStateItem;

    /// <summary>
    /// 地图Ip
    /// </summary>
    private string _mapIp;
    /// <summary>
    /// 地图tcpPort
    /// </summary>
    private int _mapTcpPort;
    /// <summary>
    /// 地图udpPort
    /// </summary>
    private int _mapUdpPort;

    /// <summary>
    /// 是否发送udpInfo信息
    /// </summary>
    private bool _isSendUdpInfo;

    /// <summary>
    /// 心跳请求对象
    /// </summary>
    private ProtoCode.C2SPlayerPing sendPing = new ProtoCode.C2SPlayerPing();

    /// <summary>
    /// 开始心跳
    /// </summary>
    public void StartMapHeart() {
        // Both timers are zeroed so a new session gets the full 5-second grace and its first ping
        // goes out one interval later.
        _isStartMapHeart = true;
        _heartTimer = 0;
        _disconnectTimer = 0;
    }

    /// <summary>
    /// 停止心跳
    /// </summary>
    public void StopMapHeart() {
        // With the flag cleared, both update methods return at once, so no pings are sent and no
        // disconnect can fire.
        _isStartMapHeart = false;
        _heartTimer = 0;
        _disconnectTimer = 0;
    }

    /// <summary>
    /// Registered on enable and removed on disable with the same method, so replies reset the timer
    /// only while this component is active.
    /// </summary>
    void OnEnable() {
        // 注册服务器心跳返回监听
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_PlayerPing, CallBack_Protobuf_PlayerPing);
    }
    void OnDisable() {
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_PlayerPing, CallBack_Protobuf_PlayerPing);
    }

    /// <summary>
    /// 收到服务器回应心跳
    /// </summary>
    /// <param name="_data"></param>
    void CallBack_Protobuf_PlayerPing(byte[] _data) {
        // Any ping reply counts as proof of life; the payload is not read.
        _disconnectTimer = 0;
    }

    /// <summary>
    /// The heartbeat runs on the fixed step, while disconnect detection uses frame time in
    /// LateUpdate.
    /// </summary>
    private void FixedUpdate() {
        UpdateHeartTimer(UnityEngine.Time.fixedDeltaTime);
    }

    void LateUpdate() {
        UpdateDisconnectTimer(UnityEngine.Time.deltaTime);
    }

    /// <summary>
    /// 更新心跳计时器
    /// </summary>
    private void UpdateHeartTimer(float deltaTime) {
        if (!_isStartMapHeart) {
            return;
        }

        // Example: with fixedDeltaTime 0.02, the timer reaches 1 after 50 steps, a ping is sent
        // and the timer restarts at 0, dropping any remainder.
        _heartTimer = _heartTimer + deltaTime;
        if (_heartTimer >= _heartInterval) {
            _heartTimer = 0;
            TcpManager.Instance.SendMessage(ProtocolCommand.protobuf_PlayerPing, sendPing);
        }
    }

    /// <summary>
    /// 更新断线计时器
    /// </summary>
    private void UpdateDisconnectTimer(float deltaTime) {
        if (!_isStartMapHeart) {
            return;
        }

        // 如果deltaTime大于1秒，那么直接加1秒，防止暂停时长时间加计时器造成的断线
        if (deltaTime > 1f) {
            deltaTime = 1f;
        }
        _disconnectTimer += deltaTime;
        // Three bands: under 5 s the panel is hidden, 5 to under 10 s it is shown, and 10 s or
        // more ends the session. Example: replies stop, the timer reaches 6.2 and the panel shows;
        // a reply then resets it to 0 and the next LateUpdate hides it.
        if (_disconnectTimer < _badNetInterval) {
            if (_isShowLoading) {
                Singleton<UIMessageBox>.Instance.loading.SetActive(false);
                _isShowLoading = false;
            }
        }
        else if (_disconnectTimer < _disconnectInterval) {
            if (!_isShowLoading) {
                Singleton<UIMessageBox>.Instance.loading.SetActive(true);
                _isShowLoading = true;
            }
        }
        else {
            // 停止发心跳
            _isStartMapHeart = false;
            // 隐藏loading
            Singleton<UIMessageBox>.Instance.loading.SetActive(false);
            _isShowLoading = false;
            // 单独处理断线，这样属性父类通用，可以让子类灵活处理断线情况
            currentMapStateItem.isDisconnected = true;
            if (currentMapStateItem.disconnectHandler != null) {
                currentMapStateItem.disconnectHandler();
            }
        }
    }

    /// <summary>
    /// 连接地图
    /// </summary>
    public void ConnectMap(string mapIp, int mapTcpPort, int mapUdpPort) {
        // These are kept so ReconnectMap can reuse them.
        _mapIp = mapIp;
        _mapTcpPort = mapTcpPort;
        _mapUdpPort = mapUdpPort;
        TcpManager.Instance.Connect(mapIp, mapTcpPort, false);
        UdpManager.Instance.Connect(mapIp, mapUdpPort, 100);
    }

    /// <summary>
    /// 重新连接地图
    /// </summary>
    public void ReconnectMap() {
        // 先断开
        TcpManager.Instance.Close();
        // Both managers are closed and their buffers cleared before reconnecting with the values
        // last given to ConnectMap; before any ConnectMap call those are null and 0.
        TcpManager.Instance.ClearBuffer();
        UdpManager.Instance.Close();
        UdpManager.Instance.ClearBuffer();
        // 再连接
        ConnectMap(_mapIp, _mapTcpPort, _mapUdpPort);
    }

    /// <summary>
    /// 等待网络链接成功
    /// </summary>
    /// <param name="connectedCallback">网络连接成功后的操作</param>
    /// <param name="disconnectedCallback">网络连接不成功后的操作</param>
    public void WaitNetConnected(Action connectedCallback, Action disconnectedCallback) {
        // The timeout is always _waitNetConnectedInterval, 3 seconds.
        StartCoroutine(WaitNetCoroutine(connectedCallback, _waitNetConnectedInterval, disconnectedCallback));
    }

    /// <summary>
    /// 使用协同程序等待链接成功
    /// </summary>
    /// <param name="connectedCallback">成功后的操作</param>
    /// <returns></returns>
    IEnumerator WaitNetCoroutine(Action connectedCallback, float timeOut, Action disconnectedCallback) {
        float time = 0;
        // Runs once per frame until both links report connected. If both are already connected, no
        // panel is shown and connectedCallback runs straight away inside StartCoroutine.
        while (!TcpManager.Instance.IsConnceted || !UdpManager.Instance.IsConnceted) {
            if (!_isShowLoading) {
                Singleton<UIMessageBox>.Instance.loading.SetActive(true);
                _isShowLoading = true;
            }

            // Example: at 60 frames per second the 3-second timeout is reached after about 180
            // frames.
            time = time + UnityEngine.Time.deltaTime;
            if (time >= timeOut) {
                // 隐藏loading
                Singleton<UIMessageBox>.Instance.loading.SetActive(false);
                _isShowLoading = false;
                // 提示超时，请重新组队匹配
                Singleton<UIMessageBox>.Instance.ShowMessageContent(EldaTec.Localization.Get("IDS_DES_CONNECTION_TIMEOUT"), MB_TYPE.MB_SCALE_TEXT, 1.3f);

                if (disconnectedCallback != null) {
                    disconnectedCallback();
                }
                // Ends the coroutine, so connectedCallback never runs after a timeout.
                yield break;
            }
            yield return null;
        }

        // 隐藏loading
        Singleton<UIMessageBox>.Instance.loading.SetActive(false);
        _isShowLoading = false;

        if (connectedCallback != null) {
            connectedCallback();
        }
    }

    /// <summary>
    /// 上报map链接状态
    /// </summary>
    public void ReportMapConnection(MapConnectionState state)
    {
        // Player and room come from PlayerData, and the state enum is sent as its int value. The
        // message goes through SocketManager, not the map's TcpManager.
        ProtoCode.C2SMapConnection info = new ProtoCode.C2SMapConnection()
        {
            playerID = PlayerData.Instance.role_mine.roleID,
            roomID = PlayerData.Instance.roomID,
            connectionFlag = (int)state
        };
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_MapConnection, info);
    }

    /// <summary>
    /// 开启Udp网络探测
    /// </summary>
    public void StartUdpDetector(bool isReconnect)
    {
        ProtoCode.C2SPlayerUdpInfo info = new ProtoCode.C2SPlayerUdpInfo()
        {
            roomID = PlayerData.Instance.roomID,
            key = PlayerData.Instance.cdKey,
            playerID = PlayerData.Instance.role_mine.roleID,
            isReconnect = isReconnect
        };
        // The flag is set before the coroutine starts. A second call without StopUdpDetector
        // starts another coroutine, and both keep sending until the flag is cleared.
        _isSendUdpInfo = true;
        StartCoroutine(SendUdpInfoCoroutine(info, 1));
    }

    /// <summary>
    /// 是否继续发送udpInfo信息
    /// </summary>
    /// <param name="request"></param>
    /// <param name="interval"></param>
    /// <returns></returns>
    IEnumerator SendUdpInfoCoroutine(ProtoCode.C2SPlayerUdpInfo request, float interval)
    {
        // The condition is checked before each send, so the first send is immediate and later ones
        // follow every interval seconds, always reusing the same request object. It stops when the
        // flag is cleared or the map state becomes Finish, taking effect at the next wake-up.
        // currentMapStateItem must be assigned here.
        while (_isSendUdpInfo && currentMapStateItem.state != MapState.Finish)
        {
            UdpManager.Instance.Send(UdpProtocolCommand.protobuf_PlayerUdpInfo, request);
            yield return new UnityEngine.WaitForSeconds(interval);
        }
    }
    /// <summary>
    /// 关闭Udp网络探测
    /// </summary>
    public void StopUdpDetector()
    {
        // The running coroutine notices this at its next check, up to one interval later.
        _isSendUdpInfo = false;
    }
}
