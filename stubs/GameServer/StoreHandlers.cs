// Part of the stand-in game server: the lobby link's store and reward requests (heroes, gold for diamonds,
// vitality, rewarded videos, treasure boxes, the end of a match). Every balance change reaches the client as an S2CUpdateInfo
// with the new values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using PropKey = EnumPlayerDataKey.EnumPlayerPropKey;

namespace StandIn
{
    // Inside the namespace, so that the messages win over the game's global classes of the same name (RoleInfo).
    using ProtoCode;

    public class StoreHandlers
    {
        // Vitality rules of the stand-in (no table has them); the client learns them from QueryVitality.
        public const int VitalityMax = LobbyHandlers.StartVitality;
        public const int VitalityRecoveryTime = 360;    // seconds a point takes to come back
        public const int VitalityRecoveryPoint = 1;
        public const int GameConsumeVit = 10;           // what a match costs when it loads
        public const int VitalityBuysPerDay = 3;
        public const int VitalityBuyCost = 100;         // gold, times the number of the buy that day
        public const int VitalityBuyGot = 50;

        // Experience of a match (no table has it).
        public const int ExpPerMatch = 20;
        public const int ExpPerKill = 10;
        // Gold for a rank that loot.json has no row for, as the client's RankReawrdList.GetRankRrwardGold.
        public const int DefaultRankGold = 100;

        // C2SSeeUnityAd.type: where the video was asked for.
        private const int AdStore = 0;
        private const int AdResultGold = 1;
        private const int AdTitle = 2;
        private const int AdVitality = 3;
        private const int AdResultVitality = 4;
        private const int AdDiamond = 5;

        private readonly GameServer _server;
        private readonly Dictionary<int, ShopRow> _shop = new Dictionary<int, ShopRow>();
        private readonly Dictionary<string, HeroRow> _heroes;
        private readonly Dictionary<int, MoneyRow> _money = new Dictionary<int, MoneyRow>();
        private readonly Dictionary<int, int> _rankGold = new Dictionary<int, int>();
        /// <summary>Experience that fills each level (playerlevel.json).</summary>
        private readonly Dictionary<int, int> _levelExp = new Dictionary<int, int>();
        private readonly SortedDictionary<int, BoxRow> _boxes = new SortedDictionary<int, BoxRow>();
        private readonly AdSettings _ads;

        public StoreHandlers(GameServer server)
        {
            _server = server;
            string root = GameServer.FindRoot();
            string raw = Path.Combine(root, "Assets", "Data", "Raw");
            foreach (ShopRow row in GameTables.Read<ShopRow>(raw, "shop.json").Values)
            {
                _shop.Add(row.id, row);
            }
            _heroes = GameTables.Read<HeroRow>(raw, "hero.json");
            foreach (MoneyRow row in GameTables.Read<MoneyRow>(raw, "buyMoney.json").Values)
            {
                _money.Add(row.id, row);
            }
            foreach (LootRow row in GameTables.Read<LootRow>(raw, "loot.json").Values)
            {
                _rankGold.Add(row.id, row.rankMoneyCount);
            }
            foreach (LevelRow row in GameTables.Read<LevelRow>(raw, "playerlevel.json").Values)
            {
                _levelExp.Add(row.id, row.exp);
            }
            foreach (BoxRow row in GameTables.Read<BoxRow>(raw, "box.json").Values)
            {
                _boxes.Add(row.id, row);
            }
            // The video rewards are the client's own settings (ServerManager).
            using (FileStream stream = File.OpenRead(Path.Combine(root, "Assets", "Resources", "ServerSettings.json")))
            {
                _ads = (AdSettings)new DataContractJsonSerializer(typeof(AdSettings)).ReadObject(stream);
            }

            server.On(ProtocolCommand.protobuf_BuyItem, BuyItem);
            server.On(ProtocolCommand.protobuf_HeroCompund, HeroCompund);
            server.On(ProtocolCommand.protobuf_UseItem, UseItem);
            server.On(ProtocolCommand.protobuf_BuyMoney, BuyMoney);
            server.On(ProtocolCommand.protobuf_QueryVitality, QueryVitality);
            server.On(ProtocolCommand.protobuf_GetVitality, GetVitality);
            server.On(ProtocolCommand.protobuf_UnityAD, UnityAD);
            server.On(ProtocolCommand.protobuf_UnityADFinish, UnityADFinish);
            server.On(ProtocolCommand.protobuf_BattleEnd, BattleEnd);
            server.On(ProtocolCommand.protobuf_PieceBoxQuery, PieceBoxQuery);
            server.On(ProtocolCommand.protobuf_OpenPieceBox, OpenPieceBox);
        }

