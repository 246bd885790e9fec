// Part of the stand-in game server: a match room of one human and bots (the human's client plays the bots),
// its loot, its fight timeline on a timer (plane, poison rings, airdrops) and its score (deaths, kills, result).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;

namespace StandIn
{
    // Inside the namespace, so that the messages win over the game's global classes of the same name (PlayerInfo).
    using ProtoCode;

    public class Room
    {
        /// <summary>Seats of a room: the human and Size - 1 bots; the room screen lists up to 20 (UIRoomNew).</summary>
        public const int Size = 20;
        /// <summary>The human's seat; the bots sit at 2..Size. The client reads index 0 as "no killer".</summary>
        public const int HumanIndex = 1;
        /// <summary>Seconds from the human's PlayerLoaded to FightBegin.</summary>
        public const int FightBeginDelay = 3;
        /// <summary>Seconds the passenger plane waits after FightBegin, counted down once a second.</summary>
        public const int PlaneCountdown = 5;
        /// <summary>The map is a square of 400 on x/z from 0 (the minimap centres it on 200, SmallMap); the
        /// first ring covers it. Items lie at the client's drop height (GameMain.PutItemToMapRPCLoc).</summary>
        public const float MapSize = 400f;
        public const float GroundY = 15.23f;
        /// <summary>Loot spots lie on a grid of this step and roll item_refresh id 1; an opened airdrop rolls
        /// id 2 this many times.</summary>
        public const float LootStep = 40f;
        public const int MapRefreshId = 1;
        public const int AirdropRefreshId = 2;
        public const int AirdropRolls = 3;
        /// <summary>The server's map cell ids; a client numbers its own from roomPos * 10000 + 1.</summary>
        public const int FirstCellId = 1000000;
        /// <summary>Test hook: the timeline's delays are multiplied by it (1: real seconds).</summary>
        public static double TimeScale = 1;

        public enum RoomState
        {
            Waiting,    // GetRoom answered, EnterRoom not yet
            Loading,    // LoadBegin sent
            Fight,      // FightBegin sent
            Over,       // ended or given up: no timer, no more messages
        }

        public readonly int Id;
        public readonly string Key;
        public readonly RoleRecord Role;
        public readonly int Seed;
        public RoomState State { get; private set; }
        /// <summary>The human's map TCP link (null while it is away) and UDP address (from its probe).</summary>
        public Connection Conn;
        public IPEndPoint UdpEndPoint;
        /// <summary>The highest UDP sequence number the human sent (its next one after a reconnect is this + 1).</summary>
        public uint LastUdpSeq;
        /// <summary>The seats by index (filled by EnterRoom) and the loot on the map by cell id.</summary>
        public readonly SortedDictionary<int, PlayerInfo> Players = new SortedDictionary<int, PlayerInfo>();
        public readonly Dictionary<int, MapItemInfo> Items = new Dictionary<int, MapItemInfo>();

        private readonly GameServer _server;
        private readonly MapTables _tables;
        private readonly Random _random;
        private readonly Timer _timer;
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private readonly List<KeyValuePair<double, Action>> _due = new List<KeyValuePair<double, Action>>();
        private readonly List<S2CPoisonRing> _rings = new List<S2CPoisonRing>();
        private readonly Dictionary<int, int> _crates = new Dictionary<int, int>();
        private readonly HashSet<int> _dead = new HashSet<int>();
        private readonly Dictionary<int, int> _kills = new Dictionary<int, int>();
        private readonly Dictionary<int, int> _hp = new Dictionary<int, int>();
        private S2CPoisonRing _ring;
        private double _ringStartedAt;
        private bool _loaded;
        private int _nextCellId = FirstCellId;

