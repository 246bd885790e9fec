// Part of the stand-in game server: matchmaking on the lobby link (a room of one human and bots at once, the
// player's leaving the queue, its map link reports).
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using MELMEMEX.Conflict.Model;

namespace StandIn
{
    // Inside the namespace, so that the messages win over the game's global classes of the same name (RoleInfo).
    using ProtoCode;

    public class RoomHandlers
    {
        private readonly GameServer _server;
        private readonly MapTables _tables;
        /// <summary>The map server's address for the client: the settings' serverIp (the ports are the bound ones).</summary>
        private readonly string _mapIp;
        private readonly Random _seeds = new Random();
        private int _nextRoomId = 1;

        public RoomHandlers(GameServer server)
        {
            _server = server;
            string root = GameServer.FindRoot();
            _tables = new MapTables(Path.Combine(root, "Assets", "Data", "Raw"));
            using (FileStream stream = File.OpenRead(Path.Combine(root, "Assets", "Resources", "ServerSettings.json")))
            {
                _mapIp = ((Settings)new DataContractJsonSerializer(typeof(Settings)).ReadObject(stream)).serverIp;
            }
            server.On(ProtocolCommand.protobuf_GetRoom, GetRoom);
            server.On(ProtocolCommand.protobuf_GotRoom, GotRoom);
            server.On(ProtocolCommand.protobuf_LeaveQueue, LeaveQueue);
            server.On(ProtocolCommand.protobuf_MapConnection, MapConnection);
        }

        // A room right away (its bots need no waiting). A match costs vitality when it loads, so a role short of
        // it gets none. The role's record (from its BattleEnd reports) picks the client's bot strength.
        private void GetRoom(Connection conn, RoleRecord role, byte[] data)
        {
            StoreHandlers.RecoverVitality(role);
            if (role.Info.vatality < StoreHandlers.GameConsumeVit)
            {
                conn.SendError(ErrorCodes.VitalityShort);
                return;
            }
            ServerState state = _server.State;
            Room old = Room.Find(state, room => room.Role == role);
            if (old != null)
            {
                old.Close();
                state.Rooms.Remove(old.Id);
                conn.Note(old + " dropped");
            }
            Room created = new Room(_server, _tables, _nextRoomId++, Guid.NewGuid().ToString("N"), role, _seeds.Next());
            state.Rooms.Add(created.Id, created);

            S2CGetRoom reply = new S2CGetRoom
            {
                roomID = created.Id,
                key = created.Key,
                ip = _mapIp,
                tcpPort = _server.MapPort,
                udpPort = _server.UdpPort,
                winNum = role.Battles.Count(battle => battle.Rank == 1),
                gameSumNum = role.Battles.Count,
                nKillNum = role.Battles.Sum(battle => battle.Kills),
                nDeadNum = role.Battles.Count(battle => battle.Rank != 1),
            };
            conn.Note(created + " seed " + created.Seed + ", " + created.Items.Count + " loot cells");
            conn.Send(ProtocolCommand.protobuf_GetRoom, reply);
        }

        // The client has taken the room; nothing answers it.
        private void GotRoom(Connection conn, byte[] data)
        {
            C2SGotRoom request = Connection.Read<C2SGotRoom>(data);
            Room room = Mine(conn, request.roomID, request.playerID);
            conn.Note(room == null ? "no room " + request.roomID + " of role " + request.playerID : room + " taken");
        }

        // Matchmaking given up (back button or time-out): a room not yet fought in goes.
        private void LeaveQueue(Connection conn, byte[] data)
        {
            Room room = conn.Role == null ? null : Room.Find(_server.State, mine => mine.Role == conn.Role && mine.State != Room.RoomState.Over);
            if (room != null && room.State != Room.RoomState.Fight)
            {
                room.Close();
                conn.Note(room + " closed");
            }
            conn.Send(ProtocolCommand.protobuf_LeaveQueue, null);
        }

        // The map link's state as the client sees it. Disconnected comes only before the fight (the lobby's
        // handler): the room is given up. Reconnects are told to the map link itself.
        private void MapConnection(Connection conn, byte[] data)
        {
            C2SMapConnection request = Connection.Read<C2SMapConnection>(data);
            Room room = Mine(conn, request.roomID, request.playerID);
            MapConnectionState flag = (MapConnectionState)request.connectionFlag;
            if (room == null)
            {
                conn.Note(flag + ", no room " + request.roomID + " of role " + request.playerID);
                return;
            }
            if (flag == MapConnectionState.Disconnected && room.State != Room.RoomState.Fight && room.State != Room.RoomState.Over)
            {
                room.Close();
                conn.Note(room + " " + flag + ": closed");
                return;
            }
            conn.Note(room + " " + flag);
        }

        // The room of that id, if it is this link's role's and the ids agree.
        private Room Mine(Connection conn, int roomID, int playerID)
        {
            Room room;
            if (conn.Role == null || conn.Role.Info.roleID != playerID || !_server.State.Rooms.TryGetValue(roomID, out room) || room.Role != conn.Role)
            {
                return null;
            }
            return room;
        }

        /// <summary>The key of the settings file that the server reads here.</summary>
        [DataContract]
        private class Settings
        {
            [DataMember] public string serverIp;
        }
    }
}