        // Buys the hero of a shop entry, paying for the missing share of its material (UIStoreDialog's price:
        // round(missing / needed * price), in diamonds for shop type 1, else gold); the material held is used up
        // and the hero is worn. One update carries the lot, then the reply.
        private void BuyItem(Connection conn, RoleRecord role, byte[] data)
        {
            C2SBuyItem request = Connection.Read<C2SBuyItem>(data);
            ShopRow shop;
            HeroRow hero;
            if (!_shop.TryGetValue(request.itemID, out shop) || !_heroes.TryGetValue(shop.item_id, out hero))
            {
                conn.SendError(ErrorCodes.ItemNotOwned);
                return;
            }
            if (role.FindItem(hero.itemID) != null)
            {
                conn.SendError(ErrorCodes.ItemOwned);
                return;
            }
            ItemInfo material = role.FindItem(hero.needMaterial);
            int have = material == null ? 0 : material.itemCount;
            int cost = Math.Max(0, (int)Math.Round((hero.needMaterialCount - have) * 1f / hero.needMaterialCount * shop.price));
            PropKey currency = shop.type == 1 ? PropKey.Hc : PropKey.Gold;
            if (role.Info.props[(int)currency] < cost)
            {
                conn.SendError(currency == PropKey.Hc ? ErrorCodes.NoDiamond : ErrorCodes.NoGold);
                return;
            }

            List<UpdateInfo> updates = new List<UpdateInfo>();
            role.Info.props[(int)currency] -= cost;
            updates.Add(Props(role, currency));
            if (have > 0)
            {
                updates.Add(TakeItem(role, material, have));
            }
            updates.Add(AddHero(role, hero.itemID));
            conn.Note(hero.itemID + " for " + cost + " " + currency + ", " + have + " pieces");
            SendUpdate(conn, updates.ToArray());
            conn.Send(ProtocolCommand.protobuf_BuyItem, null);
        }

        // Crafts a hero (id = its item id) from needMaterialCount pieces; the hero is worn.
        private void HeroCompund(Connection conn, RoleRecord role, byte[] data)
        {
            C2SHeroCompund request = Connection.Read<C2SHeroCompund>(data);
            HeroRow hero;
            if (request.id == null || !_heroes.TryGetValue(request.id, out hero))
            {
                conn.SendError(ErrorCodes.ItemNotOwned);
                return;
            }
            if (role.FindItem(hero.itemID) != null)
            {
                conn.SendError(ErrorCodes.ItemOwned);
                return;
            }
            ItemInfo material = role.FindItem(hero.needMaterial);
            if (material == null || material.itemCount < hero.needMaterialCount)
            {
                conn.SendError(ErrorCodes.MaterialShort);
                return;
            }

            conn.Note(hero.itemID + " from " + hero.needMaterialCount + " of " + material.itemCount + " pieces");
            SendUpdate(conn, TakeItem(role, material, hero.needMaterialCount), AddHero(role, hero.itemID));
            conn.Send(ProtocolCommand.protobuf_HeroCompund, new S2CHeroCompund());
        }

        // Wears an owned hero: the role's modelID changes.
        private void UseItem(Connection conn, RoleRecord role, byte[] data)
        {
            C2SUseItem request = Connection.Read<C2SUseItem>(data);
            ItemInfo hero = request.itemID == null ? null : role.FindItem(request.itemID);
            if (hero == null || !_heroes.ContainsKey(hero.itemID))
            {
                conn.SendError(ErrorCodes.ItemNotOwned);
                return;
            }
            Wear(role, hero);
            conn.Note("wears " + hero.itemID);
            conn.Send(ProtocolCommand.protobuf_UseItem, null);
        }

        // Gold for diamonds (buyMoney.json); the gold gain alone makes the client pop up UIGetGold.
        private void BuyMoney(Connection conn, RoleRecord role, byte[] data)
        {
            C2SBuyMoney request = Connection.Read<C2SBuyMoney>(data);
            MoneyRow row;
            if (!_money.TryGetValue(request.id, out row))
            {
                conn.SendError(ErrorCodes.ItemNotOwned);
                return;
            }
            if (role.Info.props[(int)PropKey.Hc] < row.costDiamond)
            {
                conn.SendError(ErrorCodes.NoDiamond);
                return;
            }
            role.Info.props[(int)PropKey.Hc] -= row.costDiamond;
            role.Info.props[(int)PropKey.Gold] += row.getMoney;
            conn.Note(row.costDiamond + " diamonds for " + row.getMoney + " gold");
            SendUpdate(conn, Props(role, PropKey.Gold, PropKey.Hc));
            conn.Send(ProtocolCommand.protobuf_BuyMoney, null);
        }