        /// <summary>The loot and the rings come from the seed, so a room can be played again from it.</summary>
        public Room(GameServer server, MapTables tables, int id, string key, RoleRecord role, int seed)
        {
            _server = server;
            _tables = tables;
            Id = id;
            Key = key;
            Role = role;
            Seed = seed;
            _random = new Random(seed);
            _timer = new Timer(Fire, null, Timeout.Infinite, Timeout.Infinite);

            for (float x = LootStep / 2; x < MapSize; x += LootStep)
            {
                for (float z = LootStep / 2; z < MapSize; z += LootStep)
                {
                    string itemId = _tables.RollItem(_random, MapRefreshId);
                    if (itemId != null)
                    {
                        AddItem(itemId, new Vector3New { x = x, y = GroundY, z = z }, false);
                    }
                }
            }
            MakeRings();
        }

        public static Room Find(ServerState state, Func<Room, bool> match)
        {
            return state.Rooms.Values.FirstOrDefault(match);
        }

        private int Alive
        {
            get { return Players.Count - _dead.Count; }
        }

        private double Now
        {
            get { return _clock.Elapsed.TotalSeconds; }
        }

        /// <summary>Seats the human at HumanIndex (its entry as EnterRoom sent it) and bots at 2..Size, hosted by
        /// its role, with distinct names from robotname.json; the room starts loading.</summary>
        public S2CLoadBegin Enter(Connection conn, PlayerInfo human)
        {
            Conn = conn;
            State = RoomState.Loading;
            human.playerIndex = HumanIndex;
            human.roleID = Role.Info.roleID;
            human.isAI = false;
            Players.Add(HumanIndex, human);
            List<string> names = _tables.RobotNames.Where(name => name != human.nickName).OrderBy(name => _random.Next()).ToList();
            for (int index = HumanIndex + 1; index <= Size; index++)
            {
                Players.Add(index, new PlayerInfo
                {
                    playerIndex = index,
                    roleID = human.roleID,
                    nickName = names[index - HumanIndex - 1],
                    modelID = human.modelID,
                    headIcon = human.headIcon,
                    headFrame = human.headFrame,
                    isAI = true,
                });
            }
            foreach (int index in Players.Keys)
            {
                _hp[index] = _tables.Hp;
            }

            S2CLoadBegin load = new S2CLoadBegin { randomSeed = Seed };
            load.playerInfo.AddRange(Players.Values);
            load.mapItemInfo.AddRange(Items.Values);
            return load;
        }

        /// <summary>The human has loaded the map: the fight begins a little later (once).</summary>
        public void Loaded()
        {
            if (State == RoomState.Loading && !_loaded)
            {
                _loaded = true;
                After(FightBeginDelay, BeginFight);
            }
        }

        public void Heard(uint seq)
        {
            LastUdpSeq = Math.Max(LastUdpSeq, seq);
        }

        public void SetHp(int index, int hp)
        {
            if (Players.ContainsKey(index))
            {
                _hp[index] = hp;
            }
        }

        public int KillsOf(int index)
        {
            int kills;
            return _kills.TryGetValue(index, out kills) ? kills : 0;
        }

        /// <summary>Keeps the map's loot as the messages change it (the RequestMap snapshot).</summary>
        public void PutItem(S2CPutItem item)
        {
            Items[item.id] = new MapItemInfo { id = item.id, itemId = item.itemId, count = item.num, pos = item.itemPos, itemJson = item.itemJson ?? "" };
        }

        public void RemoveItem(int id)
        {
            Items.Remove(id);
        }

        /// <summary>Sends to the human's map link, if it is there.</summary>
        public void Send(ProtocolCommand command, ProtoBuf.IExtensible message)
        {
            if (Conn != null)
            {
                Conn.Send(command, message);
            }
        }

        /// <summary>A death, counted once per seat: echoed, then the result when the human died or won.</summary>
        public void Dead(Connection conn, S2CPlayerDead death)
        {
            int index = death.playerIndex;
            if (State != RoomState.Fight || !Players.ContainsKey(index) || _dead.Contains(index))
            {
                conn.Note("seat " + index + " is not alive in a fight: ignored");
                return;
            }
            int rank = Alive;
            _dead.Add(index);
            int killer = death.killerID;
            bool byPlayer = killer != 0 && killer != index && Players.ContainsKey(killer);
            if (byPlayer)
            {
                _kills[killer] = KillsOf(killer) + 1;
            }
            Send(ProtocolCommand.protobuf_PlayerDead, death);
            conn.Note("seat " + index + " dead" + (byPlayer ? " by " + killer : "") + ", " + Alive + " alive");

            if (index == HumanIndex)
            {
                End(conn, rank, byPlayer ? Players[killer].nickName : death.killName);
            }
            else if (Alive == 1)
            {
                End(conn, 1, "");
            }
        }

