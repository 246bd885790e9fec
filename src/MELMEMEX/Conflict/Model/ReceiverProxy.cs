/*
 * Applies messages from the battle server to the local scene. The proxy subscribes handlers for
 * TCP protocol commands, which arrive as byte arrays, and UDP commands, which arrive as
 * Event_UdpMessageData, when it is enabled, and unsubscribes them when it is disabled. Each
 * handler deserializes its protobuf message and forwards the data to a player's Role, IMotor or
 * IWing, or to GameMain and other singleton managers. Players must first be registered through
 * AddReceiver, which keys them by player index in receiverList. Indexes flagged as local go into
 * localPlayerList, and most movement and appearance handlers drop updates for them.
 */
using MELMEMEX.Conflict.NET;
using MELMEMEX.Conflict.View;
using UnityEngine;
using System.Collections.Generic;
using System;

//接收:将服务器接收到的信息反显到界面上
namespace MELMEMEX.Conflict.Model
{
    /// <summary>
    /// Holds the player registry shared by every handler. A player-specific message is acted on
    /// only while its index is in receiverList, so AddReceiver must run before that player's
    /// traffic is expected.
    /// </summary>
    public class ReceiverProxy : SynBaseProxy<ReceiverProxy>
    {
        /// <summary>
        /// 开始战斗，开始发送
        /// </summary>
        private bool isBegin = false;
        //玩家列表
        private Dictionary<int, ReceiverItem> receiverList = new Dictionary<int, ReceiverItem>();
        //本地玩家
        List<int> localPlayerList = new List<int>();

        public ReceiverProxy()
        {
        }

        /// <summary>
        /// Subscribes every handler. Each command and delegate pair here has a matching
        /// RemoveObserver call in OnDisable, so a new handler has to be added to both lists.
        /// </summary>
        private void OnEnable()
        {
            // Handlers for ProtocolCommand values receive the raw byte array. Handlers for
            // UdpProtocolCommand values receive Event_UdpMessageData, which also carries the
            // eventType and eventNumber that several of them pass to UdpManager.
            AddObsever(ProtocolCommand.protobuf_FightEnd, CallBack_Protobuf_FightEnd);
            AddObsever(ProtocolCommand.protobuf_PlayerProp, CallBack_Protobuf_PlayerProp);
            AddObsever(ProtocolCommand.protobuf_PutItem, CallBack_Protobuf_PutItem);
            AddObsever(ProtocolCommand.protobuf_RemoveItem, CallBack_Protobuf_RemoveItem);
            // The durability command is routed to CallBack_Protobuf_RefreshItem; there is no
            // separate durability handler.
            AddObsever(ProtocolCommand.protobuf_RefreshDurability, CallBack_Protobuf_RefreshItem);
            AddObsever(ProtocolCommand.protobuf_RefreshHp, CallBack_Protobuf_RefreshHp);
            AddObsever(ProtocolCommand.protobuf_PlayerDead, CallBack_Protobuf_PlayerDead);
            AddObsever(ProtocolCommand.protobuf_LeaveRoom, CallBack_Protobuf_LeaveRoom);
            AddObsever(ProtocolCommand.protobuf_PoisonRing, CallBack_Protobuf_PoisonRing);
            AddObsever(ProtocolCommand.protobuf_GetAI, CallBack_Protobuf_GetAI);
            AddObsever(ProtocolCommand.protobuf_GenerateSkillBuff, Callback_Protobuf_GenerateSkillBuf);
            AddObsever(ProtocolCommand.protobuf_RemoveSkillBuff, Callback_Protobuf_RemoveSkillBuf);
            AddObsever(ProtocolCommand.protobuf_PlayerLoaded, CallBack_Protobuf_PlayerLoaded);
            AddObsever(ProtocolCommand.protobuf_FightBegin, CallBack_Protobuf_FightBegin);
            AddObsever(ProtocolCommand.protobuf_RoomOver, Callback_Protobuf_RoomOver);
            AddObsever(ProtocolCommand.protobuf_Reconnect, Callback_Protobuf_Reconnect);
            AddObsever(ProtocolCommand.protobuf_RequestMap, Callback_Protobuf_RequestMap);
            AddObsever(ProtocolCommand.protobuf_CreateAirDrop, Callback_Protobuf_CreateAirDrop);
            AddObsever(ProtocolCommand.protobuf_OpenAirDrop, Callback_Protobuf_OpenAirDrop);
            AddObsever(ProtocolCommand.protobuf_SetPartModel, Callback_Protobuf_SetPartMode);
            AddObsever(ProtocolCommand.protobuf_WaitForPassengerPlane, Callback_Protobuf_WaitForPassengerPlane);
            AddObsever(ProtocolCommand.protobuf_PassengerPlaneTakeOff, Callback_Protobuf_PassengerPlaneTakeOff);
            AddObsever(ProtocolCommand.protobuf_PlayerDrop, Callback_Protobuf_PlayerDrop);
            AddObsever(ProtocolCommand.protobuf_RemoveDurativeBuffHit, Callback_Protobuf_RemoveDurativeBuffHit);

            //UDP通信
            AddObsever(UdpProtocolCommand.protobuf_MapErrorCode, CallBack_Protobuf_MapErrorCode);
            // The position, rotation, start and stop move, and fly handlers apply a received
            // update only after UdpManager.IgnoreData returns false for that player, event type
            // and event number.
            AddObsever(UdpProtocolCommand.protobuf_PlayerPos, CallBack_Protobuf_PlayerPos);
            AddObsever(UdpProtocolCommand.protobuf_PlayerRotation, CallBack_Protobuf_PlayerRotation);
            AddObsever(UdpProtocolCommand.protobuf_PlayerAction, CallBack_Protobuf_PlayerAction);
            AddObsever(UdpProtocolCommand.protobuf_ShowCurWeaponModel,CallBack_Protobuf_ShowCurWeaponModel);
            AddObsever(UdpProtocolCommand.protobuf_OpenMuzzleEffect, CallBack_Protobuf_OpenMuzzleEffect);
            AddObsever(UdpProtocolCommand.protobuf_ShootBullet, CallBack_Protobuf_ShootBullet);
            AddObsever(UdpProtocolCommand.protobuf_PlayerRoll, CallBack_Protobuf_PlayerRoll);
            AddObsever(UdpProtocolCommand.protobuf_PlayerPing, CallBack_Protobuf_PlayerPing);

            AddObsever(UdpProtocolCommand.protobuf_PlayerView, CallBack_Protobuf_PlayerView);
            AddObsever(UdpProtocolCommand.protobuf_PlayerStartMove, CallBack_Protobuf_PlayerStartMove);
            AddObsever(UdpProtocolCommand.protobuf_PlayerStopMove, CallBack_Protobuf_PlayerStopMove);
            AddObsever(UdpProtocolCommand.protobuf_PlayerBehaviour, CallBack_Protobuf_PlayerBehaviour);
            AddObsever(UdpProtocolCommand.protobuf_PlayerFly, CallBack_Protobuf_PlayerFly);
        }