        // The vitality rules and the role's vitality state.
        private void QueryVitality(Connection conn, RoleRecord role, byte[] data)
        {
            RecoverVitality(role);
            StoreRecord store = Today(role);
            int nextPoint = VitalityRecoveryTime;
            if (role.Info.vatality < VitalityMax)
            {
                nextPoint -= (int)(DateTime.Now - store.RecoveredAt).TotalSeconds;
            }
            S2CQueryVitality reply = new S2CQueryVitality
            {
                maxCanBuyCount = VitalityBuysPerDay,
                hasBuyCount = store.VitalityBuys,
                nextCostSc = VitalityBuyCost * (store.VitalityBuys + 1),
                nextGotVit = VitalityBuyGot,
                vitRecoveryTime = VitalityRecoveryTime,
                vitRecoveryPoint = VitalityRecoveryPoint,
                vitMaxValue = VitalityMax,
                gameConsumeVit = GameConsumeVit,
                adSeeCount = store.VitalityAds,
                remVitRocTime = nextPoint,
                vitality = role.Info.vatality,
            };
            conn.Note("vitality " + reply.vitality + ", " + reply.hasBuyCount + " bought, " + reply.adSeeCount + " videos");
            conn.Send(ProtocolCommand.protobuf_QueryVitality, reply);
        }

        // Buys vitality with gold (the request body is ignored: the client sends an S2CBuyVitality). The reply
        // comes before the gold update, because the client takes the price off its gold itself on the reply.
        private void GetVitality(Connection conn, RoleRecord role, byte[] data)
        {
            RecoverVitality(role);
            StoreRecord store = Today(role);
            if (store.VitalityBuys >= VitalityBuysPerDay)
            {
                conn.SendError(ErrorCodes.VitalityBuysUsed);
                return;
            }
            int cost = VitalityBuyCost * (store.VitalityBuys + 1);
            if (role.Info.props[(int)PropKey.Gold] < cost)
            {
                conn.SendError(ErrorCodes.NoGold);
                return;
            }
            role.Info.props[(int)PropKey.Gold] -= cost;
            role.Info.vatality += VitalityBuyGot;
            store.VitalityBuys++;
            conn.Note("vitality +" + VitalityBuyGot + " = " + role.Info.vatality + " for " + cost + " gold");
            conn.Send(ProtocolCommand.protobuf_GetVitality, new S2CBuyVitality
            {
                vitality = role.Info.vatality,
                hasBuyCount = store.VitalityBuys,
                nextCostSc = VitalityBuyCost * (store.VitalityBuys + 1),
                nextGotVit = VitalityBuyGot,
            });
            SendUpdate(conn, Props(role, PropKey.Gold));
        }

        // A video is asked for. Gold videos pay their start reward (ServerSettings *S) and wait for the finish;
        // vitality videos pay at once with S2CUpVit, and the vitality panel (type 3) gets no UnityAD reply, which
        // it ignores and every other open screen would take for its own.
        private void UnityAD(Connection conn, RoleRecord role, byte[] data)
        {
            C2SSeeUnityAd request = Connection.Read<C2SSeeUnityAd>(data);
            conn.Note("type " + request.type);
            switch (request.type)
            {
                case AdStore:
                    Pay(conn, role, PropKey.Gold, _ads.s_videoADGoldStoreS);
                    break;
                case AdResultGold:
                    Pay(conn, role, PropKey.Gold, _ads.s_videoADGoldGameReslutS);
                    break;
                case AdTitle:
                    Pay(conn, role, PropKey.Gold, _ads.s_videoADTitleS);
                    break;
                case AdDiamond:
                    break;
                case AdVitality:
                    RecoverVitality(role);
                    StoreRecord store = Today(role);
                    if (store.VitalityAds >= _ads.s_videoADCountVitality)
                    {
                        conn.SendError(ErrorCodes.VitalityVideosUsed);
                        return;
                    }
                    store.VitalityAds++;
                    AddVitality(conn, role, _ads.s_videoADPointVitality);
                    return;
                case AdResultVitality:
                    RecoverVitality(role);
                    AddVitality(conn, role, _ads.s_videoADPointResult);
                    conn.Send(ProtocolCommand.protobuf_UnityAD, null);
                    return;
                default:
                    conn.SendError(ErrorCodes.AdNotReady);
                    return;
            }
            role.Store.PendingAds.Add(request.type);
            conn.Send(ProtocolCommand.protobuf_UnityAD, null);
        }