        // The human's result (gold by rank from loot.json), then the room is over.
        private void End(Connection conn, int rank, string killName)
        {
            S2CFightEnd end = new S2CFightEnd
            {
                rank = rank,
                gold = _tables.RankGold(rank),
                killCount = KillsOf(HumanIndex),
                killName = killName ?? "",
            };
            Send(ProtocolCommand.protobuf_FightEnd, end);
            Send(ProtocolCommand.protobuf_RoomOver, null);
            conn.Note("rank " + end.rank + ", " + end.killCount + " kills, gold " + end.gold + "; room over");
            Close();
        }

        /// <summary>The human left: the others would see it go (S2CLeaveRoom), but there are only bots.</summary>
        public void Leave(Connection conn)
        {
            conn.Note("seat " + HumanIndex + " left; room over");
            Close();
        }

        /// <summary>Opens an airdrop the server dropped, once: the crate goes and its contents (item_refresh
        /// id 2) fall around it.</summary>
        public void OpenAirDrop(Connection conn, int airdropID, int cellId)
        {
            int crate;
            if (State != RoomState.Fight || !_crates.TryGetValue(airdropID, out crate) || crate != cellId)
            {
                conn.Note("no closed airdrop " + airdropID + " in cell " + cellId);
                return;
            }
            _crates.Remove(airdropID);
            Vector3New at = _rings[airdropID - 1].airdropPos;
            Send(ProtocolCommand.protobuf_OpenAirDrop, new S2COpenAirDrop { id = airdropID });
            Send(ProtocolCommand.protobuf_RemoveItem, new S2CRemoveItem { playerIndex = HumanIndex, id = cellId });
            List<string> contents = new List<string>();
            for (int i = 0; i < AirdropRolls; i++)
            {
                string itemId = _tables.RollItem(_random, AirdropRefreshId);
                if (itemId != null)
                {
                    double angle = 2 * Math.PI * i / AirdropRolls;
                    Vector3New pos = new Vector3New { x = at.x + 1.5f * (float)Math.Cos(angle), y = GroundY, z = at.z + 1.5f * (float)Math.Sin(angle) };
                    Send(ProtocolCommand.protobuf_PutItem, AddItem(itemId, pos, true));
                    contents.Add(itemId);
                }
            }
            conn.Note("airdrop " + airdropID + " opened: " + string.Join(", ", contents));
        }

        /// <summary>What a reconnecting client needs to catch up: the living seats, the loot, the ring.</summary>
        public S2CRequestMap Snapshot()
        {
            S2CRequestMap map = new S2CRequestMap
            {
                udpSeqNum = (int)(LastUdpSeq + 1),
                mapPoisonRing = _ring,
                mapPoisonRingTime = _ring == null ? 0f : (float)((Now - _ringStartedAt) / TimeScale),
            };
            foreach (int index in Players.Keys.Where(index => !_dead.Contains(index)))
            {
                map.mapPlayersInfo.Add(new S2CMapPlayerInfo { playerIndex = index, hp = _hp[index], killCount = KillsOf(index) });
            }
            map.mapItemInfo.AddRange(Items.Values);
            return map;
        }

        /// <summary>Stops the timeline; the room stays known (for FightOver answers) until the role's next room.</summary>
        public void Close()
        {
            State = RoomState.Over;
            _due.Clear();
            _timer.Dispose();
        }

        public override string ToString()
        {
            return "room#" + Id;
        }

        // A cell of the server's own loot.
        private S2CPutItem AddItem(string itemId, Vector3New pos, bool isDropItem)
        {
            S2CPutItem item = new S2CPutItem
            {
                playerIndex = 0,
                id = _nextCellId++,
                itemId = itemId,
                itemPos = pos,
                num = _tables.ItemCount(itemId),
                isDropItem = isDropItem,
                itemJson = "",
            };
            PutItem(item);
            return item;
        }