        /// <summary>
        /// Removal works with fresh method-group delegates because delegate equality compares
        /// target and method. A pair left out here would keep its handler subscribed after the
        /// proxy is disabled.
        /// </summary>
        private void OnDisable()
        {
            RemoveObserver(ProtocolCommand.protobuf_FightEnd, CallBack_Protobuf_FightEnd);
            RemoveObserver(ProtocolCommand.protobuf_PlayerProp, CallBack_Protobuf_PlayerProp);
            RemoveObserver(ProtocolCommand.protobuf_PutItem, CallBack_Protobuf_PutItem);
            RemoveObserver(ProtocolCommand.protobuf_RemoveItem, CallBack_Protobuf_RemoveItem);
            RemoveObserver(ProtocolCommand.protobuf_RefreshDurability, CallBack_Protobuf_RefreshItem);
            RemoveObserver(ProtocolCommand.protobuf_RefreshHp, CallBack_Protobuf_RefreshHp);
            RemoveObserver(ProtocolCommand.protobuf_PlayerDead, CallBack_Protobuf_PlayerDead);
            RemoveObserver(ProtocolCommand.protobuf_LeaveRoom, CallBack_Protobuf_LeaveRoom);
            RemoveObserver(ProtocolCommand.protobuf_PoisonRing, CallBack_Protobuf_PoisonRing);
            RemoveObserver(ProtocolCommand.protobuf_GetAI, CallBack_Protobuf_GetAI);
            RemoveObserver(ProtocolCommand.protobuf_GenerateSkillBuff, Callback_Protobuf_GenerateSkillBuf);
            RemoveObserver(ProtocolCommand.protobuf_RemoveSkillBuff, Callback_Protobuf_RemoveSkillBuf);
            RemoveObserver(ProtocolCommand.protobuf_PlayerLoaded, CallBack_Protobuf_PlayerLoaded);
            RemoveObserver(ProtocolCommand.protobuf_FightBegin, CallBack_Protobuf_FightBegin);
            RemoveObserver(ProtocolCommand.protobuf_RoomOver, Callback_Protobuf_RoomOver);
            RemoveObserver(ProtocolCommand.protobuf_Reconnect, Callback_Protobuf_Reconnect);
            RemoveObserver(ProtocolCommand.protobuf_RequestMap, Callback_Protobuf_RequestMap);
            RemoveObserver(ProtocolCommand.protobuf_CreateAirDrop, Callback_Protobuf_CreateAirDrop);
            RemoveObserver(ProtocolCommand.protobuf_OpenAirDrop, Callback_Protobuf_OpenAirDrop);
            RemoveObserver(ProtocolCommand.protobuf_SetPartModel, Callback_Protobuf_SetPartMode);
            RemoveObserver(ProtocolCommand.protobuf_WaitForPassengerPlane, Callback_Protobuf_WaitForPassengerPlane);
            RemoveObserver(ProtocolCommand.protobuf_PassengerPlaneTakeOff, Callback_Protobuf_PassengerPlaneTakeOff);
            RemoveObserver(ProtocolCommand.protobuf_PlayerDrop, Callback_Protobuf_PlayerDrop);
            RemoveObserver(ProtocolCommand.protobuf_RemoveDurativeBuffHit, Callback_Protobuf_RemoveDurativeBuffHit);

            //UDP通信
            RemoveObserver(UdpProtocolCommand.protobuf_MapErrorCode, CallBack_Protobuf_MapErrorCode);
            RemoveObserver(UdpProtocolCommand.protobuf_PlayerPos, CallBack_Protobuf_PlayerPos);
            RemoveObserver(UdpProtocolCommand.protobuf_PlayerRotation, CallBack_Protobuf_PlayerRotation);
            RemoveObserver(UdpProtocolCommand.protobuf_PlayerAction, CallBack_Protobuf_PlayerAction);
            RemoveObserver(UdpProtocolCommand.protobuf_ShowCurWeaponModel, CallBack_Protobuf_ShowCurWeaponModel);
            RemoveObserver(UdpProtocolCommand.protobuf_OpenMuzzleEffect, CallBack_Protobuf_OpenMuzzleEffect);
            RemoveObserver(UdpProtocolCommand.protobuf_ShootBullet, CallBack_Protobuf_ShootBullet);
            RemoveObserver(UdpProtocolCommand.protobuf_PlayerRoll, CallBack_Protobuf_PlayerRoll);
            RemoveObserver(UdpProtocolCommand.protobuf_PlayerPing, CallBack_Protobuf_PlayerPing);

            RemoveObserver(UdpProtocolCommand.protobuf_PlayerView, CallBack_Protobuf_PlayerView);
            RemoveObserver(UdpProtocolCommand.protobuf_PlayerStartMove, CallBack_Protobuf_PlayerStartMove);
            RemoveObserver(UdpProtocolCommand.protobuf_PlayerStopMove, CallBack_Protobuf_PlayerStopMove);
            RemoveObserver(UdpProtocolCommand.protobuf_PlayerBehaviour, CallBack_Protobuf_PlayerBehaviour);
            RemoveObserver(UdpProtocolCommand.protobuf_PlayerFly, CallBack_Protobuf_PlayerFly);
        }