        // A video of a type that was asked for has been watched: its finish reward (ServerSettings *E).
        private void UnityADFinish(Connection conn, RoleRecord role, byte[] data)
        {
            C2SSeeUnityAdFinish request = Connection.Read<C2SSeeUnityAdFinish>(data);
            conn.Note("type " + request.type);
            if (!role.Store.PendingAds.Remove(request.type))
            {
                conn.SendError(ErrorCodes.AdNotReady);
                return;
            }
            switch (request.type)
            {
                case AdStore:
                    Pay(conn, role, PropKey.Gold, _ads.s_videoADGoldStoreE);
                    break;
                case AdResultGold:
                    Pay(conn, role, PropKey.Gold, _ads.s_videoADGoldGameReslutE);
                    break;
                case AdTitle:
                    Pay(conn, role, PropKey.Gold, _ads.s_videoADTitleE);
                    break;
                case AdDiamond:
                    Pay(conn, role, PropKey.Hc, _ads.s_videoADDiamondE);
                    break;
            }
            conn.Send(ProtocolCommand.protobuf_UnityADFinish, null);
        }

        // The client's report of a finished match: gold for the rank (loot.json, as FightEnd showed it),
        // experience for the match and its kills, levels from playerlevel.json; sc is the gold.
        private void BattleEnd(Connection conn, RoleRecord role, byte[] data)
        {
            C2SBattleEnd request = Connection.Read<C2SBattleEnd>(data);
            int kills = Math.Max(0, request.killNum);
            int gold;
            if (!_rankGold.TryGetValue(request.rank, out gold))
            {
                gold = DefaultRankGold;
            }
            role.Battles.Add(new Battle { Time = DateTime.Now, Rank = request.rank, Kills = kills });

            int level = role.Info.props[(int)PropKey.Level];
            int exp = role.Info.props[(int)PropKey.Exp] + ExpPerMatch + ExpPerKill * kills;
            int need;
            while (_levelExp.TryGetValue(level, out need) && exp >= need && _levelExp.ContainsKey(level + 1))
            {
                exp -= need;
                level++;
            }
            // The last level fills up and stays full.
            if (_levelExp.TryGetValue(level, out need) && exp > need)
            {
                exp = need;
            }
            role.Info.props[(int)PropKey.Level] = level;
            role.Info.props[(int)PropKey.Exp] = exp;
            role.Info.props[(int)PropKey.Gold] += gold;

            conn.Note("rank " + request.rank + ", " + kills + " kills: gold +" + gold + ", Lv." + level + " exp " + exp);
            SendUpdate(conn, Props(role, PropKey.Level, PropKey.Exp, PropKey.Gold));
            conn.Send(ProtocolCommand.protobuf_BattleEnd, new S2CBattleEnd { sc = gold });
        }

        // The boxes of box.json as the role sees them: a free box (type 1) with the seconds until it opens again,
        // a bought one with its gold cost (UIBoxItem shows remTime as either).
        private void PieceBoxQuery(Connection conn, RoleRecord role, byte[] data)
        {
            S2CPieceBoxQuery reply = new S2CPieceBoxQuery();
            foreach (BoxRow row in _boxes.Values)
            {
                reply.boxData.Add(Box(role, row));
            }
            conn.Note(reply.boxData.Count + " boxes");
            conn.Send(ProtocolCommand.protobuf_PieceBoxQuery, reply);
        }

