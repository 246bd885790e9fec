// Part of the stand-in game server: the HTTP calls made before the lobby link is up (login, register, account bind).
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace StandIn
{
    // Inside the namespace, so that the messages win over the game's global classes of the same name (RoleInfo).
    using ProtoCode;

    public class LoginHandlers
    {
        private readonly GameServer _server;

        public LoginHandlers(GameServer server)
        {
            _server = server;
            server.On(ProtocolCommand.protobuf_Login, Login);
            server.On(ProtocolCommand.protobuf_AccountBind, AccountBind);
        }

        // Login and register share the command; LoginInfo says which (isRegister 1 registers). A fast login
        // (loginMethod "Fast", username "#" + a device id) makes a guest account on first use; any other login
        // needs a registered or bound name and its password.
        private void Login(Connection conn, byte[] data)
        {
            C2SLogin request = Connection.Read<C2SLogin>(data);
            LoginInfo info;
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(request.LoginInfo)))
            {
                info = (LoginInfo)new DataContractJsonSerializer(typeof(LoginInfo)).ReadObject(stream);
            }
            ServerState state = _server.State;
            S2CLogin reply = new S2CLogin { ip = conn.RemoteAddress };
            AccountRecord account = string.IsNullOrEmpty(info.username) ? null : state.FindLogin(info.username);

            if (string.IsNullOrEmpty(info.username))
            {
                reply.errCode = ErrorCodes.AccountNotFound;
            }
            else if (info.isRegister == 1)
            {
                if (account != null)
                {
                    reply.errCode = ErrorCodes.AccountExists;
                }
                else
                {
                    account = state.CreateAccount(info.username, info.password, false);
                    conn.Note("registered " + info.username);
                }
            }
            else if (account == null)
            {
                if (info.loginMethod == "Fast")
                {
                    account = state.CreateAccount(info.username, info.password, true);
                    conn.Note("new guest");
                }
                else
                {
                    reply.errCode = ErrorCodes.AccountNotFound;
                }
            }
            else if (account.Passwords[info.username] != info.password)
            {
                reply.errCode = ErrorCodes.WrongPassword;
            }

            if (reply.errCode == 0)
            {
                reply.accountId = account.Id;
                conn.Note("account " + account.Id);
            }
            else
            {
                conn.Note("error " + reply.errCode);
            }
            conn.Send(ProtocolCommand.protobuf_Login, reply);
        }

        // Gives a guest account an e-mail and password to log in with (PlayerAccountBind).
        private void AccountBind(Connection conn, byte[] data)
        {
            C2SAccountBind request = Connection.Read<C2SAccountBind>(data);
            ServerState state = _server.State;
            AccountRecord guest = string.IsNullOrEmpty(request.guestAccount) ? null : state.FindLogin(request.guestAccount);
            S2CAccountBind reply = new S2CAccountBind();

            if (guest == null || !guest.IsGuest)
            {
                reply.errorCode = ErrorCodes.AccountNotFound;
            }
            else if (guest.BoundAccount != null)
            {
                reply.errorCode = ErrorCodes.AccountBound;
            }
            else if (string.IsNullOrEmpty(request.account) || state.FindLogin(request.account) != null)
            {
                reply.errorCode = ErrorCodes.AccountExists;
            }
            else
            {
                guest.BoundAccount = request.account;
                state.AddLogin(guest, request.account, request.pwd);
                conn.Note("account " + guest.Id + " bound to " + request.account);
            }

            if (reply.errorCode != 0)
            {
                conn.Note("error " + reply.errorCode);
            }
            conn.Send(ProtocolCommand.protobuf_AccountBind, reply);
        }

        /// <summary>The keys of C2SLogin.LoginInfo that the server reads.</summary>
        [DataContract]
        private class LoginInfo
        {
            [DataMember] public string username;
            [DataMember] public string password;
            [DataMember] public string loginMethod;
            [DataMember] public int isRegister;
        }
    }
}
