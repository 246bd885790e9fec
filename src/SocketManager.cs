/*
 * Keeps one TCP connection to a server, with framed messages in both directions and a ping-based
 * liveness check. Connect resolves the host and waits up to 5 seconds. On success three background
 * threads run: one drains the send queue to the socket, one reads bytes, cuts them into frames and
 * queues them in netMessageDataQueue for other code to consume, and one queues a ping every 3
 * seconds. Any failure goes through OnConnectFail to _close, which stops the threads, drops the
 * socket and moves unsent messages to an offline queue; after a reconnect, SendOffLineData puts
 * them back in line.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using ProtoCode;
using ProtoBuf;

public class SocketManager
{
    private static SocketManager _instance;
    public static SocketManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SocketManager();
            }
            return _instance;
        }
    }
    
    private string _currIP;
    private int _currPort;
    private bool _isConnected;

    private Socket _clientSocket;
    private Thread _receiveThread;
    private Thread _sendThread;
    private Thread _pingThread;

    public bool _isNetError = false;

    private bool _isReConnect = false;

    public bool isReConnecting = false;
    /// <summary>
    /// Raised when a reconnect's connection succeeds; this class never lowers it.
    /// </summary>
    public bool isReConnectSucessful = false;

    private DataBuffer _databuffer = new DataBuffer(1024);
    private byte[] _tmpReceiveBuff = new byte[4096];

    private SocketData _socketData = new SocketData();

    /// <summary>
    /// Messages that were still unsent when the link closed, kept in order until SendOffLineData
    /// requeues them.
    /// </summary>
    private Queue<SocketData> _offLineDataQuene = new Queue<SocketData>();
    private Queue<SocketData> _netSendDataQuene = new Queue<SocketData>();
    public Queue<Event_NetMessageData> netMessageDataQueue = new Queue<Event_NetMessageData>();

    private bool _isSendThreadRunning = true;
    private bool _isReceiveThreadRunning = true;
    private bool _isPingThreadRunning = true;

    public UIState uiState = UIState.None;
    public enum UIState
    {
        None = 1,
        Game = 2
    }

    /// <summary>
    /// Seconds since the last ping reply, counted in steps of 3: the ping thread adds 3 per tick,
    /// and the receive thread resets it to 0 when a ping frame arrives. Reaching 6, which means two
    /// ticks with no reply, fails the link.
    /// </summary>
    private int _pingTime = 0;

    public bool IsConnceted
    {
        get { return _isConnected; }
    }

    // socket write & read thread
    // One close at a time: a failing thread closes too, while the main thread does.
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    private void _close()
    {
        // The run flags are cleared first so that a loop still running exits on its next check.
        // A thread closing the link is not aborted: it finishes the close and leaves its loop.
        _isConnected = false;
        _isSendThreadRunning = false;
        _isReceiveThreadRunning = false;
        _isPingThreadRunning = false;
        _pingTime = 0;
        try
        {
            if (_receiveThread != null && _receiveThread != Thread.CurrentThread)
            {
                _receiveThread.Abort();
            }
        }
        catch (ThreadAbortException e)
        {
        }

        try
        {
            if (_sendThread != null && _sendThread != Thread.CurrentThread)
            {
                _sendThread.Abort();
            }
        }
        catch (ThreadAbortException e)
        {
        }
        
        try
        {
            if (_pingThread != null && _pingThread != Thread.CurrentThread)
            {
                _pingThread.Abort();
            }
        }
        catch (ThreadAbortException e)
        {
        }
        if (_clientSocket != null)
        {
            try
            {
                // Shutdown and Close sit in separate try blocks, so a failed shutdown on an
                // already broken socket still closes it.
                _clientSocket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception e)
            {
            }
            try
            {
                _clientSocket.Close();
            }
            catch (Exception e)
            {
            }
            _clientSocket = null;
        }
        // A frame cut off by the drop is not joined to the next link's bytes.
        _databuffer = new DataBuffer(1024);

        // Unsent messages are kept for resending, but pings are dropped because the ping thread
        // sends fresh ones after reconnect. Messages kept by an earlier close (a reconnect that
        // failed) stay ahead of them.
        lock (_netSendDataQuene)
        {
            while (_netSendDataQuene.Count > 0)
            {
                SocketData nextData = _netSendDataQuene.Dequeue();
                if(nextData._protocallType!=ProtocolCommand.protobuf_Ping)
                {
                    _offLineDataQuene.Enqueue(nextData);
                }
            }
            _netSendDataQuene.Clear();
        }
        lock (netMessageDataQueue)
        {
            // Received messages not yet consumed are discarded along with the old link.
            netMessageDataQueue.Clear();
        }
    }

    public void ReConnect()
    {
        // The close comes first because Connect does nothing while IsConnceted is true. The
        // address and port stored by the last Connect are reused, and the true flag makes a
        // success raise isReConnectSucessful.
        _close();
        Connect(_currIP, _currPort, true);
    }

    //连接服务器
    private void OnConnet()
    {
        try
        {
            // The family of the first resolved address chooses the socket type, while BeginConnect
            // gets every address. An empty result makes ipAddress[0] throw, which ends in
            // OnConnectFail like a failed lookup.
            IPAddress[] ipAddress = Dns.GetHostAddresses(_currIP);
            if (ipAddress[0].AddressFamily == AddressFamily.InterNetworkV6)
            {
                _clientSocket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
            }
            else
            {
                _clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            }

            IAsyncResult result = _clientSocket.BeginConnect(ipAddress, _currPort, OnConnectSucess, _clientSocket);

            // Blocks the caller for up to 5000 ms; if the connect has not finished by then, the
            // link is closed as timed out.
            bool success = result.AsyncWaitHandle.WaitOne(5000, true);
            if (!success)
            {
                OnConnectOutTime();
            }
        }
        catch (Exception e)
        {
            OnConnectFail();
            UnityEngine.Debug.LogError("OnConnet exception:" + e.ToString());
        }
    }

    //连接成功的回调
    private void OnConnectSucess(IAsyncResult iar)
    {
        try
        {
            var myclient = (Socket)iar.AsyncState;
            // Runs on the async callback thread; EndConnect throws if the connect failed, which
            // leads to OnConnectFail.
            myclient.EndConnect(iar);

            // If the link is already up, no second set of threads is started.
            if (IsConnceted == true)
            {
                return;
            }

            StartSocket();

            if (_isReConnect)
            {
                isReConnectSucessful = true;
                _isReConnect = false;
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("[OnConnectSucess] ex:" + e.ToString());
            OnConnectFail();
        }
    }

    private void StartSocket()
    {
        // The run flags are set before the threads start, because a previous _close left them
        // false and the loops would exit at once; _isConnected is set last.
        _pingTime = 0;
        _isSendThreadRunning = true;
        _isReceiveThreadRunning = true;
        _isPingThreadRunning = true;
        _receiveThread = new Thread(OnReceiveSocket);
        _receiveThread.IsBackground = true;
        _receiveThread.Start();
        _sendThread = new Thread(OnSendSocket);
        _sendThread.IsBackground = true;
        _sendThread.Start();

        _pingThread = new Thread(OnPing);
        _pingThread.IsBackground = true;
        _pingThread.Start();
        _isConnected = true;
    }

    private void OnConnectOutTime()
    {
        // Setting _isNetError here makes any later OnConnectFail return at once.
        _isNetError = true;
        _close();
    }

    //连接失败的回调
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void OnConnectFail()
    {
        // Several threads can fail at the same moment, and this guard (checked and set under the
        // lock) makes only the first of them close the link. _isNetError is never cleared in this
        // class, so later failures are ignored until it is reset from outside.
        if (_isNetError)
        {
            return;
        }

        _isNetError = true;
        _close();
    }

    private void _onSendMsg(IAsyncResult asyncSend)
    {
        try
        {
            var myclient = (Socket)asyncSend.AsyncState;
            // Completes an asynchronous send begun with this method as the callback; errors are
            // only logged.
            myclient.EndSend(asyncSend);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("send msg exception:" + e.StackTrace);
        }
    }

    private void OnPing()
    {
        while (_isPingThreadRunning)
        {
            // The counter is checked before the ping is sent. The first tick gives 3 and sends a
            // ping; the second gives 6 and fails the link, unless a reply reset the counter in
            // between.
            Thread.Sleep(3000);
            _pingTime += 3;
            if(_pingTime == 6)
            {
                OnConnectFail();
                break;
            }
            // A socket that is no longer connected ends the loop without a failure call; the
            // receive thread reports that case.
            if (!_clientSocket.Connected)
                break;
            C2SPING ping = new C2SPING();
            // The ping goes through the ordinary send queue, so it waits behind any messages
            // queued before it.
            Instance.SendMessage(ProtocolCommand.protobuf_Ping, ping);
        }
    }

    //发送
    private void OnSendSocket()
    {
        while (_isSendThreadRunning)
        {
            // Leaves the loop without closing; the receive and ping threads are the ones that call
            // OnConnectFail.
            if (_clientSocket.Connected == false)
            {
                _isConnected = false;
                break;
            }

            try
            {
                lock (_netSendDataQuene)
                {
                    // One message is sent per pass, and the queue stays locked for the whole send,
                    // so SendMessage callers wait while a send is in progress.
                    if (_netSendDataQuene.Count > 0)
                    {
                        byte[] requestData = SocketDataToBytes(_netSendDataQuene.Dequeue());
                        _clientSocket.Send(requestData);
                    }
                }
            }
            catch (Exception e)
            {
                // A thread closed on purpose (aborted) leaves the link alone: it may already be a new one.
                if (e is ThreadAbortException)
                    break;
                UnityEngine.Debug.LogError(string.Format("[SocketManager] OnSendSocket error: {0}. Disconnect it.", e.Message));
                OnConnectFail();
                break;
            }
        }
    }

    //接收
    private void OnReceiveSocket()
    {
        while (_isReceiveThreadRunning)
        {
            if (_clientSocket.Connected == false)
            {
                _isConnected = false;
                OnConnectFail();
                break;
            }

            try
            {
                // Blocks until bytes arrive, reading at most 4096 per call.
                int length = _clientSocket.Receive(_tmpReceiveBuff);
                
                // Zero bytes: the server closed the link.
                if (length <= 0)
                {
                    OnConnectFail();
                    break;
                }

                // DataBuffer joins successive reads, so one read may yield several frames, or none
                // while a frame is still partial.
                _databuffer.AddBuffer(_tmpReceiveBuff, length);

                while (_databuffer.GetData(out _socketData))
                {
                    Event_NetMessageData e = new Event_NetMessageData();
                    e._eventType = _socketData._protocallType;
                    e._eventData = _socketData._data;

                    lock (netMessageDataQueue)
                    {
                        // Ping replies are not handed on; they only reset the liveness counter.
                        if(e._eventType!=ProtocolCommand.protobuf_Ping)
                        {
                            netMessageDataQueue.Enqueue(e);
                        }
                        else
                        {
                            _pingTime = 0;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A thread closed on purpose (aborted) leaves the link alone: it may already be a new one.
                if (e is ThreadAbortException)
                    break;
                UnityEngine.Debug.LogError(string.Format("[SocketManager] Connection error: {0}. Disconnect it.", e.Message));
                OnConnectFail();
                break;
            }
        }
    }

    #region 数据操作

    private SocketData BytesToSocketData(ProtocolCommand _protocalType, byte[] _data)
    {
        SocketData tmpSocketData = new SocketData();
        // The length field counts the header too: a 10-byte payload gives HEAD_LEN + 10.
        tmpSocketData._buffLength = Constants.HEAD_LEN + _data.Length;
        tmpSocketData._dataLength = _data.Length;
        tmpSocketData._protocallType = _protocalType;
        tmpSocketData._data = _data;
        return tmpSocketData;
    }

    private byte[] SocketDataToBytes(SocketData tmpSocketData)
    {
        byte[] resultBytes = new byte[tmpSocketData._buffLength];

        // The frame is the length, then the type, both big-endian, then the payload at offset
        // HEAD_LEN. Only the first HEAD_DATA_LEN and HEAD_TYPE_LEN bytes of each encoded field are
        // copied.
        byte[] dataLengthByte = BitConverterBigEndian.GetBytes(tmpSocketData._buffLength);
        byte[] dataTypeByte = BitConverterBigEndian.GetBytes((short)tmpSocketData._protocallType);
        
        Array.Copy(dataLengthByte, 0, resultBytes, 0, Constants.HEAD_DATA_LEN);
        Array.Copy(dataTypeByte, 0, resultBytes, Constants.HEAD_DATA_LEN, Constants.HEAD_TYPE_LEN);
        Array.Copy(tmpSocketData._data, 0, resultBytes, Constants.HEAD_LEN, tmpSocketData._dataLength);
        
        return resultBytes;
    }

    private byte[] DataToBytes(ProtocolCommand _protocalType, byte[] _data)
    {
        return SocketDataToBytes(BytesToSocketData(_protocalType, _data));
    }

    public static byte[] ProtoBuf_Serializer(IExtensible data)
    {
        using (MemoryStream _tempStream = new MemoryStream())
        {
            byte[] bt = null;
            Serializer.Serialize<IExtensible>(_tempStream, data);
            // The stream is rewound after writing so that the whole serialized message is read
            // back into a new array.
            _tempStream.Position = 0;
            int length = (int)_tempStream.Length;
            bt = new byte[length];

            _tempStream.Read(bt, 0, length);
            return bt;
        }
    }
    
    public static T ProtoBuf_Deserialize<T>(byte[] _data)
    {
        using (MemoryStream stream = new MemoryStream(_data))
        {
            return Serializer.Deserialize<T>(stream);
        }
    }
    #endregion

    #region 外部接口

    public void Connect(string _currIP, int _currPort, bool _isReConnect = false)
    {
        // Does nothing while connected; the parameters shadow the fields, which is why each
        // assignment uses the this. prefix.
        if (IsConnceted==false)
        {
            this._currIP = _currIP;
            this._currPort = _currPort;
            this._isReConnect = _isReConnect;
            OnConnet();
        }

    }

    public void Connect()
    {
        if (IsConnceted == false)
        {
            // Uses the public CurrIP and CurrPort, and leaves _isReConnect at whatever the last
            // call set.
            _currIP = CurrIP;
            _currPort = CurrPort;
            OnConnet();
        }
    }

    private void SendMessgeBase(ProtocolCommand _protocalType, byte[] _data)
    {
        // Only queues the message; the send thread writes it while the link is up.
        SocketData tmpSocketData = BytesToSocketData(_protocalType, _data);
        lock (_netSendDataQuene)
        {
            _netSendDataQuene.Enqueue(tmpSocketData);
        }
    }
    
    public void SendMessage(ProtocolCommand _protocalType, StreamBuffer _byteStreamBuff)
    {
        SendMessgeBase(_protocalType, _byteStreamBuff.ToArray());
    }

    public void SendMessage(ProtocolCommand _protocalType, IExtensible data)
    {
        SendMessgeBase(_protocalType, ProtoBuf_Serializer(data));
    }

    //关闭Socket
    public void Close()
    {
        _close();
    }
    
    public void SendOffLineData()
    {
        lock(_netSendDataQuene)
        {
            // Offline messages go behind anything already queued and keep their original order
            // among themselves.
            while(_offLineDataQuene.Count>0)
            {
                _netSendDataQuene.Enqueue(_offLineDataQuene.Dequeue());
            }
        }
    }

    #endregion

    /// <summary>
    /// Read only by the parameterless Connect.
    /// </summary>
    public string CurrIP = "";
    public int CurrPort = 0;
}
