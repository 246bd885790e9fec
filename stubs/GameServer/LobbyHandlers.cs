// Part of the stand-in game server: the lobby link's login-scene requests (ping, roles, entering the game,
// uploading locally saved progress).
using System;
using PropKey = EnumPlayerDataKey.EnumPlayerPropKey;

namespace StandIn
{
    // Inside the namespace, so that the messages win over the game's global classes of the same name (RoleInfo).
    using ProtoCode;

    public class LobbyHandlers
    {
        // What a new role starts with.
        public const int StartGold = 1000;
        public const int StartDiamonds = 50;
        public const int StartVitality = 100;

        private readonly GameServer _server;

        public LobbyHandlers(GameServer server)
        {
            _server = server;
            server.On(ProtocolCommand.protobuf_Ping, Ping);
            server.On(ProtocolCommand.protobuf_GetRoles, GetRoles);
            server.On(ProtocolCommand.protobuf_CreatRole, CreatRole);
            server.On(ProtocolCommand.protobuf_EnterGame, EnterGame);
            server.On(ProtocolCommand.protobuf_UploadData, UploadData);
        }

        // The client drops the link when a ping goes unanswered for 3 s; any payload will do.
        private void Ping(Connection conn, byte[] data)
        {
            conn.Send(ProtocolCommand.protobuf_Ping, null);
        }

        private void GetRoles(Connection conn, byte[] data)
        {
            C2SGetRoles request = Connection.Read<C2SGetRoles>(data);
            AccountRecord account = _server.State.FindAccount(request.accountId);
            if (account == null)
            {
                conn.SendError(ErrorCodes.AccountNotFound);
                return;
            }
            conn.Account = account;
            S2CGetRoles reply = new S2CGetRoles();
            foreach (RoleRecord role in account.Roles)
            {
                reply.roleInfo.Add(role.Info);
            }
            conn.Note(reply.roleInfo.Count + " roles");
            conn.Send(ProtocolCommand.protobuf_GetRoles, reply);
        }

        private void CreatRole(Connection conn, byte[] data)
        {
            C2SCreatRole request = Connection.Read<C2SCreatRole>(data);
            ServerState state = _server.State;
            AccountRecord account = state.FindAccount(request.accountId);
            if (account == null)
            {
                conn.SendError(ErrorCodes.AccountNotFound);
                return;
            }
            if (string.IsNullOrWhiteSpace(request.nickName))
            {
                conn.SendError(ErrorCodes.NameInvalid);
                return;
            }
            if (state.IsNickNameTaken(request.nickName))
            {
                conn.SendError(ErrorCodes.NameRepetition);
                return;
            }

            GameTables tables = _server.Tables;
            RoleInfo info = new RoleInfo
            {
                nickName = request.nickName,
                modelID = GameTables.DefaultModelID,
                headIcon = tables.DefaultHeadIcon,
                headFrame = tables.DefaultHeadFrame,
                vatality = StartVitality,
            };
            int[] props = new int[4];
            props[(int)PropKey.Level] = 1;
            props[(int)PropKey.Exp] = 0;
            props[(int)PropKey.Gold] = StartGold;
            props[(int)PropKey.Hc] = StartDiamonds;
            info.props.AddRange(props);
            RoleRecord role = new RoleRecord { Info = info };
            role.Items.Add(new ItemInfo { itemID = GameTables.DefaultModelID, itemCount = 1, itemType = 1 });
            state.AddRole(account, role);

            conn.Account = account;
            conn.Note("role " + info.roleID + " " + info.nickName);
            conn.Send(ProtocolCommand.protobuf_CreatRole, new S2CCreatRole { roleInfo = info });
        }

        private void EnterGame(Connection conn, byte[] data)
        {
            C2SEnterGame request = Connection.Read<C2SEnterGame>(data);
            RoleRecord role = _server.State.FindRole(request.roleId);
            if (role == null)
            {
                conn.SendError(ErrorCodes.RoleNotFound);
                return;
            }
            conn.Account = role.Account;
            conn.Role = role;
            S2CEnterGame reply = new S2CEnterGame { isAcceptActivity = false };
            reply.item.AddRange(role.Items);
            conn.Note("role " + role.Info.roleID + ", " + reply.item.Count + " items");
            conn.Send(ProtocolCommand.protobuf_EnterGame, reply);
        }

        // Progress an older client kept on the device: its gold, and the hero it had (useType 1 = worn).
        // The role's new gold is pushed as an update; the reply itself only stops the client's spinner.
        private void UploadData(Connection conn, byte[] data)
        {
            C2SUploadData request = Connection.Read<C2SUploadData>(data);
            RoleRecord role = _server.State.FindRole(request.roleId);
            if (role == null)
            {
                conn.SendError(ErrorCodes.RoleNotFound);
                return;
            }

            int gold = Math.Max(0, request.gold);
            role.Info.props[(int)PropKey.Gold] += gold;
            if (!string.IsNullOrEmpty(request.itemID) && _server.Tables.Heroes.Contains(request.itemID))
            {
                ItemInfo hero = role.FindItem(request.itemID);
                if (hero == null)
                {
                    hero = new ItemInfo { itemID = request.itemID, itemCount = 1, itemType = 0 };
                    role.Items.Add(hero);
                }
                if (request.useType == 1)
                {
                    foreach (ItemInfo item in role.Items)
                    {
                        if (_server.Tables.Heroes.Contains(item.itemID))
                        {
                            item.itemType = 0;
                        }
                    }
                    hero.itemType = 1;
                    role.Info.modelID = hero.itemID;
                }
            }
            conn.Note("gold +" + gold + " = " + role.Info.props[(int)PropKey.Gold] + ", hero " + role.Info.modelID);

            if (gold > 0)
            {
                UpdateVar1 props = new UpdateVar1();
                props.prop.Add(new Prop { index = (int)PropKey.Gold, value = role.Info.props[(int)PropKey.Gold] });
                S2CUpdateInfo update = new S2CUpdateInfo();
                update.list.Add(new UpdateInfo { type = (int)Updatekey.PlayerProp, var = new UpdateVar { var1 = props } });
                conn.Send(ProtocolCommand.protobuf_UpdateInfo, update);
            }
            conn.Send(ProtocolCommand.protobuf_UploadData, null);
        }
    }
}