        // One phase per baneZone.json row: the current ring (the first is the map) shrinks to the next row's
        // radius (0 after the last) around a centre inside it. Each phase sends a supply plane across the map,
        // over a point of the new safe ring. Airdrop positions are world x/z; their y is left 0 (the client
        // keeps it for the minimap, AirDropManager).
        private void MakeRings()
        {
            List<MapTables.RingRow> rows = _tables.Rings;
            float cx = MapSize / 2, cz = MapSize / 2;
            for (int i = 0; i < rows.Count; i++)
            {
                int radius = rows[i].radius;
                int next = i + 1 < rows.Count ? rows[i + 1].radius : 0;
                float[] small = InCircle(cx, cz, radius - next);
                float[] drop = InCircle(small[0], small[1], next);
                double angle = _random.NextDouble() * 2 * Math.PI;
                float dx = (float)Math.Cos(angle), dz = (float)Math.Sin(angle);
                float[] start = ToEdge(drop, -dx, -dz);
                float[] end = ToEdge(drop, dx, dz);
                _rings.Add(new S2CPoisonRing
                {
                    id = rows[i].id,
                    total = rows.Count,
                    bigPos = new Vector3New { x = cx, y = GroundY, z = cz },
                    smallPos = new Vector3New { x = small[0], y = GroundY, z = small[1] },
                    radius = radius,
                    nextRadius = next,
                    motionlessTime = rows[i].motionlessTime,
                    mobileTime = rows[i].mobileTime,
                    hurtTime = rows[i].hurtTime,
                    hurtValue = rows[i].hurtValue,
                    airdropID = i + 1,
                    airdropPos = new Vector3New { x = drop[0], y = 0, z = drop[1] },
                    startFlyPos = new Vector3New { x = start[0], y = 0, z = start[1] },
                    endFlyPos = new Vector3New { x = end[0], y = 0, z = end[1] },
                });
                cx = small[0];
                cz = small[1];
            }
        }

        // A random point within radius r of (x, z), spread evenly over the disc.
        private float[] InCircle(float x, float z, float r)
        {
            double angle = _random.NextDouble() * 2 * Math.PI;
            double distance = Math.Max(0, r) * Math.Sqrt(_random.NextDouble());
            return new[] { x + (float)(distance * Math.Cos(angle)), z + (float)(distance * Math.Sin(angle)) };
        }

        // Where the line from p along (dx, dz) leaves the map.
        private static float[] ToEdge(float[] p, float dx, float dz)
        {
            float t = float.MaxValue;
            if (dx != 0)
            {
                t = Math.Min(t, ((dx > 0 ? MapSize : 0) - p[0]) / dx);
            }
            if (dz != 0)
            {
                t = Math.Min(t, ((dz > 0 ? MapSize : 0) - p[1]) / dz);
            }
            return new[] { p[0] + t * dx, p[1] + t * dz };
        }

        private static float Distance(Vector3New a, Vector3New b)
        {
            float dx = a.x - b.x, dz = a.z - b.z;
            return (float)Math.Sqrt(dx * dx + dz * dz);
        }

        // The timeline, in seconds after FightBegin: the plane's countdown, its take-off, then each ring phase
        // when the previous one has shrunk (motionlessTime + mobileTime), its crate when its plane is over the drop.
        private void BeginFight()
        {
            State = RoomState.Fight;
            Push(ProtocolCommand.protobuf_FightBegin, null, "");
            for (int left = PlaneCountdown; left > 0; left--)
            {
                int remaining = left;
                After(PlaneCountdown - left, () => Push(ProtocolCommand.protobuf_WaitForPassengerPlane, new S2CWaitForPassengerPlane { remainingTime = remaining }, remaining + " s"));
            }
            After(PlaneCountdown, TakeOff);
            double at = PlaneCountdown;
            foreach (S2CPoisonRing ring in _rings)
            {
                S2CPoisonRing phase = ring;
                After(at, () => StartRing(phase));
                After(at + Distance(phase.startFlyPos, phase.airdropPos) / _tables.PlaneSpeed, () => DropCrate(phase));
                at += phase.motionlessTime + phase.mobileTime;
            }
        }

