// Test helper: a second player beside the Player, made of the game's own messages over its own links to the
// stand-in server (guest login over HTTP, then GetRoles, CreatRole and EnterGame on a lobby link).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ProtoBuf;
using ProtoCode;
using Xunit;

/// <summary>
/// A background thread fills _received while test code reads it through Received, so every access
/// to the list locks on it. The constructor blocks until GetRoles, CreatRole and EnterGame have
/// each been answered, so once it returns, Role holds the created role and the player has entered
/// the game.
/// </summary>
public sealed class SecondPlayer : IDisposable
{
    readonly TcpClient _link;
    readonly Stream _stream;
    /// <summary>
    /// Every frame from the lobby link as its command and raw body, in arrival order; bodies are
    /// decoded only when asked for.
    /// </summary>
    readonly List<KeyValuePair<ProtocolCommand, byte[]>> _received = new List<KeyValuePair<ProtocolCommand, byte[]>>();
    public readonly ProtoCode.RoleInfo Role;

    public SecondPlayer(string nickName)
    {
        S2CLogin login;
        using (var http = new WebClient())
        {
            // The username is a fresh Guid behind a # with an empty password and the Fast method,
            // so each SecondPlayer logs in as a different new guest.
            var request = new C2SLogin { LoginInfo = "{\"username\":\"#" + Guid.NewGuid() + "\",\"password\":\"\",\"loginMethod\":\"Fast\"}" };
            // The HTTP request uses the same framing as the socket, but the reply body is decoded
            // directly as S2CLogin, with no header stripped.
            byte[] body = http.UploadData("http://127.0.0.1:" + Play.Server.HttpPort + "/", Frame(ProtocolCommand.protobuf_Login, request));
            login = SocketManager.ProtoBuf_Deserialize<S2CLogin>(body);
        }
        _link = new TcpClient("127.0.0.1", Play.Server.LobbyPort);
        _stream = _link.GetStream();
        // The reader must be running before the first Send so that the replies Wait looks for are
        // collected; as a background thread it does not keep the test process alive.
        new Thread(Receive) { IsBackground = true }.Start();
        Send(ProtocolCommand.protobuf_GetRoles, new C2SGetRoles { accountId = login.accountId });
        Wait<S2CGetRoles>(ProtocolCommand.protobuf_GetRoles);
        Send(ProtocolCommand.protobuf_CreatRole, new C2SCreatRole { accountId = login.accountId, nickName = nickName });
        Role = Wait<S2CCreatRole>(ProtocolCommand.protobuf_CreatRole).roleInfo;
        Send(ProtocolCommand.protobuf_EnterGame, new C2SEnterGame { roleId = Role.roleID });
        Wait<S2CEnterGame>(ProtocolCommand.protobuf_EnterGame);
    }

    static byte[] Frame(ProtocolCommand command, IExtensible message)
    {
        byte[] body = SocketManager.ProtoBuf_Serializer(message);
        // Frame layout: a 4-byte big-endian length that counts the whole frame including its own
        // 6-byte header, then the 2-byte big-endian command, then the protobuf body. For a 10-byte
        // body the length field is 16.
        return BitConverterBigEndian.GetBytes(6 + body.Length).Concat(BitConverterBigEndian.GetBytes((short)command)).Concat(body).ToArray();
    }

    public void Send(ProtocolCommand command, IExtensible message)
    {
        byte[] frame = Frame(command, message);
        _stream.Write(frame, 0, frame.Length);
    }

    // A chat line; a private one names its addressee in field 3, where the server reads it.
    public void Chat(E_CHAT_CHANNEL channel, string text, int toId = 0)
    {
        var chat = new C2SChat { channel = (int)channel, str = text };
        // A toId of 0 means no field 3 is written, so a message without an addressee is sent.
        if (toId != 0)
            Extensible.AppendValue(chat, 3, toId);
        Send(ProtocolCommand.protobuf_Chat, chat);
    }

    // The replies and pushes of the command that came so far, oldest first.
    public List<T> Received<T>(ProtocolCommand command)
    {
        // Each call decodes every matching body again under the lock, so the list is never
        // enumerated while Receive adds to it.
        lock (_received)
            return _received.Where(r => r.Key == command).Select(r => SocketManager.ProtoBuf_Deserialize<T>(r.Value)).ToList();
    }

    T Wait<T>(ProtocolCommand command)
    {
        // Polls up to 500 times at 10 ms, about five seconds, then fails the test through
        // Assert.NotEmpty if nothing came; when several replies exist the newest is returned.
        for (int i = 0; i < 500 && Received<T>(command).Count == 0; i++)
            Thread.Sleep(10);
        Assert.NotEmpty(Received<T>(command));
        return Received<T>(command).Last();
    }

    void Receive()
    {
        var reader = new BinaryReader(_stream);
        try
        {
            while (true)
            {
                // BinaryReader.ReadBytes returns fewer bytes than asked only at the end of the
                // stream, so a short header means the link closed and the thread ends.
                byte[] head = reader.ReadBytes(6);
                if (head.Length < 6)
                    return;
                // The length field includes the header, so the body is the length minus 6: a
                // length of 16 reads 10 body bytes.
                byte[] body = reader.ReadBytes(BitConverterBigEndian.ToInt32(head, 0) - 6);
                lock (_received)
                    _received.Add(new KeyValuePair<ProtocolCommand, byte[]>((ProtocolCommand)BitConverterBigEndian.ToInt16(head, 4), body));
            }
        }
        catch (Exception)
        {
        }
    }

    public void Dispose()
    {
        // Closing the client ends the stream, which ends the Receive loop.
        _link.Close();
    }
}
