/*
 * Keeps one TCP connection with framed messages in both directions and counts transferred bytes.
 * Connect resolves the host and waits up to 5 seconds. On success, one background thread drains
 * the send queue to the socket, and another cuts received bytes into frames and queues them in
 * netMessageDataQueue for other code. A read failure or a closed connection on the receive thread
 * goes through OnConnectFail to _close. Messages still queued for sending stay in the queue across
 * a close until ClearBuffer or ChangePhotonRegion empties it.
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

public class TcpManager
{
    private static TcpManager _instance;
    public static TcpManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TcpManager();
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

    /// <summary>
    /// Set on every failure or timeout and never cleared in this class.
    /// </summary>
    public bool _isNetError = false;

    private bool _isReConnect = false;

    /// <summary>
    /// Raised after a successful reconnect and never lowered in this class.
    /// </summary>
    public bool isReConnectSucessful = false;

    /// <summary>
    /// Each holds the size of the latest single send or receive plus 40 bytes for the TCP and IP
    /// headers, not a running total: a 100-byte send leaves 140.
    /// </summary>
    private long _sendCount = 0;
    private long _receiveCount = 0;

    public long GetUploadByte()
    {
        return _sendCount;
    }

    public long GetDownloadByte()
    {
        return _receiveCount;
    }

    /// <summary>
    /// Resets both counters and empties both queues, so unsent and unconsumed messages are lost.
    /// </summary>
    public void ClearBuffer()
    {
        _sendCount = 0L;
        _receiveCount = 0L;
        lock(_netSendDataQuene)
        {
            _netSendDataQuene.Clear();
        }
        lock (netMessageDataQueue)
        {
            netMessageDataQueue.Clear();
        }
    }

    private DataBuffer _databuffer = new DataBuffer(1024);
    /// <summary>
    /// Receive scratch space reused on every read; only the first length bytes of each read are
    /// passed on.
    /// </summary>
    private byte[] _tmpReceiveBuff = new byte[4096];

    private SocketData _socketData = new SocketData();

    private Queue<SocketData> _netSendDataQuene = new Queue<SocketData>();
    public Queue<Event_NetMessageData> netMessageDataQueue = new Queue<Event_NetMessageData>();

    /// <summary>
    /// Added to every counted transfer as the 20-byte TCP and IP header sizes.
    /// </summary>
    private int _tcpHead = 20;
    private int _ipHead = 20;

    private bool _isSendThreadRunning = true;
    private bool _isReceiveThreadRunning = true;

    public bool IsConnceted
    {
        get { return _isConnected; }
    }

    // socket write & read thread
    // One close at a time: a failing receive thread closes too, while the main thread does.
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    private void _close()
    {
        // Thread references are set to null after the abort, so a repeated close finds nothing
        // left to stop. The receive thread closing the link is not aborted: it finishes the close
        // and leaves its loop.
        _isConnected = false;
        _isSendThreadRunning = false;
        _isReceiveThreadRunning = false;
        try
        {
            if (_receiveThread != null)
            {
                if (_receiveThread != Thread.CurrentThread)
                    _receiveThread.Abort();
                _receiveThread = null;
            }
        }
        catch (ThreadAbortException e)
        {
        }
        
        try
        {
            if (_sendThread != null)
            {
                _sendThread.Abort();
                _sendThread = null;
            }
        }
        catch (ThreadAbortException e)
        {
        }

        if(_clientSocket !=null)
        {
            try
            {
                // Shutdown and Disconnect share one try, so a failed shutdown skips Disconnect,
                // while Close still runs after the try.
                _clientSocket.Shutdown(SocketShutdown.Both);
                _clientSocket.Disconnect(true);
            }
            catch (Exception e)
            {
            }
            _clientSocket.Close();
            _clientSocket = null;
        }
        // A frame cut off by the drop is not joined to the next link's bytes.
        _databuffer = new DataBuffer(1024);
    }

    private void ReConnect()
    {
        // Stops and releases the threads and socket as _close does, but leaves _isConnected and
        // _databuffer as they are, so Connect proceeds only if _isConnected is already false.
        _isSendThreadRunning = false;
        _isReceiveThreadRunning = false;
        try
        {
            if (_receiveThread != null)
            {
                _receiveThread.Abort();
                _receiveThread = null;
            }
        }
        catch (ThreadAbortException e)
        {
        }

        try
        {
            if (_sendThread != null)
            {
                _sendThread.Abort();
                _sendThread = null;
            }
        }
        catch (ThreadAbortException e)
        {
        }
        if (_clientSocket != null)
        {
            _clientSocket.Close();
            _clientSocket = null;
        }
        Connect(_currIP, _currPort, true);
    }

    //连接服务器
    private void OnConnet()
    {
        try
        {
            // The first address's family picks the socket type, and BeginConnect receives all of
            // the addresses. An empty lookup result throws on ipAddress[0] and ends in
            // OnConnectFail.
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

            // Waits up to 5000 ms on the calling thread before treating the connect as timed out.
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
            // Runs on the callback thread; EndConnect throws when the connect failed, which leads
            // to OnConnectFail.
            myclient.EndConnect(iar);

            // On a reconnect isReConnectSucessful is raised as well.
            StartSocket();
            if(_isReConnect)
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
        // The run flags go up before the threads start so that the loops do not exit at once after
        // a close; _isConnected is set after both threads are running.
        _isSendThreadRunning = true;
        _isReceiveThreadRunning = true;
        _receiveThread = new Thread(OnReceiveSocket);
        _receiveThread.IsBackground = true;
        _receiveThread.Start();
        _sendThread = new Thread(OnSendSocket);
        _sendThread.IsBackground = true;
        _sendThread.Start();

        _isConnected = true;
    }

    public void DoReconnectEvent()
    {
    }

    private void OnConnectOutTime()
    {
        // Marks the error and closes, as OnConnectFail does.
        _isNetError = true;
        _close();
    }

    //连接失败的回调
    private void OnConnectFail()
    {
        // No guard here; the receive thread (its catch, or a zero-byte read) calls this only while
        // it is the live one, and _close runs one at a time.
        _isNetError = true;
        _close();
    }

    private void _onSendMsg(IAsyncResult asyncSend)
    {
        try
        {
            var myclient = (Socket)asyncSend.AsyncState;
            // Ends an asynchronous send started with this method as the callback; failures are
            // only logged.
            myclient.EndSend(asyncSend);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("send msg exception:" + e.StackTrace);
        }
    }



    //发送
    private void OnSendSocket()
    {
        while (_isSendThreadRunning)
        {
            // A lost connection ends this loop without a close; the receive thread makes that
            // call.
            if (_clientSocket.Connected == false)
            {
                _isConnected = false;
                break;
            }

            try
            {
                // One message is sent per pass while the queue is locked, so SendMessage waits for
                // a send in progress.
                if (_netSendDataQuene.Count > 0)
                {
                    lock (_netSendDataQuene)
                    {
                        byte[] requestData = SocketDataToBytes(_netSendDataQuene.Dequeue());
                        int len = _clientSocket.Send(requestData);
                        this._sendCount = len + _tcpHead + _ipHead;
                    }
                }
            }
            catch (Exception)
            {
                // A send failure marks the link down and ends this thread without calling
                // OnConnectFail.
                _isConnected = false;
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
                // A socket that is no longer connected counts as a failure and closes the link.
                OnConnectFail();
                break;
            }

            try
            {
                // Blocks until data arrives, reading at most 4096 bytes per call.
                int length = _clientSocket.Receive(_tmpReceiveBuff);
                // The counter is updated before the length check, so a zero-byte read still
                // records 40. Zero bytes: the server closed the link.
                this._receiveCount = length + _tcpHead + _ipHead;
                if (length <= 0)
                {
                    OnConnectFail();
                    break;
                }

                // Reads are joined in DataBuffer, so one read can complete several frames, or
                // none.
                _databuffer.AddBuffer(_tmpReceiveBuff, length);

                while (_databuffer.GetData(out _socketData))
                {
                    Event_NetMessageData e = new Event_NetMessageData();
                    e._eventType = _socketData._protocallType;
                    e._eventData = _socketData._data;
                    lock (netMessageDataQueue)
                    {
                        // Unlike SocketManager, this class filters out no frame type here.
                        netMessageDataQueue.Enqueue(e);
                    }
                }
            }
            catch (Exception e)
            {
                // A thread closed on purpose (aborted: _close clears the field only after the abort)
                // leaves the link alone: it may already be a new one.
                if (e is ThreadAbortException || Thread.CurrentThread != _receiveThread)
                    break;
                UnityEngine.Debug.LogError(string.Format("[TcpManager] Connection error: {0}. Disconnect it.", e.Message));
                OnConnectFail();
                break;
            }
        }
    }

    #region 数据操作

    private SocketData BytesToSocketData(ProtocolCommand _protocalType, byte[] _data)
    {
        SocketData tmpSocketData = new SocketData();
        // The stored length includes the header: a 10-byte payload gives HEAD_LEN + 10.
        tmpSocketData._buffLength = Constants.HEAD_LEN + _data.Length;
        tmpSocketData._dataLength = _data.Length;
        tmpSocketData._protocallType = _protocalType;
        tmpSocketData._data = _data;
        return tmpSocketData;
    }

    private byte[] SocketDataToBytes(SocketData tmpSocketData)
    {
        byte[] resultBytes = new byte[tmpSocketData._buffLength];

        // The frame layout is the total length, then the type as a short, both big-endian, then
        // the payload from offset HEAD_LEN.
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
            // Rewinding lets the whole serialized message be read back into an array of the right
            // size.
            _tempStream.Position = 0;
            int length = (int)_tempStream.Length;
            bt = new byte[length];

            _tempStream.Read(bt, 0, length);
            return bt;
        }
    }

    public static T ProtoBuf_Deserialize<T>(byte[] _data)
    {
        // Reads one message of type T from the whole array.
        using (MemoryStream stream = new MemoryStream(_data))
        {
            return Serializer.Deserialize<T>(stream);
        }
    }
    #endregion

    #region 外部接口

    public void Connect(string _currIP, int _currPort, bool _isReConnect = false)
    {
        // A call while connected is ignored; the parameters shadow the fields, hence the this.
        // prefix.
        if (IsConnceted == false)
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
            // Takes the address and port from the public CurrIP and CurrPort; _isReConnect keeps
            // its last value.
            _currIP = CurrIP;
            _currPort = CurrPort;
            OnConnet();
        }
    }

    private void SendMessgeBase(ProtocolCommand _protocalType, byte[] _data)
    {
        // Only queues the message; the send thread writes it while connected, and it stays queued
        // across a close.
        SocketData tmpSocketData = BytesToSocketData(_protocalType, _data);
        lock (_netSendDataQuene)
        {
            _netSendDataQuene.Enqueue(tmpSocketData);
        }
    }

    public void SendMessage(ProtocolCommand _protocalType, StreamBuffer _byteStreamBuff)
    {
        // The StreamBuffer's whole content, from its start, becomes the payload.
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

    #endregion

    public string CurrIP = "";
    public int CurrPort = 0;

    public void ChangePhotonRegion()
    {
        // Closes the link, then throws away pending sends and unconsumed received messages.
        _close();
        _netSendDataQuene.Clear();
        netMessageDataQueue.Clear();
    }
}