        // The passenger plane flies in from the map's edge, at the planes' height (global_config), and drops the
        // human over the first safe ring.
        private void TakeOff()
        {
            S2CPoisonRing first = _rings[0];
            float[] stop = InCircle(first.smallPos.x, first.smallPos.z, first.nextRadius);
            double angle = _random.NextDouble() * 2 * Math.PI;
            float[] start = ToEdge(stop, (float)Math.Cos(angle), (float)Math.Sin(angle));
            float y = GroundY + _tables.PlaneHeight;
            S2CPassengerPlaneTakeOff plane = new S2CPassengerPlaneTakeOff
            {
                startPos = new Vector3New { x = start[0], y = y, z = start[1] },
                stopPos = new Vector3New { x = stop[0], y = y, z = stop[1] },
                flySpeed = _tables.PlaneSpeed,
            };
            Push(ProtocolCommand.protobuf_PassengerPlaneTakeOff, plane, string.Format("({0:0},{1:0}) to ({2:0},{3:0})", start[0], start[1], stop[0], stop[1]));
        }

        private void StartRing(S2CPoisonRing phase)
        {
            _ring = phase;
            _ringStartedAt = Now;
            Push(ProtocolCommand.protobuf_PoisonRing, phase, string.Format("{0}/{1}: radius {2} to {3}, airdrop {4} at ({5:0},{6:0})",
                phase.id, phase.total, phase.radius, phase.nextRadius, phase.airdropID, phase.airdropPos.x, phase.airdropPos.z));
        }

        private void DropCrate(S2CPoisonRing phase)
        {
            int cellId = _nextCellId++;
            _crates.Add(phase.airdropID, cellId);
            S2CPutItem crate = new S2CPutItem
            {
                playerIndex = 0,
                id = cellId,
                itemId = "airdrop",
                itemPos = new Vector3New { x = phase.airdropPos.x, y = GroundY, z = phase.airdropPos.z },
                num = 1,
                isDropItem = false,
                itemJson = "",
            };
            Push(ProtocolCommand.protobuf_CreateAirDrop, new S2CCreateAirDrop { id = phase.airdropID, item = crate }, "airdrop " + phase.airdropID + " in cell " + cellId);
        }

        // A message of the timeline, with its log line.
        private void Push(ProtocolCommand command, ProtoBuf.IExtensible message, string detail)
        {
            Send(command, message);
            GameServer.Log(this + " -> " + command + (detail.Length > 0 ? " " + detail : "") + (Conn == null ? " (map link away)" : ""));
        }

        private void After(double seconds, Action action)
        {
            _due.Add(new KeyValuePair<double, Action>(Now + seconds * TimeScale, action));
            Arm();
        }

        private void Arm()
        {
            if (State == RoomState.Over || _due.Count == 0)
            {
                return;
            }
            double wait = _due.Min(due => due.Key) - Now;
            _timer.Change((long)Math.Max(0, Math.Ceiling(wait * 1000)), Timeout.Infinite);
        }

        // Runs what is due, in time order, under the handlers' lock.
        private void Fire(object unused)
        {
            _server.RunLocked(() =>
            {
                double now = Now;
                List<KeyValuePair<double, Action>> ready = _due.Where(due => due.Key <= now).OrderBy(due => due.Key).ToList();
                foreach (KeyValuePair<double, Action> due in ready)
                {
                    _due.Remove(due);
                }
                foreach (KeyValuePair<double, Action> due in ready)
                {
                    if (State == RoomState.Over)
                    {
                        break;
                    }
                    try
                    {
                        due.Value();
                    }
                    catch (Exception e)
                    {
                        GameServer.Log(this + " timeline failed: " + e.GetType().Name + ": " + e.Message);
                    }
                }
                Arm();
            });
        }
    }
}