        /// <summary>
        /// 将玩家添加到队列中
        /// </summary>
        /// <param name="playerIndex"></param>
        /// <param name="receiverTF"></param>
        public void AddReceiver(int playerIndex, Transform receiverTF, bool isLocalPlayer = false)
        {
            // If the index is already registered, the existing entry is kept and the new transform
            // is not stored. For example, AddReceiver(3, a) followed by AddReceiver(3, b, true)
            // keeps transform a and marks index 3 as local.
            if (!receiverList.ContainsKey(playerIndex))
            {
                // Role, IMotor and IWing are looked up once, at registration. The transform must
                // carry whichever of these the later handlers use, because they call into these
                // cached references without checking them.
                ReceiverItem receiverItem = new ReceiverItem
                {
                    receiverTF = receiverTF,
                    role = receiverTF.GetComponent<Role>(),
                    motor = receiverTF.GetComponent<IMotor>(),
                    wing = receiverTF.GetComponent<IWing>()
                };
                receiverList.Add(playerIndex, receiverItem);
            }
            // The local flag only adds. Calling AddReceiver again with isLocalPlayer false never
            // removes an index from localPlayerList; only RemoveReceiver does that.
            if (!isLocalPlayer) return;
            if (!localPlayerList.Contains(playerIndex))
            {
                localPlayerList.Add(playerIndex);
            }
        }

        /// <summary>
        /// 将玩家从队列中移除
        /// </summary>
        /// <param name="playerIndex"></param>
        /// <param name="receiverTF"></param>
        public void RemoveReceiver(int playerIndex, Transform receiverTF)
        {
            // Clears the index from both collections, so a later message for this player hits the
            // early-return guards. Only the index is used to find the entries.
            if (receiverList.ContainsKey(playerIndex))
            {
                receiverList.Remove(playerIndex);
            }

            if (localPlayerList.Contains(playerIndex))
            {
                localPlayerList.Remove(playerIndex);
            }
        }

