using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MELMEMEX.Conflict.NET;
using ProtoBuf;

/// <summary>
/// Lazy singleton for the map's UDP link, the sibling of TcpManager. Each datagram holds one
/// message: the command as a big-endian 2-byte value, the sender's sequence number as a big-endian
/// 4-byte value, then the protobuf payload. UdpDataBuff numbers what is sent and parses and filters
/// what arrives. A receive thread queues incoming messages and log lines; UdpMessageCenter drains
/// both on the main thread.
/// </summary>
public class UdpManager
{
    private static UdpManager _instance;
    public static UdpManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UdpManager();
            }
            return _instance;
        }
    }

    private Socket _clientSocket;
    private Thread _receiveThread;
    private bool _isConnected;
    private IPEndPoint _localIPEndPoint;
    private UdpDataBuff _dataBuff;

    private Queue<Event_UdpMessageData> _udpMessageDataQueue = new Queue<Event_UdpMessageData>();
    private Queue<string> _logQueue = new Queue<string>();

    public bool IsConnceted
    {
        get { return _isConnected; }
    }

    /// <summary>
    /// The local address of the link; its port is told to the map server in C2SEnterRoom.
    /// </summary>
    public IPEndPoint LocalIPEndPoint
    {
        get { return _localIPEndPoint; }
    }

    /// <summary>
    /// senderCount is the highest player index whose sequence numbers are tracked. Connecting a
    /// UDP socket sends nothing: it binds a local port and fixes the peer, so the link is up at
    /// once. The call is ignored while connected.
    /// </summary>
    public void Connect(string ip, int port, int senderCount)
    {
        if (_isConnected)
        {
            return;
        }
        try
        {
            IPAddress[] ipAddress = Dns.GetHostAddresses(ip);
            _clientSocket = new Socket(ipAddress[0].AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            _clientSocket.Connect(new IPEndPoint(ipAddress[0], port));
            _localIPEndPoint = (IPEndPoint)_clientSocket.LocalEndPoint;
            _dataBuff = new UdpDataBuff(senderCount);

            Socket socket = _clientSocket;
            _receiveThread = new Thread(() => OnReceiveSocket(socket));
            _receiveThread.IsBackground = true;
            _receiveThread.Start();
            _isConnected = true;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("[UdpManager] Connect exception:" + e.ToString());
            Close();
        }
    }

    public void Close()
    {
        _isConnected = false;
        // Closing the socket ends a receive in progress; the thread then sees that its socket is no
        // longer the current one and stops.
        Socket socket = _clientSocket;
        _clientSocket = null;
        _receiveThread = null;
        if (socket != null)
        {
            try
            {
                socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception e)
            {
            }
            socket.Close();
        }
    }

    /// <summary>
    /// Restarts the sequence numbers and throws away every received message and log line.
    /// </summary>
    public void ClearBuffer()
    {
        if (_dataBuff != null)
        {
            _dataBuff.ResetBuff();
        }
        lock (_udpMessageDataQueue)
        {
            _udpMessageDataQueue.Clear();
        }
        lock (_logQueue)
        {
            _logQueue.Clear();
        }
    }

    private void OnReceiveSocket(Socket socket)
    {
        byte[] tmpReceiveBuff = new byte[65536];
        while (socket == _clientSocket)
        {
            try
            {
                int length = socket.Receive(tmpReceiveBuff);
                byte[] receive = new byte[length];
                Array.Copy(tmpReceiveBuff, receive, length);

                UdpData udpData;
                if (!UdpDataBuff.GetData(receive, out udpData))
                {
                    AddLog("[UdpManager] Datagram too short: " + length + " bytes");
                    continue;
                }

                Event_UdpMessageData e = new Event_UdpMessageData();
                e.eventType = udpData.protocolType;
                e.eventData = udpData.data;
                e.eventNumber = udpData.sequenceNumber;
                lock (_udpMessageDataQueue)
                {
                    _udpMessageDataQueue.Enqueue(e);
                }
            }
            catch (Exception e)
            {
                // A datagram refused by the peer (nothing listening yet) shows up as an error on
                // the next receive; the link stays up. After Close the loop ends.
                if (socket == _clientSocket)
                {
                    AddLog("[UdpManager] Receive error: " + e.Message);
                }
            }
        }
    }

    private void AddLog(string log)
    {
        lock (_logQueue)
        {
            _logQueue.Enqueue(log);
        }
    }

    public void Send(UdpProtocolCommand protocalType, IExtensible data)
    {
        uint number;
        Send(protocalType, data, out number);
    }

    /// <summary>
    /// number is the sequence number the datagram was sent with, 0 when the link is down.
    /// </summary>
    public void Send(UdpProtocolCommand protocalType, IExtensible data, out uint number)
    {
        number = 0;
        if (!_isConnected)
        {
            return;
        }
        number = _dataBuff.GetSendSequenceNumber();

        byte[] pbByte = TcpManager.ProtoBuf_Serializer(data);
        int headLen = UdpConstants.HEAD_TYPE_LEN + UdpConstants.HEAD_NUMBER_LEN;
        byte[] sendByte = new byte[headLen + pbByte.Length];
        Array.Copy(BitConverterBigEndian.GetBytes((short)protocalType), 0, sendByte, 0, UdpConstants.HEAD_TYPE_LEN);
        Array.Copy(BitConverterBigEndian.GetBytes((int)number), 0, sendByte, UdpConstants.HEAD_TYPE_LEN, UdpConstants.HEAD_NUMBER_LEN);
        Array.Copy(pbByte, 0, sendByte, headLen, pbByte.Length);
        try
        {
            _clientSocket.Send(sendByte);
        }
        catch (Exception e)
        {
            AddLog("[UdpManager] Send error: " + e.Message);
        }
    }

    /// <summary>
    /// Hands each queued message to the handler, on the calling (main) thread.
    /// </summary>
    public void GetUdpMessageData(Action<Event_UdpMessageData> handler)
    {
        while (true)
        {
            Event_UdpMessageData data;
            lock (_udpMessageDataQueue)
            {
                if (_udpMessageDataQueue.Count == 0)
                {
                    return;
                }
                data = _udpMessageDataQueue.Dequeue();
            }
            handler(data);
        }
    }

    /// <summary>
    /// Hands each queued log line of the receive thread to the handler, on the calling thread.
    /// </summary>
    public void GetLog(Action<string> handler)
    {
        while (true)
        {
            string log;
            lock (_logQueue)
            {
                if (_logQueue.Count == 0)
                {
                    return;
                }
                log = _logQueue.Dequeue();
            }
            handler(log);
        }
    }

    public bool IgnoreData(int playerIndex, UdpProtocolCommand protocalType, uint sequenceNumber)
    {
        return _dataBuff.IgnoreData(playerIndex, protocalType, sequenceNumber);
    }

    public void SetSendSeqNum(uint sequenceNumber)
    {
        _dataBuff.SetSendSeqNum(sequenceNumber);
    }

    public static T ProtoBuf_Deserialize<T>(byte[] _data)
    {
        return TcpManager.ProtoBuf_Deserialize<T>(_data);
    }
}
