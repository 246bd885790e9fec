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

        public ItemInfo FindItem(string itemID)
        {
            return Items.Find(item => item.itemID == itemID);
        }
    }
}
