using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ProtoCode;
using UnityEngine;
using Xunit;

public class NetTests
{
    // A frame as protocol.md §2.1 lays it out: int32 BE length (header included), int16 BE command, payload.
    static byte[] Frame(short command, params byte[] payload)
    {
        int len = 6 + payload.Length;
        return new byte[] { (byte)(len >> 24), (byte)(len >> 16), (byte)(len >> 8), (byte)len, (byte)(command >> 8), (byte)command }
            .Concat(payload).ToArray();
    }

    // A loopback listener, and the lobby link connected to it as the settings file and GameLogicManager
    // (clearing the error before it connects again) would point and start it.
    static TcpListener ListenAndConnect()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        SocketManager.Instance._isNetError = false;
        SocketManager.Instance.CurrIP = "127.0.0.1";
        SocketManager.Instance.CurrPort = ((IPEndPoint)listener.LocalEndpoint).Port;
        SocketManager.Instance.Connect();
        return listener;
    }

    [Fact]
    public void SocketManagerSendsOneFrameToTheServer()
    {
        TcpListener listener = ListenAndConnect();
        try
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                client.ReceiveTimeout = 5000;
                SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetRoles, new C2SGetRoles { accountId = 5, ip = "h" });
                var reader = new BinaryReader(client.GetStream());
                byte[] head = reader.ReadBytes(6);
                int len = head[0] << 24 | head[1] << 16 | head[2] << 8 | head[3];
                byte[] body = reader.ReadBytes(len - 6);

                Assert.Equal((int)ProtocolCommand.protobuf_GetRoles, head[4] << 8 | head[5]);
                Assert.Equal(SocketManager.ProtoBuf_Serializer(new C2SGetRoles { accountId = 5, ip = "h" }), body);
                Assert.Equal(5, SocketManager.ProtoBuf_Deserialize<C2SGetRoles>(body).accountId);
            }
        }
        finally
        {
            SocketManager.Instance.Close();
            listener.Stop();
        }
    }

    // The server answers no ping: the ping thread closes the link, its socket included.
    [Fact]
    public void SocketManagerClosesALinkWhosePingsGoUnanswered()
    {
        TcpListener listener = ListenAndConnect();
        try
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                client.ReceiveTimeout = 10000;
                var read = new byte[256];
                // The pings, then the end of the stream.
                while (client.GetStream().Read(read, 0, read.Length) > 0)
                {
                }
                Assert.False(SocketManager.Instance.IsConnceted);
                Assert.True(SocketManager.Instance._isNetError);
            }
        }
        finally
        {
            SocketManager.Instance.Close();
            listener.Stop();
        }
    }

    // The server's queue is full: the connect gives up after 5 s, and does not come through later.
    [Fact]
    public void SocketManagerConnectThatTimedOutStaysClosed()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start(1);
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        var waiting = new[] { new TcpClient("127.0.0.1", port), new TcpClient("127.0.0.1", port) };
        try
        {
            SocketManager.Instance.CurrIP = "127.0.0.1";
            SocketManager.Instance.CurrPort = port;
            SocketManager.Instance.Connect();
            Assert.False(SocketManager.Instance.IsConnceted);
            Assert.True(SocketManager.Instance._isNetError);
            // The queue empties; a connect still pending would now be taken.
            listener.AcceptTcpClient().Close();
            listener.AcceptTcpClient().Close();
            Assert.False(SpinWait.SpinUntil(() => SocketManager.Instance.IsConnceted || listener.Pending(), 4000));
        }
        finally
        {
            SocketManager.Instance.Close();
            foreach (TcpClient client in waiting)
                client.Close();
            listener.Stop();
        }
    }

    // The server goes away in the middle of a frame; after the reconnect the new link's frames read right.
    [Fact]
    public void SocketManagerReadsTheNewLinkAfterADropMidFrame()
    {
        TcpListener listener = ListenAndConnect();
        try
        {
            using (TcpClient first = listener.AcceptTcpClient())
                first.GetStream().Write(Frame(7, 1, 2, 3, 4, 5, 6), 0, 8);
            Assert.True(SpinWait.SpinUntil(() => SocketManager.Instance._isNetError, 5000));
            // As GameLogicManager does on its next tick.
            SocketManager.Instance._isNetError = false;
            SocketManager.Instance.ReConnect();
            using (TcpClient second = listener.AcceptTcpClient())
            {
                byte[] frame = Frame(30, 5);
                second.GetStream().Write(frame, 0, frame.Length);
                Queue<Event_NetMessageData> queue = SocketManager.Instance.netMessageDataQueue;
                Assert.True(SpinWait.SpinUntil(() => { lock (queue) return queue.Count > 0; }, 5000));
                Event_NetMessageData got;
                lock (queue)
                    got = queue.Dequeue();
                Assert.Equal((ProtocolCommand)30, got._eventType);
                Assert.Equal(new byte[] { 5 }, got._eventData);
            }
        }
        finally
        {
            SocketManager.Instance.Close();
            listener.Stop();
        }
    }

    // The link drops with a message unsent and the first reconnect is refused: the message still goes
    // out on the link that comes next.
    [Fact]
    public void SocketManagerKeepsUnsentMessagesThroughARefusedReconnect()
    {
        TcpListener listener = ListenAndConnect();
        try
        {
            using (listener.AcceptTcpClient())
                SocketManager.Instance.OnConnectFail();
            listener.Stop();
            SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetRoles, new C2SGetRoles { accountId = 5, ip = "h" });
            // As GameLogicManager does on each tick while the error stands; the server is down at the first.
            SocketManager.Instance._isNetError = false;
            SocketManager.Instance.ReConnect();
            Assert.True(SpinWait.SpinUntil(() => SocketManager.Instance._isNetError, 5000));
            listener = new TcpListener(IPAddress.Loopback, SocketManager.Instance.CurrPort);
            listener.Start();
            SocketManager.Instance._isNetError = false;
            SocketManager.Instance.ReConnect();
            using (TcpClient client = listener.AcceptTcpClient())
            {
                Assert.True(SpinWait.SpinUntil(() => SocketManager.Instance.IsConnceted, 5000));
                // As GameLogicManager does out of the game scene.
                SocketManager.Instance.SendOffLineData();
                client.ReceiveTimeout = 5000;
                byte[] head = new BinaryReader(client.GetStream()).ReadBytes(6);
                Assert.Equal((int)ProtocolCommand.protobuf_GetRoles, head[4] << 8 | head[5]);
            }
        }
        finally
        {
            SocketManager.Instance.Close();
            listener.Stop();
        }
    }

    // The server closes the map link: the client sees it and closes its side too.
    [Fact]
    public void TcpManagerClosesALinkTheServerClosed()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        try
        {
            TcpManager.Instance.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            using (TcpClient client = listener.AcceptTcpClient())
            {
                Assert.True(SpinWait.SpinUntil(() => TcpManager.Instance.IsConnceted, 5000));
                client.Client.Shutdown(SocketShutdown.Send);
                Assert.True(SpinWait.SpinUntil(() => !TcpManager.Instance.IsConnceted, 5000));
                client.ReceiveTimeout = 5000;
                Assert.Equal(0, client.GetStream().Read(new byte[16], 0, 16));
            }
        }
        finally
        {
            TcpManager.Instance.Close();
            listener.Stop();
        }
    }

    // A connect made as a reconnect starts the link as any other.
    [Fact]
    public void TcpManagerReconnectSendsItsFrames()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        try
        {
            TcpManager.Instance.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, true);
            using (TcpClient client = listener.AcceptTcpClient())
            {
                Assert.True(SpinWait.SpinUntil(() => TcpManager.Instance.IsConnceted, 5000));
                TcpManager.Instance.SendMessage(ProtocolCommand.protobuf_PlayerPing, new C2SPlayerPing());
                client.ReceiveTimeout = 5000;
                byte[] head = new BinaryReader(client.GetStream()).ReadBytes(6);
                Assert.Equal((int)ProtocolCommand.protobuf_PlayerPing, head[4] << 8 | head[5]);
            }
        }
        finally
        {
            TcpManager.Instance.Close();
            listener.Stop();
        }
    }

    [Fact]
    public void DataBufferJoinsSplitFramesAndSplitsJoinedOnes()
    {
        byte[] stream = Frame(7, 1, 2, 3).Concat(Frame(30)).Concat(Frame(300, 9, 8)).ToArray();
        var buffer = new DataBuffer(4);
        var read = new byte[4096];
        SocketData data;

        // The first frame arrives in two reads; the second read ends inside the second frame.
        Array.Copy(stream, 0, read, 0, 4);
        buffer.AddBuffer(read, 4);
        Assert.False(buffer.GetData(out data));
        Array.Copy(stream, 4, read, 0, 7);
        buffer.AddBuffer(read, 7);
        Assert.True(buffer.GetData(out data));
        Assert.Equal((ProtocolCommand)7, data._protocallType);
        Assert.Equal(new byte[] { 1, 2, 3 }, data._data);
        Assert.False(buffer.GetData(out data));

        // The last read holds the rest of the second frame and the whole third one.
        Array.Copy(stream, 11, read, 0, stream.Length - 11);
        buffer.AddBuffer(read, stream.Length - 11);
        Assert.True(buffer.GetData(out data));
        Assert.Equal((ProtocolCommand)30, data._protocallType);
        Assert.Empty(data._data);
        Assert.True(buffer.GetData(out data));
        Assert.Equal((ProtocolCommand)300, data._protocallType);
        Assert.Equal(new byte[] { 9, 8 }, data._data);
        Assert.False(buffer.GetData(out data));
    }

    [Fact]
    public void MessageCenterDeliversOnTheMainThreadDuringAFrame()
    {
        EngineHost.Reset();
        int mainThread = Thread.CurrentThread.ManagedThreadId;
        byte[] got = null;
        int gotOn = 0;
        Callback_NetMessage_Handle handler = data => { got = data; gotOn = Thread.CurrentThread.ManagedThreadId; };
        MessageCenter.Instance.addObsever(ProtocolCommand.protobuf_ErrorCode, handler);
        try
        {
            // Queued by another thread, as the receive thread does.
            var receive = new Thread(() =>
            {
                lock (TcpManager.Instance.netMessageDataQueue)
                    TcpManager.Instance.netMessageDataQueue.Enqueue(new Event_NetMessageData { _eventType = ProtocolCommand.protobuf_ErrorCode, _eventData = new byte[] { 8, 1 } });
            });
            receive.Start();
            receive.Join();
            Assert.Null(got);

            EngineHost.Frame(1f / 30f);
            Assert.Equal(new byte[] { 8, 1 }, got);
            Assert.Equal(mainThread, gotOn);
        }
        finally
        {
            MessageCenter.Instance.removeObserver(ProtocolCommand.protobuf_ErrorCode, handler);
        }
    }
}
