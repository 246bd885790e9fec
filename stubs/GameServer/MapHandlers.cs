// Part of the stand-in game server: the map links (TCP and UDP) of the rooms. A room has one human, whose
// client plays the bots: the server seats, answers the heartbeat and the pings, echoes what the client
// applies only on the echo, counts the deaths and drives the fight (Room). Relaying to other humans has
// no one to reach.
using System.IO;
using System.Net;
using ProtoBuf;

namespace StandIn
{
    // Inside the namespace, so that the messages win over the game's global classes of the same name (PlayerInfo).
    using ProtoCode;

    public class MapHandlers
    {
        private readonly GameServer _server;

        public MapHandlers(GameServer server)
        {
            _server = server;
            server.On(ProtocolCommand.protobuf_EnterRoom, EnterRoom);
            server.On(ProtocolCommand.protobuf_PlayerPing, PlayerPing);
            server.On(ProtocolCommand.protobuf_PlayerLoaded, PlayerLoaded);
            server.On(ProtocolCommand.protobuf_PlayerDead, PlayerDead);
            server.On(ProtocolCommand.protobuf_LeaveRoom, LeaveRoom);
            server.On(ProtocolCommand.protobuf_Reconnect, Reconnect);
            server.On(ProtocolCommand.protobuf_RequestMap, RequestMap);
            server.On(ProtocolCommand.protobuf_OpenAirDrop, OpenAirDrop);
            server.On(ProtocolCommand.protobuf_PutItem, PutItem);
            server.On(ProtocolCommand.protobuf_RemoveItem, RemoveItem);
            server.On(ProtocolCommand.protobuf_RefreshHp, RefreshHp);
            server.On(ProtocolCommand.protobuf_RefreshDurability, Echo<S2CRefreshItem>(ProtocolCommand.protobuf_RefreshDurability));
            server.On(ProtocolCommand.protobuf_GenerateSkillBuff, Echo<S2CGenerateSkillBuffer>(ProtocolCommand.protobuf_GenerateSkillBuff));
            server.On(ProtocolCommand.protobuf_RemoveSkillBuff, Echo<S2CRemoveSkillBuffer>(ProtocolCommand.protobuf_RemoveSkillBuff));
            server.On(ProtocolCommand.protobuf_RemoveDurativeBuffHit, Echo<S2CRemoveDurativeBuffHit>(ProtocolCommand.protobuf_RemoveDurativeBuffHit));
            server.On(ProtocolCommand.protobuf_SetPartModel, Relay);
            server.On(ProtocolCommand.protobuf_PlayerFly, Fly);

            server.OnUdp(UdpProtocolCommand.protobuf_PlayerUdpInfo, UdpInfo);
            server.OnUdp(UdpProtocolCommand.protobuf_PlayerPing, UdpPing);
            server.OnUdp(UdpProtocolCommand.protobuf_PlayerRoll, UdpEcho(UdpProtocolCommand.protobuf_PlayerRoll));
            server.OnUdp(UdpProtocolCommand.protobuf_ShootBullet, UdpEcho(UdpProtocolCommand.protobuf_ShootBullet));

            server.ConnectionClosed += Closed;
        }

        // The room whose human this map link is.
        private Room RoomOf(Connection conn)
        {
            return Room.Find(_server.State, room => room.Conn == conn && room.State != Room.RoomState.Over);
        }

        private Room RoomOf(IPEndPoint from)
        {
            return Room.Find(_server.State, room => from.Equals(room.UdpEndPoint) && room.State != Room.RoomState.Over);
        }

        // The human takes its seat (the room, key and role must be those of its GetRoom); the loading starts,
        // which costs the match's vitality.
        private void EnterRoom(Connection conn, byte[] data)
        {
            C2SEnterRoom request = Connection.Read<C2SEnterRoom>(data);
            Room room;
            if (!_server.State.Rooms.TryGetValue(request.roomID, out room) || room.Key != request.key || room.Role.Info.roleID != request.playerID || request.playerInfo == null)
            {
                conn.SendError(ErrorCodes.RoomNotFound);
                return;
            }
            if (room.State != Room.RoomState.Waiting)
            {
                conn.SendError(room.State == Room.RoomState.Over ? ErrorCodes.FightOver : ErrorCodes.RoomNotFound);
                return;
            }
            if (!StoreHandlers.SpendVitality(room.Role, StoreHandlers.GameConsumeVit))
            {
                conn.SendError(ErrorCodes.VitalityShort);
                return;
            }
            conn.Account = room.Role.Account;
            conn.Role = room.Role;
            S2CLoadBegin load = room.Enter(conn, request.playerInfo);
            conn.Note(room + ": " + load.playerInfo.Count + " seats, " + load.mapItemInfo.Count + " loot cells, vitality " + room.Role.Info.vatality);
            conn.Send(ProtocolCommand.protobuf_LoadBegin, load);
        }

