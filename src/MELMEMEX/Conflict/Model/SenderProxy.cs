/*
 * Sends the local player's state and one-off game events to the server through the inherited Send
 * overloads. Those overloads route ProtocolCommand messages over TCP and UdpProtocolCommand
 * messages over UDP, and drop everything while the proxy is switched off. Roles are registered by
 * player index with AddSender, which seeds per-index dictionaries holding the last values sent;
 * the change-checking methods compare against these and update them. LateUpdate drives the
 * periodic part: while connected and enabled through SynPlayerBaseData, it sends changed actions
 * every frame, movement every base interval and view positions every view interval. The other Send
 * methods are called directly on game events, and each fills one cached message object for its
 * type before sending it.
 */
using System.Collections.Generic;
using UnityEngine;
using ProtoCode;
using MELMEMEX.Conflict.NET;
using InJoy.RuntimeDataProtection;
using ProtoBuf;

namespace MELMEMEX.Conflict.Model {
    /// <summary>
    /// 发送端的角色代理
    /// 用于发送角色的状态和接收网络同步的数据
    /// </summary>
    public class SenderProxy : SynBaseProxy<SenderProxy> {
        /// <summary>帧同步是否打开</summary>
        private bool _isSyn = false;
        /// <summary>发送间隔时间</summary>
        private float _interval = 1f / ClientDefine.baseSendRate;
        /// <summary>发送基础数据的时间</summary>
        private float _baseSendTime;
        /// <summary>发送视野的时间</summary>
        private float _viewSendTime;
        /// <summary>发送间隔时长</summary>
        private float _baseSendInterval = 1f / ClientDefine.baseSendRate;
        /// <summary>发送视野的间隔时长</summary>
        private float _viewSendInterval = ClientDefine.viewSendInterval;

        /// <summary>网络状态</summary>
        private bool _isNetConnected = true;
        /// <summary>待发信息,只限自己</summary>
        private Dictionary<int, SenderItem> senderList = new Dictionary<int, SenderItem>();
        /// <summary>上一次发送的角色状态</summary>
        private Dictionary<int, Vector3> lastPos = new Dictionary<int, Vector3>();
        /// <summary>
        /// Cached position message that SendPlayerPos refills and resends. Each message type below
        /// likewise keeps a single instance that its Send method overwrites field by field on every
        /// call.
        /// </summary>
        private C2SPlayerPos sendPos = new C2SPlayerPos();
        /// <summary>上一次发送的角色欧拉角</summary>
        private Dictionary<int, Vector3> lastPlayerEuler = new Dictionary<int, Vector3>();
        /// <summary>
        /// Used by SendPlayerRotation; SendPlayerEuler has its own separate instance of the same
        /// message type.
        /// </summary>
        private C2SPlayerRotation sendRotation = new C2SPlayerRotation();
        /// <summary>上一次发送的角色动作</summary>
        private Dictionary<int, EnumRoleAction> lastAction = new Dictionary<int, EnumRoleAction>();
        /// <summary>上一次发送的角色分离动作</summary>
        private Dictionary<int, EnumRoleAction> lastSeparationAction = new Dictionary<int, EnumRoleAction>();
        /// <summary>
        /// Carries the action and the separation action packed together into one actionID.
        /// </summary>
        private C2SPlayerAction sendAction = new C2SPlayerAction();
        /// <summary>上一次发送的角色属性列表</summary>
        private Dictionary<int, Dictionary<RolePropKey, EncryptInt>> lastProp = new Dictionary<int, Dictionary<RolePropKey, EncryptInt>>();
        /// <summary>
        /// Refilled by SendPlayerProp with one property key and value per send.
        /// </summary>
        private C2SPlayerProp sendProp = new C2SPlayerProp();