        // Opens a box: a free one when its time has come (and again after box.json's time), a bought one for its
        // cost in gold. What it holds (box.json item and count) comes in the update, then the box's new state.
        private void OpenPieceBox(Connection conn, RoleRecord role, byte[] data)
        {
            C2SOpenPieceBox request = Connection.Read<C2SOpenPieceBox>(data);
            BoxRow row;
            if (!_boxes.TryGetValue(request.boxID, out row))
            {
                conn.SendError(ErrorCodes.ItemNotOwned);
                return;
            }
            List<UpdateInfo> updates = new List<UpdateInfo>();
            if (row.type == 1)
            {
                if (Box(role, row).remTime > 0)
                {
                    conn.SendError(ErrorCodes.BoxNotReady);
                    return;
                }
                role.Store.FreeBoxAt[row.id] = DateTime.Now.AddSeconds(row.time);
            }
            else
            {
                if (role.Info.props[(int)PropKey.Gold] < row.cost)
                {
                    conn.SendError(ErrorCodes.NoGold);
                    return;
                }
                role.Info.props[(int)PropKey.Gold] -= row.cost;
                updates.Add(Props(role, PropKey.Gold));
            }
            ItemInfo item = role.FindItem(row.item);
            if (item == null)
            {
                item = new ItemInfo { itemID = row.item, itemCount = row.count };
                role.Items.Add(item);
                updates.Add(new UpdateInfo { type = (int)Updatekey.ItemNew, var = new UpdateVar { var4 = new UpdateVar4 { item = item } } });
            }
            else
            {
                item.itemCount += row.count;
                updates.Add(new UpdateInfo { type = (int)Updatekey.ItemChange, var = new UpdateVar { var3 = new UpdateVar3 { itemID = item.itemID, itemCount = item.itemCount } } });
            }
            conn.Note("box " + row.id + ": " + row.item + " x" + row.count + (row.type == 1 ? ", free" : " for " + row.cost + " gold"));
            SendUpdate(conn, updates.ToArray());
            conn.Send(ProtocolCommand.protobuf_OpenPieceBox, new S2COpenPieceBox { boxData = Box(role, row) });
        }

        private static BoxData Box(RoleRecord role, BoxRow row)
        {
            BoxData box = new BoxData { boxID = row.id, boxType = row.type, remTime = row.cost };
            if (row.type == 1)
            {
                DateTime at;
                box.remTime = role.Store.FreeBoxAt.TryGetValue(row.id, out at) ? Math.Max(0, (int)Math.Ceiling((at - DateTime.Now).TotalSeconds)) : 0;
            }
            return box;
        }

        /// <summary>Adds the points that came back since the last count, up to the maximum.</summary>
        public static void RecoverVitality(RoleRecord role)
        {
            StoreRecord store = role.Store;
            DateTime now = DateTime.Now;
            if (role.Info.vatality >= VitalityMax || store.RecoveredAt == default(DateTime))
            {
                store.RecoveredAt = now;
                return;
            }
            int points = (int)((now - store.RecoveredAt).TotalSeconds / VitalityRecoveryTime);
            if (points > 0)
            {
                role.Info.vatality = Math.Min(VitalityMax, role.Info.vatality + points * VitalityRecoveryPoint);
                store.RecoveredAt = store.RecoveredAt.AddSeconds(points * VitalityRecoveryTime);
            }
        }

        /// <summary>Takes vitality (a match takes GameConsumeVit when it loads); false when there is too little.</summary>
        public static bool SpendVitality(RoleRecord role, int amount)
        {
            RecoverVitality(role);
            if (role.Info.vatality < amount)
            {
                return false;
            }
            role.Info.vatality -= amount;
            return true;
        }

        /// <summary>Sends the changes in one S2CUpdateInfo.</summary>
        public static void SendUpdate(Connection conn, params UpdateInfo[] changes)
        {
            S2CUpdateInfo update = new S2CUpdateInfo();
            update.list.AddRange(changes);
            conn.Send(ProtocolCommand.protobuf_UpdateInfo, update);
        }

        /// <summary>The new values of the role's props.</summary>
        public static UpdateInfo Props(RoleRecord role, params PropKey[] keys)
        {
            UpdateVar1 props = new UpdateVar1();
            foreach (PropKey key in keys)
            {
                props.prop.Add(new Prop { index = (int)key, value = role.Info.props[(int)key] });
            }
            return new UpdateInfo { type = (int)Updatekey.PlayerProp, var = new UpdateVar { var1 = props } };
        }

        private static void Pay(Connection conn, RoleRecord role, PropKey key, int amount)
        {
            if (amount > 0)
            {
                role.Info.props[(int)key] += amount;
                conn.Note(key + " +" + amount);
                SendUpdate(conn, Props(role, key));
            }
        }

        private static void AddVitality(Connection conn, RoleRecord role, int amount)
        {
            role.Info.vatality += amount;
            conn.Note("vitality +" + amount + " = " + role.Info.vatality);
            conn.Send(ProtocolCommand.protobuf_UpdateVitality, new S2CUpVit { vit = role.Info.vatality });
        }

