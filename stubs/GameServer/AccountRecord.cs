// Part of the stand-in game server: an account, kept in memory for the run.
using System.Collections.Generic;

namespace StandIn
{
    public class AccountRecord
    {
        public int Id;
        /// <summary>Created by a fast (guest) login, keyed by the device id the client made up.</summary>
        public bool IsGuest;
        /// <summary>The e-mail a guest account was bound to, or null.</summary>
        public string BoundAccount;
        /// <summary>Password per login name: the device id, and the e-mail once registered or bound.</summary>
        public readonly Dictionary<string, string> Passwords = new Dictionary<string, string>();
        public readonly List<RoleRecord> Roles = new List<RoleRecord>();
    }
}