        //翻滚
        private C2SPlayerRoll sendPlayerRoll = new C2SPlayerRoll();
        //显示手中武器模型
        private C2SShowCurWeaponModel sendShowCurWeaponModel = new C2SShowCurWeaponModel();
        //枪口火焰
        private C2SOpenMuzzleEffect sendOpenMuzzleEffect = new C2SOpenMuzzleEffect();
        //开枪
        private C2SShootBullet sendShootBullet = new C2SShootBullet();
        //插入物品
        private C2SPutItem sendPutItem = new C2SPutItem();
        //移除物品
        private C2SRemoveItem sendRemoveItem = new C2SRemoveItem();
        //属性刷新
        private C2SRefreshItem sendRefreshItem = new C2SRefreshItem();
        //刷新角色血量
        private C2SRefreshHp sendRefreshHp = new C2SRefreshHp();
        //玩家死亡
        private C2SPlayerDead sendPlayerDead = new C2SPlayerDead();
        //生成buff
        private C2SGenerateSkillBuffer sendGenerateSkillBuffer = new C2SGenerateSkillBuffer();
        //删除buff
        private C2SRemoveSkillBuffer sendRemoveSkillBuffer = new C2SRemoveSkillBuffer();
        //暂时删除持续性buff
        private C2SRemoveDurativeBuffHit sendRemoveDurativeBuffHit = new C2SRemoveDurativeBuffHit();
        //玩家加载完毕
        private C2SPlayerLoaded playerLoaded = new C2SPlayerLoaded();
        //ping测试
        private C2SPlayerPing sendPing = new C2SPlayerPing();
        //离开房间
        private C2SLeaveRoom sendLeaveRoom = new C2SLeaveRoom();
        //打开空投箱
        private C2SOpenAirDrop sendOpenAirDrop = new C2SOpenAirDrop();
        //视野
        private C2SPlayerView sendPlayerView = new C2SPlayerView();
        /// <summary>
        /// Rotation instance for SendPlayerEuler, which sends without any change check.
        /// </summary>
        private C2SPlayerRotation sendPlayerEuler = new C2SPlayerRotation();
        /// <summary>
        /// Built by SendPlayerStartMove. SendPlayerMove also uses it with speed 0 to report a
        /// change of facing alone.
        /// </summary>
        private C2SPlayerStartMove playerStartMove = new C2SPlayerStartMove();
        private C2SPlayerStopMove playerStopMove = new C2SPlayerStopMove();
        /// <summary>
        /// Last movement heading seen per index, compared in SendPlayerMove to detect a turn.
        /// AddSender seeds it from the role's moveEuler.
        /// </summary>
        private Dictionary<int, Vector3> lastMoveEuler = new Dictionary<int, Vector3>();
        /// <summary>
        /// Per index, true after a move tick in which neither heading nor originPos changed. The
        /// next tick that changes originPos under the same heading then sends a start-move with
        /// real speed instead of staying silent.
        /// </summary>
        private Dictionary<int, bool> isFirstSendMove = new Dictionary<int, bool>();
        /// <summary>
        /// Per index, true once a start-move has been sent for a change of originPos and no stop
        /// has followed. The first idle tick after that sends exactly one stop message and clears
        /// the flag.
        /// </summary>
        private Dictionary<int, bool> isFirstSendStop = new Dictionary<int, bool>();
        private C2SRequestMap sendRequestMap = new C2SRequestMap();
        private C2SSetPartModel sendSetPartMode = new C2SSetPartModel();

        private C2SPlayerDrop sendPlayerDrop = new C2SPlayerDrop();

        private C2SPlayerFly sendPlayerFly = new C2SPlayerFly();

        /// <summary>
        /// Changing this alters how often LateUpdate runs TimingSendMove. It starts at 1 /
        /// ClientDefine.baseSendRate, which is 0.1 s for a rate of 10.
        /// </summary>
        public float Interval {
            get { return _baseSendInterval; }
            set { _baseSendInterval = value; }
        }

        /// <summary>
        /// While false, LateUpdate sends nothing periodic. The event-driven Send methods are gated
        /// only by the base class On/Off switch.
        /// </summary>
        public bool IsNetConnected {
            get { return _isNetConnected; }
            set { _isNetConnected = value; }
        }

