// Part of the stand-in game server: the lobby link's profile requests (nickname, head icon and frame, the
// role's current places on the rank boards, with the red dot of the boards whose place has an award).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using PropKey = EnumPlayerDataKey.EnumPlayerPropKey;

namespace StandIn
{
    // Inside the namespace, so that the messages win over the game's global classes of the same name (RoleInfo).
    using ProtoCode;

    public class ProfileHandlers
    {
        // portrait.json types.
        private const int HeadIconType = 1;
        private const int HeadFrameType = 2;

        private readonly GameServer _server;
        private readonly Dictionary<string, PortraitRow> _portraits = new Dictionary<string, PortraitRow>();
        /// <summary>global_config fix_name_need_gold: what a new nickname costs, in gold.</summary>
        private readonly int _changeNameGold;
        /// <summary>global_config rank_player_count: how many places a rank board has.</summary>
        private readonly int _rankPlaces;
        /// <summary>rank.json: the places 1 to this have an award.</summary>
        private readonly int _awardPlaces;
        /// <summary>The client's own name rules (Resources/Data/NicknameRule/BadCharacters, split on commas).</summary>
        private readonly string[] _badCharacters;

        public ProfileHandlers(GameServer server)
        {
            _server = server;
            string raw = Path.Combine(GameServer.FindRoot(), "Assets", "Data", "Raw");
            foreach (PortraitRow row in GameTables.Read<PortraitRow>(raw, "portrait.json").Values)
            {
                _portraits.Add(row.itemId, row);
            }
            Dictionary<string, int> config = new Dictionary<string, int>();
            foreach (ConfigRow row in GameTables.Read<ConfigRow>(raw, "global_config.json").Values)
            {
                config[row.name] = row.intValue;
            }
            _changeNameGold = config["fix_name_need_gold"];
            _rankPlaces = config["rank_player_count"];
            _awardPlaces = GameTables.Read<RankRow>(raw, "rank.json").Count;
            _badCharacters = File.ReadAllText(Path.Combine(GameServer.FindRoot(), "Assets", "Resources", "Data", "NicknameRule", "BadCharacters.txt")).Split(',');

            server.On(ProtocolCommand.protobuf_ChangeNickName, ChangeNickName);
            server.On(ProtocolCommand.protobuf_GetHeadIconInfo, GetHeadIconInfo);
            server.On(ProtocolCommand.protobuf_ChangeHeadIcon, ChangeHeadIcon);
            server.On(ProtocolCommand.protobuf_GetHeadFrameInfo, GetHeadFrameInfo);
            server.On(ProtocolCommand.protobuf_ChangeHeadFrame, ChangeHeadFrame);
            server.On(ProtocolCommand.protobuf_GetCurrentRank, GetCurrentRank);
            server.On(ProtocolCommand.protobuf_ClearRole, ClearRole);
        }

        // The player's data is deleted: the role is gone; the client then clears its prefs and quits (DeletePanel).
        private void ClearRole(Connection conn, RoleRecord role, byte[] data)
        {
            _server.State.RemoveRole(role);
            conn.Role = null;
            conn.Note("role " + role.Info.roleID + " deleted");
            // The client reads nothing from the reply: an empty body.
            conn.Send(ProtocolCommand.protobuf_ClearRole, null);
        }