        // The map heartbeat: any reply resets the client's silence timer.
        private void PlayerPing(Connection conn, byte[] data)
        {
            conn.Send(ProtocolCommand.protobuf_PlayerPing, null);
        }

        // Sent when the map is built (and again after a reconnect while loading).
        private void PlayerLoaded(Connection conn, byte[] data)
        {
            C2SPlayerLoaded request = Connection.Read<C2SPlayerLoaded>(data);
            Room room = RoomOf(conn);
            if (room == null || request.playerID != room.Role.Info.roleID)
            {
                conn.Note("no room of role " + request.playerID + " on this link");
                return;
            }
            conn.Send(ProtocolCommand.protobuf_PlayerLoaded, new S2CPlayerLoaded { playerID = request.playerID, playerIndex = Room.HumanIndex });
            room.Loaded();
        }

        private void PlayerDead(Connection conn, byte[] data)
        {
            Room room = RoomOf(conn);
            if (room == null)
            {
                conn.Note("no room on this link");
                return;
            }
            room.Dead(conn, Connection.Read<S2CPlayerDead>(data));
        }

        // The client leaves early (its playerIndex is never set: the link tells who).
        private void LeaveRoom(Connection conn, byte[] data)
        {
            Room room = RoomOf(conn);
            if (room == null)
            {
                conn.Note("no room on this link");
                return;
            }
            room.Leave(conn);
        }

        // A new map link of a player whose old one went silent. Without a room, the client's UDP probe gets
        // the map error that ends its match.
        private void Reconnect(Connection conn, byte[] data)
        {
            C2SReconnect request = Connection.Read<C2SReconnect>(data);
            Room room = Room.Find(_server.State, mine => mine.Role.Info.roleID == request.playerID && mine.State != Room.RoomState.Waiting && mine.State != Room.RoomState.Over);
            if (room == null)
            {
                conn.Note("no room in play for role " + request.playerID);
                return;
            }
            room.Conn = conn;
            conn.Account = room.Role.Account;
            conn.Role = room.Role;
            S2CReconnect reply = new S2CReconnect { udpSeqNum = (int)(room.LastUdpSeq + 1) };
            conn.Note(room + " rejoined, udp seq " + reply.udpSeqNum);
            conn.Send(ProtocolCommand.protobuf_Reconnect, reply);
        }

        private void RequestMap(Connection conn, byte[] data)
        {
            C2SRequestMap request = Connection.Read<C2SRequestMap>(data);
            Room room = RoomOf(conn);
            if (room == null || room.Key != request.key || room.Role.Info.roleID != request.playerID)
            {
                conn.SendError(ErrorCodes.RoomNotFound);
                return;
            }
            S2CRequestMap map = room.Snapshot();
            conn.Note(room + ": " + map.mapPlayersInfo.Count + " alive, " + map.mapItemInfo.Count + " cells, ring " + (map.mapPoisonRing == null ? 0 : map.mapPoisonRing.id));
            conn.Send(ProtocolCommand.protobuf_RequestMap, map);
        }

        private void OpenAirDrop(Connection conn, byte[] data)
        {
            C2SOpenAirDrop request = Connection.Read<C2SOpenAirDrop>(data);
            Room room = RoomOf(conn);
            if (room == null)
            {
                conn.Note("no room on this link");
                return;
            }
            room.OpenAirDrop(conn, request.airdropID, request.id);
        }

        // Echoed: an online client places the item only when the echo comes.
        private void PutItem(Connection conn, byte[] data)
        {
            Room room = RoomOf(conn);
            if (room == null)
            {
                conn.Note("no room on this link");
                return;
            }
            S2CPutItem item = Connection.Read<S2CPutItem>(data);
            room.PutItem(item);
            room.Send(ProtocolCommand.protobuf_PutItem, item);
        }