        /// <summary>
        /// A repeated index is ignored and its existing tracking is left untouched. The transform
        /// is expected to carry a Role whose actor and roleData exist, since the seeding reads
        /// them. Properties are copied into a new dictionary, so later changes to the role's own
        /// propDict appear as differences in SendPlayerProp. The last action starts at IDLE and the
        /// separation action at NONE, so a role in any other state sends an action on the first
        /// enabled LateUpdate.
        /// </summary>
        public void AddSender(int playerIndex, Transform senderTF) {
            if (!senderList.ContainsKey(playerIndex)) {
                SenderItem item = new SenderItem() {
                    senderTF = senderTF,
                    role = senderTF.GetComponent<Role>()
                };
                senderList.Add(playerIndex, item);
                lastPos.Add(playerIndex, senderTF.position);
                lastPlayerEuler.Add(playerIndex, item.role.actor.transform.eulerAngles);
                lastMoveEuler.Add(playerIndex, item.role.moveEuler);
                isFirstSendMove.Add(playerIndex, false);
                isFirstSendStop.Add(playerIndex, false);
                lastAction.Add(playerIndex, EnumRoleAction.IDLE);
                lastSeparationAction.Add(playerIndex, EnumRoleAction.NONE);
                lastProp.Add(playerIndex, new Dictionary<RolePropKey, EncryptInt>(item.role.roleData.propDict));
            }
        }
        /// <summary>
        /// Each dictionary is checked before removal, so removing an unknown index does nothing;
        /// the transform argument is not read.
        /// </summary>
        public void RemoveSender(int playerIndex, Transform senderTF) {
            if (senderList.ContainsKey(playerIndex)) {
                senderList.Remove(playerIndex);
            }
            if (lastPos.ContainsKey(playerIndex)) {
                lastPos.Remove(playerIndex);
            }
            if (lastPlayerEuler.ContainsKey(playerIndex)) {
                lastPlayerEuler.Remove(playerIndex);
            }
            if (lastMoveEuler.ContainsKey(playerIndex)) {
                lastMoveEuler.Remove(playerIndex);
            }
            if (isFirstSendMove.ContainsKey(playerIndex)) {
                isFirstSendMove.Remove(playerIndex);
            }
            if (isFirstSendStop.ContainsKey(playerIndex)) {
                isFirstSendStop.Remove(playerIndex);
            }
            if (lastAction.ContainsKey(playerIndex)) {
                lastAction.Remove(playerIndex);
            }
            if (lastSeparationAction.ContainsKey(playerIndex)) {
                lastSeparationAction.Remove(playerIndex);
            }
            if (lastProp.ContainsKey(playerIndex)) {
                lastProp.Remove(playerIndex);
            }
        }
        /// <summary>同步总开关</summary>
        public void SynPlayerBaseData(bool enable) {
            // Only sets the flag that LateUpdate checks; both timers keep their accumulated time
            // across a toggle.
            _isSyn = enable;
        }
        /// <summary>发送角色位置</summary>
        private void SendPlayerPos(int playerIndex) {
            // lastPos is shared with SendPlayerMove, which stores originPos there. A send from
            // either method therefore changes what the other treats as unchanged.
            Vector3 curPos = senderList[playerIndex].senderTF.transform.position;
            //和上一次位置一致,不发送
            if (curPos == lastPos[playerIndex]) {
                return;
            }
            lastPos[playerIndex] = curPos;
            sendPos.playerIndex = playerIndex;
            // The position goes out packed into one int by SynConverter.V3ToInt, which keeps only
            // x and z, at a precision of 1/mapRatio.
            sendPos.playerPos = SynConverter.V3ToInt(curPos);
            Send(UdpProtocolCommand.protobuf_PlayerPos, sendPos);
        }
        /// <summary>发送角色视角</summary>
        private void SendPlayerRotation(int playerIndex) {
            // lastPlayerEuler is also updated by SendPlayerMove, so a rotation already reported
            // there is not sent again here.
            Vector3 curEuler = senderList[playerIndex].role.actor.transform.eulerAngles;
            //和上一次欧拉角一致,不发送
            if (curEuler == lastPlayerEuler[playerIndex]) {
                return;
            }
            lastPlayerEuler[playerIndex] = curEuler;
            sendRotation.playerIndex = playerIndex;
            // Only the y component, the yaw, is transmitted.
            sendRotation.playerRot = SynConverter.EulerToY(curEuler);
            Send(UdpProtocolCommand.protobuf_PlayerRotation, sendRotation);
        }
        /// <summary>发送角色动作</summary>
        public void SendPlayerAction(int playerIndex) {
            EnumRoleAction curAction = senderList[playerIndex].role.actor.curAction;
            EnumRoleAction curSeparationAction = senderList[playerIndex].role.actor.SeparationAction;
            //和上一次角色动作一样,不发送
            if (curAction == lastAction[playerIndex] && curSeparationAction == lastSeparationAction[playerIndex]) {
                return;
            }
            lastAction[playerIndex] = curAction;
            lastSeparationAction[playerIndex] = curSeparationAction;
            sendAction.playerIndex = playerIndex;
            // Both actions share one number: action × 10000 + separation action. An action of
            // value 3 with separation 5 gives 30005, so the separation value must stay below 10000
            // for the two to be told apart. SendPlayerMove builds actionID the same way.
            sendAction.actionID = (int)curAction * 10000 + (int)curSeparationAction;
            Send(UdpProtocolCommand.protobuf_PlayerAction, sendAction);
        }
        // 发送玩家属性
        private void SendPlayerProp(int playerIndex, RolePropKey prop) {
            // The key must exist both in the role's propDict and in the snapshot taken by
            // AddSender, or the dictionary indexer throws.
            EncryptInt curProp = senderList[playerIndex].role.roleData.propDict[prop];
            //和上一次角色属性一样,不发送
            if (curProp == lastProp[playerIndex][prop]) {
                return;
            }
            lastProp[playerIndex][prop] = curProp;
            sendProp.playerIndex = playerIndex;
            sendProp.propKey = (int)prop;
            sendProp.propValue = curProp;
            // Property changes go over TCP, whereas position, rotation and action go over UDP.
            Send(ProtocolCommand.protobuf_PlayerProp, sendProp);
        }
        /// <summary>发送玩家翻滚</summary>
        public void SendPlayerRoll(int playerIndex, int rollRange, float rollTime, Vector3 startPos, Vector3 dir) {
            sendPlayerRoll.playerIndex = playerIndex;
            sendPlayerRoll.rollRange = rollRange;
            sendPlayerRoll.rollTime = rollTime;
            // Start position and direction keep full float precision through Vector3New, unlike
            // the packed int used for periodic positions.
            sendPlayerRoll.startPos = SynConverter.V3ToV3New(startPos);
            sendPlayerRoll.dir = SynConverter.V3ToV3New(dir);
            Send(UdpProtocolCommand.protobuf_PlayerRoll, sendPlayerRoll);
        }
        /// <summary>显示手中武器模型</summary>
        public void SendShowCurWeaponModel(int playerIndex, string itemId, RoleSex sex) {
            sendShowCurWeaponModel.playerIndex = playerIndex;
            sendShowCurWeaponModel.itemId = itemId;
            sendShowCurWeaponModel.sex = (int)sex;
            Send(UdpProtocolCommand.protobuf_ShowCurWeaponModel, sendShowCurWeaponModel);
        }
        /// <summary>枪口火焰</summary>
        public void SendOpenMuzzleEffect(int playerIndex, int skillID) {
            sendOpenMuzzleEffect.playerIndex = playerIndex;
            sendOpenMuzzleEffect.skillID = skillID;
            Send(UdpProtocolCommand.protobuf_OpenMuzzleEffect, sendOpenMuzzleEffect);
        }
        /// <summary>开枪时把方向和枪口位置发送到服务器</summary>
        public void SendShootBullet(int playerIndex, Vector3 dir, int skillID, Vector3 scopePosition, EncryptFloat sniperRange) {
            sendShootBullet.playerIndex = playerIndex;
            // The skill id is sent in the bulletID field.
            sendShootBullet.bulletID = skillID;
            sendShootBullet.bulletDir = SynConverter.V3ToV3New(dir);
            sendShootBullet.scopePos = SynConverter.V3ToV3New(scopePosition);
            sendShootBullet.sniperRange = sniperRange;
            Send(UdpProtocolCommand.protobuf_ShootBullet, sendShootBullet);
        }
        /// <summary>发送插入物品信息</summary>
        public void SendPutItem(int playerIndex, int id, string itemId, Vector3 pos, int num, bool isDropItem, string itemJson) {
            sendPutItem.playerIndex = playerIndex;
            sendPutItem.id = id;
            sendPutItem.itemId = itemId;
            // The item position keeps full precision, with y included.
            sendPutItem.itemPos = SynConverter.V3ToV3New(pos);
            sendPutItem.num = num;
            sendPutItem.isDropItem = isDropItem;
            sendPutItem.itemJson = itemJson;
            Send(ProtocolCommand.protobuf_PutItem, sendPutItem);
        }
        /// <summary>发送移除物品信息</summary>
        public void SendRemoveItem(int playerIndex, int id) {
            sendRemoveItem.playerIndex = playerIndex;
            sendRemoveItem.id = id;
            Send(ProtocolCommand.protobuf_RemoveItem, sendRemoveItem);
        }
        /// <summary>刷新耐久度</summary>
        public void SendRefreshItem(int playerIndex, string itemId, int count, int pos, bool isReplace = false) {
            sendRefreshItem.playerIndex = playerIndex;
            sendRefreshItem.itemId = itemId;
            sendRefreshItem.count = count;
            sendRefreshItem.pos = pos;
            sendRefreshItem.isReplace = isReplace;
            // Sent under the durability refresh command.
            Send(ProtocolCommand.protobuf_RefreshDurability, sendRefreshItem);
        }
        /// <summary>发生持续性伤害后，血量的变化</summary>
        public void SendRefreshHp(int playerIndex, int skillID, int hp, string hitSTR, bool isHit) {
            sendRefreshHp.playerIndex = playerIndex;
            sendRefreshHp.skillID = skillID;
            sendRefreshHp.hp = hp;
            sendRefreshHp.hitSTR = hitSTR;
            sendRefreshHp.isHit = isHit;
            Send(ProtocolCommand.protobuf_RefreshHp, sendRefreshHp);
        }
        /// <summary>发送玩家死亡信息</summary>
        public void SendPlayerDead(int id, int killerID, int skillID, string hitSTR, string killName, 
            Dictionary<int, Vector3> playerPosDic = null) {
            // Here the id argument is the index of the dead player.
            sendPlayerDead.playerIndex = id;
            sendPlayerDead.killerID = killerID;
            sendPlayerDead.skillID = skillID;
            sendPlayerDead.hitSTR = hitSTR;
            sendPlayerDead.killName = killName;
            // The reused message carries only this death's positions.
            sendPlayerDead.playerPos.Clear();
            // With no dictionary, the message goes out with an empty position list.
            if (playerPosDic != null) {
                foreach(int playerIndex in playerPosDic.Keys) {
                    sendPlayerDead.playerPos.Add(new C2SPlayerPos() {
                        playerIndex = playerIndex, playerPos = SynConverter.V3ToInt(playerPosDic[playerIndex])
                    });
                }
            }
            Send(ProtocolCommand.protobuf_PlayerDead, sendPlayerDead);
        }
        /// <summary>添加buff</summary>
        public void SendGenerateSkillBuffer(int buffID, int playerID, int senderPlayerID, int senderSkillID, string senderNickName) {
            sendGenerateSkillBuffer.playerIndex = playerID;
            sendGenerateSkillBuffer.buffID = buffID;
            sendGenerateSkillBuffer.senderID = senderPlayerID;
            sendGenerateSkillBuffer.skillID = senderSkillID;
            sendGenerateSkillBuffer.nickName = senderNickName;
            Send(ProtocolCommand.protobuf_GenerateSkillBuff, sendGenerateSkillBuffer);
        }
        /// <summary>移除buff</summary>
        public void SendRemoveSkillBuffer(int id, int buffID) {
            sendRemoveSkillBuffer.playerIndex = id;
            sendRemoveSkillBuffer.buffID = buffID;
            Send(ProtocolCommand.protobuf_RemoveSkillBuff, sendRemoveSkillBuffer);
        }
        /// <summary>移除持续性伤害技能的效果</summary>
        public void SendRemoveDurativeHit(int playerID, int buffID) {
            sendRemoveDurativeBuffHit.playerIndex = playerID;
            sendRemoveDurativeBuffHit.buffID = buffID;
            Send(ProtocolCommand.protobuf_RemoveDurativeBuffHit, sendRemoveDurativeBuffHit);
        }
        /// <summary>通知服务端玩家在客户端加载完毕</summary>
        public void SendPlayerLoaded(int playerID, int playerIndex) {
            playerLoaded.playerID = playerID;
            playerLoaded.playerIndex = playerIndex;
            Send(ProtocolCommand.protobuf_PlayerLoaded, playerLoaded);
        }
        /// <summary>ping测试</summary>
        public void SendPing(out uint number) {
            // number is whatever UdpManager reports for this send, or 0 when the proxy is off.
            Send(UdpProtocolCommand.protobuf_PlayerPing, sendPing, out number);
        }
        /// <summary>离开房间</summary>
        public void SendLeaveRoom() {
            Send(ProtocolCommand.protobuf_LeaveRoom, sendLeaveRoom);
        }
        /// <summary>打开空投箱</summary>
        public void SendOpenAirDrop(int airdropID, int itemID) {
            sendOpenAirDrop.airdropID = airdropID;
            sendOpenAirDrop.id = itemID;
            Send(ProtocolCommand.protobuf_OpenAirDrop, sendOpenAirDrop);
        }
        /// <summary>发送视野消息</summary>
        public void SendPlayerView(int playerIndex) {
            // Sent on every call with no comparison to a previous value, so LateUpdate repeats it
            // every view interval even for a role that is standing still.
            Vector3 curPos = senderList[playerIndex].senderTF.transform.position;
            sendPlayerView.playerIndex = playerIndex;
            sendPlayerView.playerPos = SynConverter.V3ToInt(curPos);
            Send(UdpProtocolCommand.protobuf_PlayerView, sendPlayerView);
        }
        /// <summary>
        /// Sends the yaw without touching lastPlayerEuler.
        /// </summary>
        private void SendPlayerEuler(int playerIndex, Vector3 euler) {
            sendPlayerEuler.playerIndex = playerIndex;
            sendPlayerEuler.playerRot = SynConverter.EulerToY(euler);
            Send(UdpProtocolCommand.protobuf_PlayerRotation, sendPlayerEuler);
        }
        public void SendPlayerStartMove(int playerIndex, Vector3 originPos, Vector3 moveEuler, float moveSpeed, Vector3 playerEuler, int actionID) {
            playerStartMove.playerIndex = playerIndex;
            // The origin is packed into an int holding only x and z, and both Euler values are
            // reduced to yaw.
            playerStartMove.originPos = SynConverter.V3ToInt(originPos);
            playerStartMove.moveEuler = SynConverter.EulerToY(moveEuler);
            playerStartMove.moveSpeed = moveSpeed;
            playerStartMove.playerEuler = SynConverter.EulerToY(playerEuler);
            playerStartMove.actionID = actionID;
            Send(UdpProtocolCommand.protobuf_PlayerStartMove, playerStartMove);
        }
        public void SendPlayerStopMove(int playerIndex, Vector3 stopPos) {
            playerStopMove.playerIndex = playerIndex;
            playerStopMove.stopPos = SynConverter.V3ToInt(stopPos);
            Send(UdpProtocolCommand.protobuf_PlayerStopMove, playerStopMove);
        }
        /// <summary>
        /// Runs once per base interval for each role. It compares the role's originPos, moveEuler
        /// and actor rotation with the values last sent, then chooses a real-speed start-move, a
        /// stop, a start-move with speed 0 for a change of facing alone, or nothing. For example,
        /// after an idle tick, a tick where originPos changes under the same heading sends a
        /// real-speed start-move. Further such ticks send nothing unless the yaw changes, and the
        /// first tick where neither changes sends one stop.
        /// </summary>
        public void SendPlayerMove(int playerIndex) {
            Role role = senderList[playerIndex].role;
            Vector3 originPos = role.originPos;
            Vector3 moveEuler = role.moveEuler;
            // MoveSpeed is converted to int and then scaled by both percentages. With MoveSpeed 5,
            // MoveSpeedPercent 1.2 and DecelerationPercent 0.5, this gives 5 × 1.2 × 0.5 = 3.
            float moveSpeed = (int)role.roleData.MoveSpeed * (float)role.roleData.MoveSpeedPercent * role.roleData.DecelerationPercent;
            Vector3 playerEuler = role.actor.transform.eulerAngles;
            int actionID = (int)role.actor.curAction * 10000 + (int)role.actor.SeparationAction;
            //移动方向发生了变化
            if (moveEuler != lastMoveEuler[playerIndex]) {
                lastMoveEuler[playerIndex] = moveEuler;
                if (originPos != lastPos[playerIndex]) {
                    lastPos[playerIndex] = originPos;
                    isFirstSendMove[playerIndex] = false;
                    isFirstSendStop[playerIndex] = true;
                    SendPlayerStartMove(playerIndex, originPos, moveEuler, moveSpeed, playerEuler, actionID);
                } else {
                    if (playerEuler != lastPlayerEuler[playerIndex]) {
                        lastPlayerEuler[playerIndex] = playerEuler;
                        moveSpeed = 0f;
                        SendPlayerStartMove(playerIndex, originPos, moveEuler, moveSpeed, playerEuler, actionID);
                    }
                }
            }
            //只有位置发生变化
            else if (originPos != lastPos[playerIndex]) {
                // Same heading, new origin: the stop is armed, and a real-speed start-move goes
                // out only if the previous tick was idle.
                lastPos[playerIndex] = originPos;
                isFirstSendStop[playerIndex] = true;
                if (isFirstSendMove[playerIndex]) {
                    isFirstSendMove[playerIndex] = false;
                    SendPlayerStartMove(playerIndex, originPos, moveEuler, moveSpeed, playerEuler, actionID);
                } else {
                    if (playerEuler != lastPlayerEuler[playerIndex]) {
                        lastPlayerEuler[playerIndex] = playerEuler;
                        moveSpeed = 0f;
                        SendPlayerStartMove(playerIndex, originPos, moveEuler, moveSpeed, playerEuler, actionID);
                    }
                }
            } else {
                // No change of heading or origin counts as idle, so the next change of origin
                // sends a real start-move.
                isFirstSendMove[playerIndex] = true;
                // One stop follows each stretch of movement, and it carries the transform's
                // current position rather than originPos.
                if (isFirstSendStop[playerIndex]) {
                    isFirstSendStop[playerIndex] = false;
                    Vector3 curPos = senderList[playerIndex].senderTF.transform.position;
                    SendPlayerStopMove(playerIndex, curPos);
                } else {
                    if (playerEuler != lastPlayerEuler[playerIndex]) {
                        lastPlayerEuler[playerIndex] = playerEuler;
                        moveSpeed = 0f;
                        SendPlayerStartMove(playerIndex, originPos, moveEuler, moveSpeed, playerEuler, actionID);
                    }
                }
            }
        }
        /// <summary>发送地图更换</summary>
        public void SendRequestMap(int playerID, string key) {
            sendRequestMap.playerID = playerID;
            sendRequestMap.key = key;
            Send(ProtocolCommand.protobuf_RequestMap, sendRequestMap);
        }
        /// <summary>设置部件模型</summary>
        public void SendSetPartModel(int playerIndex, PartModel model, bool isShow) {
            sendSetPartMode.playerIndex = playerIndex;
            sendSetPartMode.modelId = (int)model;
            sendSetPartMode.show = isShow;
            Send(ProtocolCommand.protobuf_SetPartModel, sendSetPartMode);
        }
        ///<summary>发送投掷消息</summary>
        public void SendPlayerDrop(int playerIndex) {
            sendPlayerDrop.playerIndex = playerIndex;
            Send(ProtocolCommand.protobuf_PlayerDrop, sendPlayerDrop);
        }
        ///<summary>发送飞行信息</summary>
        public void SendPlayerFly(int playerIndex, Vector3 originPos, float horMoveEuler, float horMoveSpeed, float verMoveSpeed) {
            sendPlayerFly.playerIndex = playerIndex;
            sendPlayerFly.originPos = SynConverter.V3ToV3New(originPos);
            sendPlayerFly.horMoveEuler = horMoveEuler;
            sendPlayerFly.horMoveSpeed = horMoveSpeed;
            sendPlayerFly.verMoveSpeed = verMoveSpeed;
            Send(ProtocolCommand.protobuf_PlayerFly, sendPlayerFly);
        }
        /// <summary>
        /// Runs every frame; SendPlayerAction itself suppresses unchanged actions.
        /// </summary>
        private void InstantSend() {
            foreach (int playerIndex in senderList.Keys) {
                SendPlayerAction(playerIndex);
            }
        }
        private void TimingSendMove() {
            foreach (int playerIndex in senderList.Keys) {
                SendPlayerMove(playerIndex);
            }
        }
        private void TimingSendView() {
            foreach (int playerIndex in senderList.Keys) {
                SendPlayerView(playerIndex);
            }
        }
        /// <summary>
        /// Both gates are checked before the timers advance, so time spent disconnected or disabled
        /// does not count toward the next send.
        /// </summary>
        private void LateUpdate() {
            if (!_isNetConnected) {
                return;
            }
            if (!_isSyn) {
                return;
            }
            InstantSend();
            _baseSendTime += Time.deltaTime;
            // The timer resets to 0 instead of subtracting the interval, so any overshoot is
            // dropped. At 60 frames per second with a 0.1 s interval, movement goes out about
            // every sixth or seventh frame.
            if (_baseSendTime >= _baseSendInterval) {
                TimingSendMove();
                _baseSendTime = 0;
            }
            _viewSendTime += Time.deltaTime;
            // With viewSendInterval 2.0, every registered role's view position is resent about
            // every two seconds.
            if (_viewSendTime >= _viewSendInterval) {
                TimingSendView();
                _viewSendTime = 0;
            }
        }
    }
}