        /// <summary>As the client's Utils.ValidateNewplayerName: more than blanks, and none of the bad-character rules.</summary>
        public bool IsValidName(string name)
        {
            if (string.IsNullOrEmpty(name) || name.Trim().Length == 0)
            {
                return false;
            }
            foreach (string rule in _badCharacters)
            {
                if (rule.Length > 0 && name.IndexOf(rule, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return false;
                }
            }
            return true;
        }

        // Costs fix_name_need_gold; the new gold comes as an update before the reply (PlayerChangeName).
        private void ChangeNickName(Connection conn, RoleRecord role, byte[] data)
        {
            C2SChangeNickName request = Connection.Read<C2SChangeNickName>(data);
            if (!IsValidName(request.nickName))
            {
                conn.SendError(ErrorCodes.NameInvalid);
                return;
            }
            if (_server.State.IsNickNameTaken(request.nickName))
            {
                conn.SendError(ErrorCodes.NameRepetition);
                return;
            }
            if (role.Info.props[(int)PropKey.Gold] < _changeNameGold)
            {
                conn.SendError(ErrorCodes.NoGold);
                return;
            }

            role.Info.props[(int)PropKey.Gold] -= _changeNameGold;
            conn.Note(role.Info.nickName + " -> " + request.nickName + ", gold -" + _changeNameGold);
            role.Info.nickName = request.nickName;
            StoreHandlers.SendUpdate(conn, StoreHandlers.Props(role, PropKey.Gold));
            conn.Send(ProtocolCommand.protobuf_ChangeNickName, new S2CChangeNickName());
        }

        // Only the owned icons are listed (the client greys the rest); state 1 marks the one worn.
        private void GetHeadIconInfo(Connection conn, RoleRecord role, byte[] data)
        {
            S2CGetHeadIconInfo reply = new S2CGetHeadIconInfo();
            foreach (PortraitRow row in _portraits.Values)
            {
                if (row.type == HeadIconType && Owns(role, row))
                {
                    reply.headIconInfos.Add(new HeadIconInfo { itemID = row.itemId, state = row.itemId == role.Info.headIcon ? 1 : 0 });
                }
            }
            conn.Note(reply.headIconInfos.Count + " icons");
            conn.Send(ProtocolCommand.protobuf_GetHeadIconInfo, reply);
        }

        private void ChangeHeadIcon(Connection conn, RoleRecord role, byte[] data)
        {
            C2SChangeHeadIcon request = Connection.Read<C2SChangeHeadIcon>(data);
            if (!Owns(role, request.itemID, HeadIconType))
            {
                conn.SendError(ErrorCodes.ItemNotOwned);
                return;
            }
            role.Info.headIcon = request.itemID;
            conn.Note("icon " + request.itemID);
            conn.Send(ProtocolCommand.protobuf_ChangeHeadIcon, new S2CChangeHeadIcon());
        }

        private void GetHeadFrameInfo(Connection conn, RoleRecord role, byte[] data)
        {
            S2CGetHeadFrameInfo reply = new S2CGetHeadFrameInfo();
            foreach (PortraitRow row in _portraits.Values)
            {
                if (row.type == HeadFrameType && Owns(role, row))
                {
                    reply.headFrameInfos.Add(new HeadFrameInfo { itemID = row.itemId, state = row.itemId == role.Info.headFrame ? 1 : 0 });
                }
            }
            conn.Note(reply.headFrameInfos.Count + " frames");
            conn.Send(ProtocolCommand.protobuf_GetHeadFrameInfo, reply);
        }

        private void ChangeHeadFrame(Connection conn, RoleRecord role, byte[] data)
        {
            C2SChangeHeadFrame request = Connection.Read<C2SChangeHeadFrame>(data);
            if (!Owns(role, request.itemID, HeadFrameType))
            {
                conn.SendError(ErrorCodes.ItemNotOwned);
                return;
            }
            role.Info.headFrame = request.itemID;
            conn.Note("frame " + request.itemID);
            conn.Send(ProtocolCommand.protobuf_ChangeHeadFrame, new S2CChangeHeadFrame());
        }

        // Type 5 asks for all four boards; the client indexes exactly four places (0 = not placed).
        private void GetCurrentRank(Connection conn, RoleRecord role, byte[] data)
        {
            C2SGetCurrentRank request = Connection.Read<C2SGetCurrentRank>(data);
            S2CGetCurrentRank reply = new S2CGetCurrentRank { type = request.type };
            reply.rank.AddRange(Places(role));
            conn.Note("places " + string.Join(",", reply.rank));
            conn.Send(ProtocolCommand.protobuf_GetCurrentRank, reply);
            // The red dot: 1 on each board whose place has an award waiting.
            int[] dots = reply.rank.ConvertAll(place => place > 0 && place <= _awardPlaces ? 1 : 0).ToArray();
            conn.Send(ProtocolCommand.protobuf_RedDot, new S2CGetRankRedPoint { todayEat = dots[0], todaykill = dots[1], weekEat = dots[2], weekKill = dots[3] });
        }

        /// <summary>
        /// The role's place on the boards today's wins, today's kills, this week's wins, this week's kills (the
        /// client's order): among the roles with a score above 0, best first, ties by role id; 0 when the role
        /// has no score or is below the last place.
        /// </summary>
        private int[] Places(RoleRecord role)
        {
            DateTime today = DateTime.Today;
            DateTime week = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
            int[] places = new int[4];
            for (int board = 0; board < 4; board++)
            {
                DateTime since = board < 2 ? today : week;
                bool wins = board % 2 == 0;
                int mine = Score(role, since, wins);
                if (mine == 0)
                {
                    continue;
                }
                int place = 1;
                foreach (RoleRecord other in _server.State.Roles)
                {
                    int score = Score(other, since, wins);
                    if (score > mine || (score == mine && other.Info.roleID < role.Info.roleID))
                    {
                        place++;
                    }
                }
                places[board] = place <= _rankPlaces ? place : 0;
            }
            return places;
        }

        private static int Score(RoleRecord role, DateTime since, bool wins)
        {
            int score = 0;
            foreach (StoreHandlers.Battle battle in role.Battles)
            {
                if (battle.Time >= since)
                {
                    score += wins ? (battle.Rank == 1 ? 1 : 0) : battle.Kills;
                }
            }
            return score;
        }

        private bool Owns(RoleRecord role, string itemID, int type)
        {
            PortraitRow row;
            return itemID != null && _portraits.TryGetValue(itemID, out row) && row.type == type && Owns(role, row);
        }

        // getway 0 is free, 1 comes at level getWayVar, 2 with a place within getWayVar on any board.
        private bool Owns(RoleRecord role, PortraitRow row)
        {
            switch (row.getway)
            {
                case 0:
                    return true;
                case 1:
                    return role.Info.props[(int)PropKey.Level] >= int.Parse(row.getWayVar);
                case 2:
                    foreach (int place in Places(role))
                    {
                        if (place > 0 && place <= int.Parse(row.getWayVar))
                        {
                            return true;
                        }
                    }
                    return false;
                default:
                    return false;
            }
        }

        [DataContract]
        private class PortraitRow
        {
            [DataMember] public string itemId;
            [DataMember] public int type;
            [DataMember] public int getway;
            [DataMember] public string getWayVar;
        }

        [DataContract]
        private class ConfigRow
        {
            [DataMember] public string name;
            [DataMember] public int intValue;
        }

        [DataContract]
        private class RankRow
        {
            [DataMember] public int id;
        }
    }
}