        /// <summary>
        /// Every error code is first shown to the user through the message box. The switch then
        /// handles the extra follow-up.
        /// </summary>
        private void CallBack_Protobuf_MapErrorCode(Event_UdpMessageData data)
        {
            ProtoCode.S2CMapErrorCode result = Deserialize<ProtoCode.S2CMapErrorCode>(data);
            string text = Utils.GetErrorIDS(result.errorCode);
            Singleton<UIMessageBox>.Instance.ShowMessageContent(text, MB_TYPE.MB_SCALE_TEXT, 1.3f);

            // Codes 10000 and 10001 both report a failed connection to GameMain. Any other code
            // only shows the message.
            switch (result.errorCode)
            {
                case 10000:         //房间不存在
                    GameMain.Instance.ConnectResult(false);
                    break;
                case 10001:         //战斗已结束
                    GameMain.Instance.ConnectResult(false);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The received position is unpacked with the player's current y, so the height comes from
        /// the scene and not from the packet.
        /// </summary>
        private void CallBack_Protobuf_PlayerPos(Event_UdpMessageData data)
        {
            ProtoCode.S2CPlayerPos result = Deserialize<ProtoCode.S2CPlayerPos>(data);

            int playerIndex = result.playerIndex;
            if (!receiverList.ContainsKey(playerIndex)) return;
            if (localPlayerList.Contains(playerIndex)) return;
            // The index checks come first, so IgnoreData is asked only about registered remote
            // players.
            if (UdpManager.Instance.IgnoreData(playerIndex, data.eventType, data.eventNumber)) return;
            float posy = receiverList[playerIndex].receiverTF.position.y;
            Vector3 pos = SynConverter.IntToV3(result.playerPos, posy);
        }

        /// <summary>
        /// Turns the received yaw into Euler angles and hands them to the motor, which does the
        /// rotating.
        /// </summary>
        private void CallBack_Protobuf_PlayerRotation(Event_UdpMessageData data)
        {
            ProtoCode.S2CPlayerRotation result = Deserialize<ProtoCode.S2CPlayerRotation>(data);

            int playerIndex = result.playerIndex;
            if (!receiverList.ContainsKey(playerIndex)) return;
            if (localPlayerList.Contains(playerIndex)) return;
            if (UdpManager.Instance.IgnoreData(playerIndex, data.eventType, data.eventNumber)) return;

            Vector3 rot = SynConverter.YToEuler(result.playerRot);
            receiverList[playerIndex].motor.DoRotate(rot);
        }

        /// <summary>
        /// Unlike most other UDP movement handlers, this one does not consult
        /// UdpManager.IgnoreData, so every action for a registered remote player is applied.
        /// </summary>
        private void CallBack_Protobuf_PlayerAction(Event_UdpMessageData data)
        {
            ProtoCode.S2CPlayerAction result = Deserialize<ProtoCode.S2CPlayerAction>(data);

            int playerIndex = result.playerIndex;
            if (!receiverList.ContainsKey(playerIndex)) return;
            if (localPlayerList.Contains(playerIndex)) return;
            int actionId = result.actionID;
            receiverList[playerIndex].motor.DoAction(actionId);
        }

        /// <summary>
        /// Stores one role property of a remote player. The wire key is cast to RolePropKey and the
        /// value is cast explicitly to EncryptInt before it is written into propDict.
        /// </summary>
        private void CallBack_Protobuf_PlayerProp(byte[] data)
        {
            ProtoCode.S2CPlayerProp result = Deserialize<ProtoCode.S2CPlayerProp>(data);

            int playerIndex = result.playerIndex;
            if (!receiverList.ContainsKey(playerIndex)) return;
            if (localPlayerList.Contains(playerIndex)) return;
            // Each message writes a single key, so several properties need several messages.
            receiverList[playerIndex].role.roleData.propDict[(RolePropKey)result.propKey] = (InJoy.RuntimeDataProtection.EncryptInt)result.propValue;
        }

        /// <summary>
        /// There is no localPlayerList check here, so a roll is replayed on local players as well
        /// as remote ones.
        /// </summary>
        private void CallBack_Protobuf_PlayerRoll(Event_UdpMessageData data)
        {
            ProtoCode.S2CPlayerRoll result = Deserialize<ProtoCode.S2CPlayerRoll>(data);

            if (!receiverList.ContainsKey(result.playerIndex)) return;
            // The start position and direction are unpacked with V3NewToV3 and passed together
            // with the roll range and time.
            Vector3 startPos = SynConverter.V3NewToV3(result.startPos);
            Vector3 dir = SynConverter.V3NewToV3(result.dir);
            receiverList[result.playerIndex].role.DoRoll(result.rollRange, result.rollTime, startPos, dir);
        }

        private void CallBack_Protobuf_ShowCurWeaponModel(Event_UdpMessageData data)
        {
            ProtoCode.S2CShowCurWeaponModel result = Deserialize<ProtoCode.S2CShowCurWeaponModel>(data);
            if (!receiverList.ContainsKey(result.playerIndex)) return;
            if (localPlayerList.Contains(result.playerIndex)) return;
            receiverList[result.playerIndex].role.actor.ShowCurWeaponModel(result.itemId, (RoleSex)result.sex);
        }

        private void CallBack_Protobuf_OpenMuzzleEffect(Event_UdpMessageData data)
        {
            ProtoCode.S2COpenMuzzleEffect result = Deserialize<ProtoCode.S2COpenMuzzleEffect>(data);
            if (!receiverList.ContainsKey(result.playerIndex)) return;
            if (localPlayerList.Contains(result.playerIndex)) return;
            receiverList[result.playerIndex].role.actor.OpenMuzzleEffect(result.skillID);
        }

        /// <summary>
        /// Applies to any registered player, local or remote.
        /// </summary>
        private void CallBack_Protobuf_ShootBullet(Event_UdpMessageData data)
        {
            ProtoCode.S2CShootBullet result = Deserialize<ProtoCode.S2CShootBullet>(data);
            if (!receiverList.ContainsKey(result.playerIndex)) return;
            Role shooter= receiverList[result.playerIndex].role;

            // The bullet id, scope position and sniper range are written into the shooter's
            // roleData before the shot is fired. This ordering means they are already current on
            // the Role object that is handed to ShootBullet.
            shooter.roleData.skillID              = result.bulletID;
            shooter.roleData.scopePosition        = SynConverter.V3NewToV3(result.scopePos);
            shooter.roleData.sniperRange          = result.sniperRange;

            Vector3 bulletDir = SynConverter.V3NewToV3(result.bulletDir);
            // The shot starts from the actor's muzzle along the received direction, and the
            // actor's current action is passed as an int.
            SkillManager.Instance.ShootBullet(shooter.actor.muzzle, bulletDir, shooter, (int)shooter.actor.curAction);
        }

        /// <summary>
        /// Item placement on the map does not depend on receiverList. The unpacked position, ids,
        /// count, drop flag and item JSON go straight to GameMain.
        /// </summary>
        private void CallBack_Protobuf_PutItem(byte[] data)
        {
            ProtoCode.S2CPutItem result = Deserialize<ProtoCode.S2CPutItem>(data);
            Vector3 p = SynConverter.V3NewToV3(result.itemPos);
            GameMain.Instance.PutItemToMapRPCLoc(result.id,result.itemId, p,result.num,result.isDropItem,result.itemJson);
        }

        /// <summary>
        /// Removal is keyed only by the map item id, with no player lookup.
        /// </summary>
        private void CallBack_Protobuf_RemoveItem(byte[] data)
        {
            ProtoCode.S2CRemoveItem result = Deserialize<ProtoCode.S2CRemoveItem>(data);
            GameMain.Instance.RemoveItemToMapLoc(result.id);
        }

        /// <summary>
        /// Updates one item slot of a registered player, local or remote, from the item id, count,
        /// slot position and replace flag.
        /// </summary>
        private void CallBack_Protobuf_RefreshItem(byte[] data)
        {
            ProtoCode.S2CRefreshItem result = Deserialize<ProtoCode.S2CRefreshItem>(data);
            if (!receiverList.ContainsKey(result.playerIndex)) return;

            Role role = receiverList[result.playerIndex].role;
            role.RefreshItem(result.itemId, result.count, result.pos, result.isReplace);
        }

        /// <summary>
        /// Hit point updates apply to every registered player, including local ones. The skill, hit
        /// text and hit flag travel with the new hp.
        /// </summary>
        private void CallBack_Protobuf_RefreshHp(byte[] data)
        {
            ProtoCode.S2CRefreshHp result = Deserialize<ProtoCode.S2CRefreshHp>(data);
            if (!receiverList.ContainsKey(result.playerIndex)) return;
            Role role = receiverList[result.playerIndex].role;
            role.RefreshHp(result.skillID, result.hp, result.hitSTR, result.isHit);
        }

        /// <summary>
        /// Runs the death locally for the victim, adds one kill to the killer's entry, and passes
        /// -1 to RefreshKillNumber. For example, one death message adds 1 for result.killerID and
        /// applies -1 once.
        /// </summary>
        private void CallBack_Protobuf_PlayerDead(byte[] data)
        {
            ProtoCode.S2CPlayerDead result = Deserialize<ProtoCode.S2CPlayerDead>(data);
            if (!receiverList.ContainsKey(result.playerIndex)) return;
            receiverList[result.playerIndex].role.PlayerDeadLoc(result.killerID, result.skillID, result.hitSTR, result.killName);
            // These two GameMain updates run only when the victim's index is registered, because
            // the guard above returns before them.
            GameMain.Instance.RefreshPlayerKillInfoDict(result.killerID, 1);
            GameMain.Instance.RefreshKillNumber(-1);
        }

        /// <summary>
        /// isFightEnd is set before the payload is deserialized, so it is already true when
        /// FightEnd runs, and it stays set even if deserialization throws.
        /// </summary>
        private void CallBack_Protobuf_FightEnd(byte[] data)
        {
            GameMain.Instance.isFightEnd = true;
            // This handler calls SocketManager.ProtoBuf_Deserialize directly instead of the
            // inherited Deserialize used elsewhere in this class.
            ProtoCode.S2CFightEnd result = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CFightEnd>(data);
            GameMain.Instance.FightEnd(result.rank, result.gold, result.killCount, result.killName);
        }

        /// <summary>
        /// A ping reply carries no payload that is read here; only the event number from the UDP
        /// envelope is passed to GameMain.
        /// </summary>
        private void CallBack_Protobuf_PlayerPing(Event_UdpMessageData data) {
            GameMain.Instance.ReceivePing(data.eventNumber);
        }

        /// <summary>
        /// Marks a registered player as disconnected through its Role. The entry stays in
        /// receiverList, because only RemoveReceiver deletes it.
        /// </summary>
        private void CallBack_Protobuf_LeaveRoom(byte[] data)
        {
            ProtoCode.S2CLeaveRoom result = Deserialize<ProtoCode.S2CLeaveRoom>(data);
            if (!receiverList.ContainsKey(result.playerIndex)) return;
            receiverList[result.playerIndex].role.PlayerDisconnect();
        }

        /// <summary>
        /// A single poison ring message both starts the ring and drives the airdrop logic, using
        /// the airdrop id, drop position and flight start and end carried in the same message.
        /// </summary>
        private void CallBack_Protobuf_PoisonRing(byte[] data)
        {
            ProtoCode.S2CPoisonRing result = Deserialize<ProtoCode.S2CPoisonRing>(data);
            PoisonRingManager.Instance.StartPoisonRing(result);
            GameMain.Instance.DoAirdropLogic(result.airdropID,result.airdropPos, result.startFlyPos, result.endFlyPos) ;
        }

        /// <summary>
        /// Applies a batch of player positions in one message. Unknown and local indexes are
        /// skipped with continue, so one such entry does not stop the rest of the list.
        /// </summary>
        private void CallBack_Protobuf_PlayerView(Event_UdpMessageData data)
        {
            ProtoCode.S2CPlayerView result = Deserialize<ProtoCode.S2CPlayerView>(data);

            List<ProtoCode.PlayerView > viewList = result.viewList;
            foreach (ProtoCode.PlayerView view in viewList)
            {
                int playerIndex = view.playerIndex;
                if (!receiverList.ContainsKey(playerIndex)) continue;
                if (localPlayerList.Contains(playerIndex)) continue;
                // As with single position updates, the height is taken from the player's current
                // transform, and the player is stopped at the resulting point through
                // Role.StopMove.
                float posy = receiverList[playerIndex].receiverTF.position.y;
                Vector3 pos = SynConverter.IntToV3(view.playerPos, posy);
                receiverList[playerIndex].role.StopMove(pos);
            }
        }

        /// <summary>
        /// Starts or continues a remote player's movement, then always applies facing and action.
        /// </summary>
        private void CallBack_Protobuf_PlayerStartMove(Event_UdpMessageData data)
        {
            ProtoCode.S2CPlayerStartMove result = Deserialize<ProtoCode.S2CPlayerStartMove>(data);
            int playerIndex = result.playerIndex;
            if (!receiverList.ContainsKey(playerIndex)) return;
            if (localPlayerList.Contains(playerIndex)) return;

            if (UdpManager.Instance.IgnoreData(playerIndex, data.eventType, data.eventNumber)) return;

            IMotor motor = receiverList[playerIndex].motor;

            float moveSpeed = result.moveSpeed;
            // A move speed of zero skips DoMove but still applies rotation and action. For
            // example, moveSpeed 0 with actionID 5 only turns the player and plays action 5, while
            // moveSpeed 3 first moves from originPos along moveEuler at speed 3.
            if (moveSpeed != 0)
            {
                float posy = receiverList[playerIndex].receiverTF.position.y;
                // The origin uses the player's current y, like the other IntToV3 conversions in
                // this class.
                Vector3 pos = SynConverter.IntToV3(result.originPos, posy);
                Vector3 rot = SynConverter.YToEuler(result.moveEuler);
                motor.DoMove(pos, rot, moveSpeed);
            }

            // playerEuler is the facing and is separate from moveEuler, the direction of travel,
            // so a player can move one way while facing another.
            Vector3 currentRot = SynConverter.YToEuler(result.playerEuler);
            motor.DoRotate(currentRot);

            int actionId = result.actionID;
            motor.DoAction(actionId);
        }

        /// <summary>
        /// Stops a remote player at the received point, with its height taken from the current
        /// transform, after the same index and IgnoreData checks as the start handler.
        /// </summary>
        private void CallBack_Protobuf_PlayerStopMove(Event_UdpMessageData data)
        {
            ProtoCode.S2CPlayerStopMove result = Deserialize<ProtoCode.S2CPlayerStopMove>(data);

            int playerIndex = result.playerIndex;
            if (!receiverList.ContainsKey(playerIndex)) return;
            if (localPlayerList.Contains(playerIndex)) return;
            if (UdpManager.Instance.IgnoreData(playerIndex, data.eventType, data.eventNumber)) return;

            float posy = receiverList[playerIndex].receiverTF.position.y;
            Vector3 pos = SynConverter.IntToV3(result.stopPos, posy);
            receiverList[playerIndex].role.StopMove(pos);
        }

        private void CallBack_Protobuf_PlayerBehaviour(Event_UdpMessageData data)
        {
            ProtoCode.S2CPlayerBehaviour result = Deserialize<ProtoCode.S2CPlayerBehaviour>(data);
            if (result.playerStartMove.Count > 0)
            {
                foreach (ProtoCode.S2CPlayerStartMove startmove in result.playerStartMove)
                {
                }
            }

            if (result.playerStopMove.Count > 0)
            {
                foreach (ProtoCode.S2CPlayerStopMove stopMove in result.playerStopMove)
                {

                }
            }
        }

        /// <summary>
        /// Spawns AI players through GameMain, one call per entry in aiInfo, in list order. An
        /// empty list spawns nothing.
        /// </summary>
        private void CallBack_Protobuf_GetAI(byte[] data)
        {
            ProtoCode.S2CGetAI result = Deserialize<ProtoCode.S2CGetAI>(data);
            for (int i = 0; i < result.aiInfo.Count; i++)
            {
                int playerIndex                  = result.aiInfo[i].playerInfo.playerIndex;
                string nickname                 = result.aiInfo[i].playerInfo.nickName;
                // The y value given to IntToV3 is the constant 15 rather than a transform height,
                // because these players have no receiverList entry to read one from.
                Vector3 pos = SynConverter.IntToV3(result.aiInfo[i].playerPos, 15);
                Vector3 rot = SynConverter.YToEuler(result.aiInfo[i].playerEuler);
                // The yaw is turned into Euler angles and then into a Quaternion, because
                // GameMain.GetAI takes a rotation and not angles.
                Quaternion qua = Quaternion.Euler(rot);
                GameMain.Instance.GetAI(playerIndex, nickname, pos, qua);
            }
        }

        /// <summary>
        /// Adds a buff to a registered player. The sender id, skill id and nickname are passed
        /// along with the buff id.
        /// </summary>
        private void Callback_Protobuf_GenerateSkillBuf(byte[] data)
        {
            ProtoCode.S2CGenerateSkillBuffer result = Deserialize<ProtoCode.S2CGenerateSkillBuffer>(data);
            int playerIndex = result.playerIndex;
            if (!receiverList.ContainsKey(playerIndex)) return;
            receiverList[playerIndex].role.GenerateSkillBuffer(result.buffID, result.senderID, result.skillID,result.nickName);
        }

        /// <summary>
        /// Buff removal is keyed by buff id only and applies to local and remote registered players
        /// alike.
        /// </summary>
        private void Callback_Protobuf_RemoveSkillBuf(byte[] data)
        {
            ProtoCode.S2CRemoveSkillBuffer result = Deserialize<ProtoCode.S2CRemoveSkillBuffer>(data);

            int playerIndex = result.playerIndex;
            if (!receiverList.ContainsKey(playerIndex)) return;
            receiverList[playerIndex].role.RemoveSkillBuffer(result.buffID);
        }

        /// <summary>
        /// Forwards the buff id to Role.RemoveDurativeHit for a registered player.
        /// </summary>
        private void Callback_Protobuf_RemoveDurativeBuffHit(byte[] data)
        {
            ProtoCode.S2CRemoveDurativeBuffHit result = Deserialize<ProtoCode.S2CRemoveDurativeBuffHit>(data);

            int playerIndex = result.playerIndex;
            if (!receiverList.ContainsKey(playerIndex)) return;
            receiverList[playerIndex].role.RemoveDurativeHit(result.buffID);
        }

        /// <summary>
        /// Reacts only when the loaded player is this client's own role, compared by role id.
        /// Loading messages for other players change nothing here.
        /// </summary>
        private void CallBack_Protobuf_PlayerLoaded(byte[] data)
        {
            ProtoCode.S2CPlayerLoaded result = Deserialize<ProtoCode.S2CPlayerLoaded>(data);

            if (result.playerID == PlayerData.Instance.role_mine.roleID)
            {
                // The map state becomes Ready. CallBack_Protobuf_FightBegin reads this state to
                // decide whether the setup steps below still need to run.
                Singleton<MapStateManager>.Instance.currentMapStateItem.state = MapState.Ready;

                // Base player data is sent to the server only outside AI mode.
                if (!PlayerData.Instance.isAIModel)
                {
                    Singleton<SenderProxy>.Instance.SynPlayerBaseData(true);
                }
                
                // The ping buffer is set up here, before the fight begins, and the battle-start
                // hint is then shown with a display argument of 40f instead of the 1.3f used by
                // other messages.
                GameMain.Instance.InitPingBuffer();
                string text = EldaTec.Localization.Get("IDS_DES_HINT_BATTLESTART_LATER");
                Singleton<UIMessageBox>.Instance.ShowMessageContent(text, MB_TYPE.MB_SCALE_TEXT, 40f);
            }
        }

        /// <summary>
        /// Switches the map into the fight state and turns on AI behaviour, the goods root and the
        /// skill info UI.
        /// </summary>
        private void CallBack_Protobuf_FightBegin(byte[] data)
        {
            // If the own-player loaded message was never handled, the state is not Ready, so the
            // base data send and the ping buffer setup from CallBack_Protobuf_PlayerLoaded are
            // done here instead. Either way, they happen once before the state becomes Fight.
            if (Singleton<MapStateManager>.Instance.currentMapStateItem.state != MapState.Ready)
            {
                if (!PlayerData.Instance.isAIModel)
                {
                    Singleton<SenderProxy>.Instance.SynPlayerBaseData(true);
                }
                GameMain.Instance.InitPingBuffer();
            }
            Singleton<MapStateManager>.Instance.currentMapStateItem.state = MapState.Fight;
            //战斗开始
            GameMain.Instance.AIBehaviourSetting();
            // Both objects are activated only when the fight begins.
            GameMain.Instance.goodsRoot.SetActive(true);
            GameMain.Instance.uiSkillInfo.gameObject.SetActive(true);

            string text = EldaTec.Localization.Get("IDS_DES_HINT_BATTLESTART");
            Singleton<UIMessageBox>.Instance.ShowMessageContent(text, MB_TYPE.MB_SCALE_TEXT, 1.3f);
        }

        /// <summary>
        /// isRoomOver is set before RoomOver is called, so code running inside RoomOver already
        /// sees it as true.
        /// </summary>
        private void Callback_Protobuf_RoomOver(byte[] data)
        {
            GameMain.Instance.isRoomOver = true;
            GameMain.Instance.RoomOver();
        }

        /// <summary>
        /// Reconnection results come through this TCP message, whereas room and fight errors arrive
        /// through the UDP error code handler.
        /// </summary>
        private void Callback_Protobuf_Reconnect(byte[] data)
        {
            ProtoCode.S2CReconnect result = Deserialize<ProtoCode.S2CReconnect>(data);

            // The server's sequence number is cast to uint and becomes the UDP send sequence, so
            // packets sent after a reconnect continue from the value the server supplied. The
            // connection is then reported as successful.
            uint udpSeqNum = (uint)result.udpSeqNum;
            UdpManager.Instance.SetSendSeqNum(udpSeqNum);
            GameMain.Instance.ConnectResult(true);

            var text = EldaTec.Localization.Get("IDS_DES_HINT_CONNECTED");
            Singleton<UIMessageBox>.Instance.ShowMessageContent(text, MB_TYPE.MB_SCALE_TEXT, 1.3f);
        }

        /// <summary>
        /// Rebuilds map state from one snapshot message. Players, items and the poison ring with
        /// its elapsed time are handed to GameMain in that order.
        /// </summary>
        private void Callback_Protobuf_RequestMap(byte[] data)
        {
            ProtoCode.S2CRequestMap result = Deserialize<ProtoCode.S2CRequestMap>(data);
            List<ProtoCode.S2CMapPlayerInfo> mapPlayersInfo = result.mapPlayersInfo;
            List<ProtoCode.MapItemInfo> mapItemInfo = result.mapItemInfo;
            ProtoCode.S2CPoisonRing mapPoisonRing = result.mapPoisonRing;
            float mapPoisonRingTime = result.mapPoisonRingTime;

            GameMain.Instance.MapPlayerInfoHandler(mapPlayersInfo);
            GameMain.Instance.MapItemInfoHandler(mapItemInfo);
            GameMain.Instance.MapPoisonRingHandler(mapPoisonRing, mapPoisonRingTime);
        }

        /// <summary>
        /// Only the nested item's map id, item id, count and JSON are forwarded, together with the
        /// airdrop id. The nested item position is not passed to CreateAirdrop.
        /// </summary>
        private void Callback_Protobuf_CreateAirDrop(byte[] data)
        {
            ProtoCode.S2CCreateAirDrop result = Deserialize<ProtoCode.S2CCreateAirDrop>(data);
            int airdropID = result.id;
            ProtoCode.S2CPutItem item  =  result.item;
            GameMain.Instance.CreateAirdrop(airdropID, item.id, item.itemId, item.num, item.itemJson);
        }

        /// <summary>
        /// Opening is keyed only by airdrop id.
        /// </summary>
        private void Callback_Protobuf_OpenAirDrop(byte[] data)
        {
            ProtoCode.S2COpenAirDrop result = Deserialize<ProtoCode.S2COpenAirDrop>(data);
            int airdropID = result.id;

            GameMain.Instance.OpenAirDrop(airdropID);
        }

        /// <summary>
        /// Part model changes are applied only to registered remote players.
        /// </summary>
        private void Callback_Protobuf_SetPartMode(byte[] data)
        {
            ProtoCode.S2CSetPartModel result = Deserialize<ProtoCode.S2CSetPartModel>(data);
            if (!receiverList.ContainsKey(result.playerIndex)) return;
            if (localPlayerList.Contains(result.playerIndex)) return;
            // Only the parachute part is handled. Any other model id is ignored.
            if (result.modelId == (int)PartModel.Parachute)
            {
                receiverList[result.playerIndex].role.actor.SetParachute(result.show);              //降落伞
            }
        }

        /// <summary>
        /// Shows a countdown message with the remaining time formatted into it. The message is
        /// shown for each wait message received.
        /// </summary>
        private void Callback_Protobuf_WaitForPassengerPlane(byte[] data)
        {
            ProtoCode.S2CWaitForPassengerPlane result = Deserialize<ProtoCode.S2CWaitForPassengerPlane>(data);
            int remainingTime = result.remainingTime;
            string msg = string.Format("距离飞机起飞还有 {0} 秒", remainingTime);
            Singleton<UIMessageBox>.Instance.ShowMessageContent(msg, MB_TYPE.MB_SCALE_TEXT, 1.3f);
        }

        /// <summary>
        /// Starts the plane flight from the unpacked start and stop positions and the fly speed.
        /// </summary>
        private void Callback_Protobuf_PassengerPlaneTakeOff(byte[] data)
        {
            ProtoCode.S2CPassengerPlaneTakeOff result = Deserialize<ProtoCode.S2CPassengerPlaneTakeOff>(data);
            Vector3 startPos    = SynConverter.V3NewToV3(result.startPos);
            Vector3 stopPos     = SynConverter.V3NewToV3(result.stopPos);
            float flySpeed = result.flySpeed;
            // The actor passed along is always the local player's, whatever player the message
            // came from.
            var missionActor = GameMain.Instance.localPlayerActor;

            Singleton<ParachuteManager>.Instance.PassengerPlaneTakeOff(startPos, stopPos, flySpeed, missionActor);
        }

        private void Callback_Protobuf_PlayerDrop(byte[] data)
         {
            ProtoCode.S2CPlayerDrop result = Deserialize<ProtoCode.S2CPlayerDrop>(data);
        }

        /// <summary>
        /// Drives a remote player's flight through its IWing after the usual index and IgnoreData
        /// checks.
        /// </summary>
        private void CallBack_Protobuf_PlayerFly(Event_UdpMessageData data)
        {
            ProtoCode.S2CPlayerFly result = Deserialize<ProtoCode.S2CPlayerFly>(data);

            int playerIndex = result.playerIndex;
            if (!receiverList.ContainsKey(playerIndex)) return;
            if (localPlayerList.Contains(playerIndex)) return;
            if (UdpManager.Instance.IgnoreData(playerIndex, data.eventType, data.eventNumber)) return;
            // The origin is unpacked with V3NewToV3, so unlike ground movement its height comes
            // from the packet and not from the current transform.
            Vector3 originPos = SynConverter.V3NewToV3(result.originPos);
            Vector3 horMoveRot = SynConverter.YToEuler(result.horMoveEuler);
            float horMoveSpeed = result.horMoveSpeed;
            float vecMoveSpeed = result.verMoveSpeed;

            IWing wing = receiverList[playerIndex].wing;
            // The horizontal direction and speed and the vertical speed are passed separately to
            // DoFly.
            wing.DoFly(originPos, horMoveRot, horMoveSpeed, vecMoveSpeed);
        }

    }
}