        // Takes count of an item; an item that runs out leaves the role (the client drops it at 0 too).
        private static UpdateInfo TakeItem(RoleRecord role, ItemInfo item, int count)
        {
            item.itemCount -= count;
            if (item.itemCount <= 0)
            {
                role.Items.Remove(item);
            }
            return new UpdateInfo { type = (int)Updatekey.ItemChange, var = new UpdateVar { var3 = new UpdateVar3 { itemID = item.itemID, itemCount = item.itemCount } } };
        }

        // A hero the role did not have, worn at once.
        private UpdateInfo AddHero(RoleRecord role, string heroID)
        {
            ItemInfo hero = new ItemInfo { itemID = heroID, itemCount = 1 };
            role.Items.Add(hero);
            Wear(role, hero);
            return new UpdateInfo { type = (int)Updatekey.ItemNew, var = new UpdateVar { var4 = new UpdateVar4 { item = hero } } };
        }

        // itemType 1 marks the hero worn, 0 the others.
        private void Wear(RoleRecord role, ItemInfo hero)
        {
            foreach (ItemInfo item in role.Items)
            {
                if (_heroes.ContainsKey(item.itemID))
                {
                    item.itemType = 0;
                }
            }
            hero.itemType = 1;
            role.Info.modelID = hero.itemID;
        }

        // Buys and videos of the vitality panel count per day.
        private static StoreRecord Today(RoleRecord role)
        {
            StoreRecord store = role.Store;
            if (store.Day != DateTime.Today)
            {
                store.Day = DateTime.Today;
                store.VitalityBuys = 0;
                store.VitalityAds = 0;
            }
            return store;
        }

        /// <summary>A finished match, as BattleEnd reports it.</summary>
        public class Battle
        {
            public DateTime Time;
            public int Rank;
            public int Kills;
        }

        /// <summary>What the store keeps of a role besides its props and items.</summary>
        public class StoreRecord
        {
            /// <summary>From when the next vitality point is counted.</summary>
            public DateTime RecoveredAt;
            /// <summary>The day that the counts below are for.</summary>
            public DateTime Day;
            public int VitalityBuys;
            public int VitalityAds;
            /// <summary>Video types asked for whose finish has not come yet.</summary>
            public readonly HashSet<int> PendingAds = new HashSet<int>();
            /// <summary>When each free box opens again, once it has been opened.</summary>
            public readonly Dictionary<int, DateTime> FreeBoxAt = new Dictionary<int, DateTime>();
        }

        [DataContract]
        private class ShopRow
        {
            [DataMember] public int id;
            [DataMember] public string item_id;
            [DataMember] public int type;
            [DataMember] public int price;
        }

        [DataContract]
        private class HeroRow
        {
            [DataMember] public string itemID;
            [DataMember] public string needMaterial;
            [DataMember] public int needMaterialCount;
        }

        [DataContract]
        private class MoneyRow
        {
            [DataMember] public int id;
            [DataMember] public int costDiamond;
            [DataMember] public int getMoney;
        }

        // box.json: the columns of the client's table plus type (1 free), time (seconds a free box takes to come
        // back), cost (gold of a bought box), and what a box holds (item, count).
        [DataContract]
        private class BoxRow
        {
            [DataMember] public int id;
            [DataMember] public int type;
            [DataMember] public int time;
            [DataMember] public int cost;
            [DataMember] public string item;
            [DataMember] public int count;
        }

        [DataContract]
        private class LootRow
        {
            [DataMember] public int id;
            [DataMember] public int rankMoneyCount;
        }

        [DataContract]
        private class LevelRow
        {
            [DataMember] public int id;
            [DataMember] public int exp;
        }

        /// <summary>The video rewards of ServerSettings.json, as ServerManager names them.</summary>
        [DataContract]
        private class AdSettings
        {
            [DataMember] public int s_videoADGoldStoreS;
            [DataMember] public int s_videoADGoldStoreE;
            [DataMember] public int s_videoADGoldGameReslutS;
            [DataMember] public int s_videoADGoldGameReslutE;
            [DataMember] public int s_videoADTitleS;
            [DataMember] public int s_videoADTitleE;
            [DataMember] public int s_videoADDiamondE;
            [DataMember] public int s_videoADPointResult;
            [DataMember] public int s_videoADPointVitality;
            [DataMember] public int s_videoADCountVitality;
        }
    }
}
