using System;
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

    [Fact]
    public void SocketManagerSendsOneFrameToTheServer()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        try
        {
            // As ServerManager does from the settings file.
            SocketManager.Instance.CurrIP = "127.0.0.1";
            SocketManager.Instance.CurrPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            SocketManager.Instance.Connect();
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
