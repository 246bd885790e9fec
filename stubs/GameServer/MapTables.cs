// Part of the stand-in game server: what the map side reads from the game's data tables (Assets/Data/Raw):
// bot names, the gold per rank, the poison ring phases, the loot rolls and the plane settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace StandIn
{
    public class MapTables
    {
        /// <summary>What a rank without a loot.json row pays, as the client's RankReawrdList has it.</summary>
        public const int DefaultRankGold = 100;

        /// <summary>robotname.json's distinct names, in id order.</summary>
        public readonly List<string> RobotNames;
        /// <summary>baneZone.json in id order: one row per ring, the first is the whole map.</summary>
        public readonly List<RingRow> Rings;
        /// <summary>global_config.json: a role's full hp, the plane's speed and its height above the ground.</summary>
        public readonly int Hp;
        public readonly int PlaneSpeed;
        public readonly int PlaneHeight;

        private readonly Dictionary<int, int> _rankGold = new Dictionary<int, int>();
        private readonly Dictionary<string, RefreshRow> _refresh;
        private readonly Dictionary<string, GroupRow> _groups = new Dictionary<string, GroupRow>();
        private readonly Dictionary<string, ItemRow> _items;

        public MapTables(string rawFolder)
        {
            RobotNames = GameTables.Read<NameRow>(rawFolder, "robotname.json").Values.OrderBy(row => row.id).Select(row => row.name).Distinct().ToList();
            // A room's bots need distinct names, none of them the human's.
            if (RobotNames.Count < Room.Size)
            {
                throw new InvalidDataException("robotname.json has fewer than " + Room.Size + " distinct names");
            }
            Rings = GameTables.Read<RingRow>(rawFolder, "baneZone.json").Values.OrderBy(row => row.id).ToList();
            if (Rings.Count == 0)
            {
                throw new InvalidDataException("baneZone.json has no ring");
            }
            foreach (LootRow row in GameTables.Read<LootRow>(rawFolder, "loot.json").Values)
            {
                _rankGold.Add(row.id, row.rankMoneyCount);
            }
            _refresh = GameTables.Read<RefreshRow>(rawFolder, "item_refresh.json");
            // Like the client, a repeated group id keeps its first row.
            foreach (GroupRow row in GameTables.Read<GroupRow>(rawFolder, "item_refresh_group.json").Values)
            {
                if (!_groups.ContainsKey(row.groupId))
                {
                    _groups.Add(row.groupId, row);
                }
            }
            _items = GameTables.Read<ItemRow>(rawFolder, "item.json");

            Dictionary<string, ConfigRow> config = GameTables.Read<ConfigRow>(rawFolder, "global_config.json").Values.ToDictionary(row => row.name);
            Hp = config["hp"].intValue;
            PlaneSpeed = config["airdrop_airplane_speed"].intValue;
            PlaneHeight = config["airdrop_airplane_height"].intValue;
        }

        public int RankGold(int rank)
        {
            int gold;
            return _rankGold.TryGetValue(rank, out gold) ? gold : DefaultRankGold;
        }

        /// <summary>
        /// One spot of an item_refresh.json id, rolled as the client rolls its own spots: a group by weight,
        /// then an item of the group by weight. Null when the roll gives nothing (the "empty" group).
        /// </summary>
        public string RollItem(Random random, int refreshId)
        {
            RefreshRow spot = _refresh[refreshId.ToString()];
            string group = Pick(random, spot.Groups(), spot.Weights());
            GroupRow row;
            if (group == null || !_groups.TryGetValue(group, out row))
            {
                return null;
            }
            return Pick(random, row.Items(), row.Weights());
        }

        /// <summary>The count an item shows on the map, by the client's rule (GameMain.PutItemToMapLoc).</summary>
        public int ItemCount(string itemId)
        {
            ItemRow item = _items[itemId];
            if (item.type == (int)EnumItemType.Skill)
            {
                return item.var2 == "-1" ? 1 : int.Parse(item.var2);
            }
            if (item.type == (int)EnumItemType.Armor)
            {
                return item.var1;
            }
            return 1;
        }

        // Weighted pick over 1..sum, as GameMain.GenerateRefreshGruopID; null when every weight is 0.
        private static string Pick(Random random, string[] names, int[] weights)
        {
            int roll = random.Next(1, weights.Sum() + 1);
            for (int i = 0; i < names.Length; i++)
            {
                roll -= weights[i];
                if (roll <= 0)
                {
                    return names[i];
                }
            }
            return null;
        }

        [DataContract]
        public class RingRow
        {
            [DataMember] public int id;
            [DataMember] public int motionlessTime;
            [DataMember] public int mobileTime;
            [DataMember] public int hurtTime;
            [DataMember] public int hurtValue;
            [DataMember] public int radius;
        }

        [DataContract]
        private class NameRow
        {
            [DataMember] public int id;
            [DataMember] public string name;
        }

        [DataContract]
        private class LootRow
        {
            [DataMember] public int id;
            [DataMember] public int rankMoneyCount;
        }

        // The tables number their columns 1..size; the rows here have at most 6.
        [DataContract]
        private class RefreshRow
        {
            [DataMember] public int size;
            [DataMember] public string group1, group2, group3, group4, group5, group6;
            [DataMember] public int weight1, weight2, weight3, weight4, weight5, weight6;

            public string[] Groups()
            {
                return Columns(size, group1, group2, group3, group4, group5, group6);
            }

            public int[] Weights()
            {
                return Columns(size, weight1, weight2, weight3, weight4, weight5, weight6);
            }
        }

        [DataContract]
        private class GroupRow
        {
            [DataMember] public string groupId;
            [DataMember] public int size;
            [DataMember] public string item1, item2, item3, item4, item5, item6;
            [DataMember] public int weight1, weight2, weight3, weight4, weight5, weight6;

            public string[] Items()
            {
                return Columns(size, item1, item2, item3, item4, item5, item6);
            }

            public int[] Weights()
            {
                return Columns(size, weight1, weight2, weight3, weight4, weight5, weight6);
            }
        }

        private static T[] Columns<T>(int size, params T[] columns)
        {
            if (size > columns.Length)
            {
                throw new InvalidDataException("a refresh row has more than " + columns.Length + " columns");
            }
            return columns.Take(size).ToArray();
        }

        [DataContract]
        private class ItemRow
        {
            [DataMember] public int type;
            [DataMember] public int var1;
            [DataMember] public string var2;
        }

        [DataContract]
        private class ConfigRow
        {
            [DataMember] public string name;
            [DataMember] public int intValue;
        }
    }
}
