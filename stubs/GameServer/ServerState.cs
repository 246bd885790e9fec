// Part of the stand-in game server: the accounts and roles of the run (nothing is saved).
using System.Collections.Generic;

namespace StandIn
{
    public class ServerState
    {
        private readonly Dictionary<string, AccountRecord> _byLogin = new Dictionary<string, AccountRecord>();
        private readonly Dictionary<int, AccountRecord> _accounts = new Dictionary<int, AccountRecord>();
        private readonly Dictionary<int, RoleRecord> _roles = new Dictionary<int, RoleRecord>();
        private int _nextAccountId = 10001;
        private int _nextRoleId = 100001;

        /// <summary>The match rooms by id; a role's ended room stays until its next GetRoom replaces it.</summary>
        public readonly Dictionary<int, Room> Rooms = new Dictionary<int, Room>();

        public AccountRecord FindLogin(string loginName)
        {
            AccountRecord account;
            return _byLogin.TryGetValue(loginName, out account) ? account : null;
        }

        public AccountRecord FindAccount(int accountId)
        {
            AccountRecord account;
            return _accounts.TryGetValue(accountId, out account) ? account : null;
        }

        public RoleRecord FindRole(int roleId)
        {
            RoleRecord role;
            return _roles.TryGetValue(roleId, out role) ? role : null;
        }

        /// <summary>Every role of the run.</summary>
        public IEnumerable<RoleRecord> Roles
        {
            get { return _roles.Values; }
        }

        public AccountRecord CreateAccount(string loginName, string password, bool isGuest)
        {
            AccountRecord account = new AccountRecord { Id = _nextAccountId++, IsGuest = isGuest };
            _accounts.Add(account.Id, account);
            AddLogin(account, loginName, password);
            return account;
        }

        public void AddLogin(AccountRecord account, string loginName, string password)
        {
            account.Passwords[loginName] = password;
            _byLogin[loginName] = account;
        }

        public bool IsNickNameTaken(string nickName)
        {
            foreach (RoleRecord role in _roles.Values)
            {
                if (role.Info.nickName == nickName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Gives the role its id and adds it to the account.</summary>
        public RoleRecord AddRole(AccountRecord account, RoleRecord role)
        {
            role.Account = account;
            role.Info.roleID = _nextRoleId++;
            _roles.Add(role.Info.roleID, role);
            account.Roles.Add(role);
            return role;
        }

        /// <summary>Takes the role from its account and the server (DeletePanel's data deletion).</summary>
        public void RemoveRole(RoleRecord role)
        {
            _roles.Remove(role.Info.roleID);
            role.Account?.Roles.Remove(role);
        }
    }
}
