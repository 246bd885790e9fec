// Part of the stand-in game server: a role and its items, kept in memory for the run.
using System.Collections.Generic;

namespace StandIn
{
    // Inside the namespace, so that the messages win over the game's global classes of the same name (RoleInfo).
    using ProtoCode;

    public class RoleRecord
    {
        public AccountRecord Account;
        /// <summary>What GetRoles and CreatRole send; props are indexed by EnumPlayerPropKey.</summary>
        public RoleInfo Info;
        /// <summary>What EnterGame sends; a hero's itemType is 1 when it is the equipped one.</summary>
        public readonly List<ItemInfo> Items = new List<ItemInfo>();
        /// <summary>The role ids of its friends; a friendship is kept on both sides.</summary>
        public readonly List<int> Friends = new List<int>();
        /// <summary>When its last lobby link closed (Unix seconds), 0 before that.</summary>
        public int LastSeen;
        /// <summary>Finished matches as BattleEnd reports them, oldest first (the rank boards count them).</summary>
        public readonly List<StoreHandlers.Battle> Battles = new List<StoreHandlers.Battle>();
        /// <summary>Vitality recovery, the day's vitality buys and videos, videos awaiting their finish.</summary>
        public readonly StoreHandlers.StoreRecord Store = new StoreHandlers.StoreRecord();

        public ItemInfo FindItem(string itemID)
        {
            return Items.Find(item => item.itemID == itemID);
        }
    }
}
