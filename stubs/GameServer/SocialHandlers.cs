// Part of the stand-in game server: the lobby link's chat and friends requests (world and private chat, adding,
// listing and deleting friends) and who is online.
using System;
using System.Collections.Generic;
using ProtoBuf;
using PropKey = EnumPlayerDataKey.EnumPlayerPropKey;

namespace StandIn
{
    // Inside the namespace, so that the messages win over the game's global classes of the same name (PlayerData).
    using ProtoCode;

    public class SocialHandlers
    {
        private const string LobbyLink = "lobby";
        // C2SChat carries no addressee; a private line names it in field 3, as S2CChat numbers toId.
        private const int PrivateToIdField = 3;

        private readonly GameServer _server;

        public SocialHandlers(GameServer server)
        {
            _server = server;
            server.On(ProtocolCommand.protobuf_Chat, Chat);
            server.On(ProtocolCommand.protobuf_AddFriend, AddFriend);
            server.On(ProtocolCommand.protobuf_QueryFriendLists, QueryFriendLists);
            server.On(ProtocolCommand.protobuf_DeleteFriend, DeleteFriend);
            server.ConnectionClosed += ConnectionClosed;
        }

        public static int Now()
        {
            return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        // A world line goes to every player on the lobby link, the sender too: the client shows only what comes
        // back. A private line goes to its addressee and back to the sender, who files it under the addressee.
        private void Chat(Connection conn, RoleRecord role, byte[] data)
        {
            C2SChat request = Connection.Read<C2SChat>(data);
            if (string.IsNullOrWhiteSpace(request.str))
            {
                conn.Note("empty text ignored");
                return;
            }
            S2CChat chat = new S2CChat { channel = request.channel, str = request.str, data = ToPlayerData(role) };

            if (request.channel == (int)E_CHAT_CHANNEL.World)
            {
                List<Connection> online = Online(null);
                foreach (Connection to in online)
                {
                    to.Send(ProtocolCommand.protobuf_Chat, chat);
                }
                conn.Note("world, " + online.Count + " players");
            }
            else if (request.channel == (int)E_CHAT_CHANNEL.Private)
            {
                int toId;
                Extensible.TryGetValue(request, PrivateToIdField, out toId);
                if (!role.Friends.Contains(toId))
                {
                    conn.SendError(ErrorCodes.NotFriend);
                    return;
                }
                chat.toId = toId;
                List<Connection> online = Online(_server.State.FindRole(toId));
                foreach (Connection to in online)
                {
                    to.Send(ProtocolCommand.protobuf_Chat, chat);
                }
                conn.Send(ProtocolCommand.protobuf_Chat, chat);
                conn.Note("private to " + toId + (online.Count > 0 ? "" : " (offline)"));
            }
            else
            {
                conn.Note("channel " + request.channel + " ignored");
            }
        }

        // There is no way for the addressee to answer an invite (the client never asks for its invites), so the
        // friendship is made at once, on both sides. The reply is the sender's friends.
        private void AddFriend(Connection conn, RoleRecord role, byte[] data)
        {
            C2SAddFriend request = Connection.Read<C2SAddFriend>(data);
            RoleRecord friend = _server.State.FindRole(request.id);
            if (friend == null || friend == role)
            {
                conn.SendError(ErrorCodes.PlayerNotFound);
                return;
            }
            if (!role.Friends.Contains(friend.Info.roleID))
            {
                role.Friends.Add(friend.Info.roleID);
                friend.Friends.Add(role.Info.roleID);
            }
            conn.Note("friend " + friend.Info.roleID);
            conn.Send(ProtocolCommand.protobuf_AddFriend, FriendList(role));
        }

        private void QueryFriendLists(Connection conn, RoleRecord role, byte[] data)
        {
            S2CQueryFriendLists reply = FriendList(role);
            conn.Note(reply.data.Count + " friends");
            conn.Send(ProtocolCommand.protobuf_QueryFriendLists, reply);
        }

        // Ends the friendship on both sides; deleting one who is no friend changes nothing.
        private void DeleteFriend(Connection conn, RoleRecord role, byte[] data)
        {
            C2SDeleteFriend request = Connection.Read<C2SDeleteFriend>(data);
            role.Friends.Remove(request.id);
            RoleRecord friend = _server.State.FindRole(request.id);
            if (friend != null)
            {
                friend.Friends.Remove(role.Info.roleID);
            }
            conn.Note("friend " + request.id + " deleted");
            conn.Send(ProtocolCommand.protobuf_DeleteFriend, new S2CDeleteFriend());
        }

        // A role is online while a lobby link of it is open; it is last seen when one closes.
        private void ConnectionClosed(TcpConnection conn)
        {
            if (conn.Link == LobbyLink && conn.Role != null)
            {
                conn.Role.LastSeen = Now();
            }
        }

        /// <summary>The open lobby links of the role, or of every role in the game when role is null.</summary>
        private List<Connection> Online(RoleRecord role)
        {
            List<Connection> online = new List<Connection>();
            foreach (TcpConnection conn in _server.OpenConnections(LobbyLink))
            {
                if (conn.Role != null && (role == null || conn.Role == role))
                {
                    online.Add(conn);
                }
            }
            return online;
        }

        private S2CQueryFriendLists FriendList(RoleRecord role)
        {
            S2CQueryFriendLists list = new S2CQueryFriendLists();
            foreach (int friendId in role.Friends)
            {
                list.data.Add(ToPlayerData(_server.State.FindRole(friendId)));
            }
            return list;
        }

        /// <summary>How a role shows in chat and friend lists; state 1 is online.</summary>
        private PlayerData ToPlayerData(RoleRecord role)
        {
            return new PlayerData
            {
                roleID = role.Info.roleID,
                name = role.Info.nickName,
                headIcon = role.Info.headIcon,
                headFrame = role.Info.headFrame,
                level = role.Info.props[(int)PropKey.Level],
                state = Online(role).Count > 0 ? 1 : 0,
                lastLoginTime = role.LastSeen,
            };
        }
    }
}