        // The sender removed it already; the others would be told.
        private void RemoveItem(Connection conn, byte[] data)
        {
            Room room = RoomOf(conn);
            if (room == null)
            {
                conn.Note("no room on this link");
                return;
            }
            S2CRemoveItem item = Connection.Read<S2CRemoveItem>(data);
            room.RemoveItem(item.id);
            conn.Note("cell " + item.id + " removed; no other human to tell");
        }

        private void RefreshHp(Connection conn, byte[] data)
        {
            Room room = RoomOf(conn);
            if (room == null)
            {
                conn.Note("no room on this link");
                return;
            }
            S2CRefreshHp hp = Connection.Read<S2CRefreshHp>(data);
            room.SetHp(hp.playerIndex, hp.hp);
            room.Send(ProtocolCommand.protobuf_RefreshHp, hp);
        }

        // The request and the reply have the same fields, so the echo reads the request as the reply.
        private Handler Echo<T>(ProtocolCommand command) where T : IExtensible
        {
            return (conn, data) =>
            {
                Room room = RoomOf(conn);
                if (room == null)
                {
                    conn.Note("no room on this link");
                    return;
                }
                room.Send(command, Connection.Read<T>(data));
            };
        }

        // Meant for the other humans of the room: there are none.
        private void Relay(Connection conn, byte[] data)
        {
            conn.Note(RoomOf(conn) == null ? "no room on this link" : "no other human to tell");
        }

        // A falling human's steering and fall from where it was, noted for the log; told to no one else.
        private void Fly(Connection conn, byte[] data)
        {
            C2SPlayerFly fly = Connection.Read<C2SPlayerFly>(data);
            conn.Note(string.Format(System.Globalization.CultureInfo.InvariantCulture, "heading {0:0} at {1:0.#}, falling at {2:0.#} from {3:0.#}, {4:0.#}", fly.horMoveEuler, fly.horMoveSpeed, fly.verMoveSpeed, fly.originPos.x, fly.originPos.z));
            Relay(conn, data);
        }

        // The UDP probe: the server learns where the human's datagrams come from. A wrong room or an ended
        // fight is answered with the map error that ends the client's match (after a reconnect).
        private void UdpInfo(IPEndPoint from, uint seq, byte[] data)
        {
            C2SPlayerUdpInfo request = Connection.Read<C2SPlayerUdpInfo>(data);
            Room room;
            int error = 0;
            if (!_server.State.Rooms.TryGetValue(request.roomID, out room) || room.Key != request.key || room.Role.Info.roleID != request.playerID)
            {
                error = ErrorCodes.RoomNotFound;
            }
            else if (room.State == Room.RoomState.Over)
            {
                error = ErrorCodes.FightOver;
            }
            if (error != 0)
            {
                _server.SendUdp(from, UdpProtocolCommand.protobuf_MapErrorCode, seq, Bytes(new S2CMapErrorCode { errorCode = error }));
                return;
            }
            if (!from.Equals(room.UdpEndPoint))
            {
                GameServer.Log(room + " udp at " + from);
            }
            room.UdpEndPoint = from;
            room.Heard(seq);
        }

        // The client times the echo by its sequence number; the payload does not matter.
        private void UdpPing(IPEndPoint from, uint seq, byte[] data)
        {
            _server.SendUdp(from, UdpProtocolCommand.protobuf_PlayerPing, seq, new byte[0]);
            Room room = RoomOf(from);
            if (room != null)
            {
                room.Heard(seq);
            }
        }

        // A roll or a shot runs on the sender too only when it comes back: the datagram goes back unchanged.
        private UdpHandler UdpEcho(UdpProtocolCommand command)
        {
            return (from, seq, data) =>
            {
                Room room = RoomOf(from);
                if (room != null)
                {
                    room.Heard(seq);
                    _server.SendUdp(from, command, seq, data);
                }
            };
        }

        // A human whose map link drops keeps its seat for a reconnect.
        private void Closed(TcpConnection conn)
        {
            Room room = RoomOf(conn);
            if (room != null)
            {
                room.Conn = null;
                GameServer.Log(room + " lost its map link " + conn);
            }
        }

        private static byte[] Bytes(IExtensible message)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.NonGeneric.Serialize(stream, message);
                return stream.ToArray();
            }
        }
    }
}
