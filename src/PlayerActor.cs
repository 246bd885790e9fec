/*
 * Drives the locally controlled player. Joystick events become running, facing and movement, and
 * skill data starts shots and rolls. Damage comes from bullets, grenades, bazookas and the poison
 * ring. Start registers the joystick and actor callbacks, and OnDestroy detaches them. Update
 * samples the poison ring every checkPoisonInterval seconds and charges ring damage once enough
 * time has been spent outside the safe circle. Hits and deaths are reported through
 * GameMain.PlayerDead or GameMain.RefreshHp. Item pickups pass through RefreshItem into NewItem or
 * UpdateItem, which keep itemNumDict, uiButtonDict and weaponIconStateDict in step.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using MELMEMEX.Conflict.Model;
using EldaTec;
using EvroLio.RuntimeDataProtection;
using Table;

public class PlayerActor : Role
{
    public Vector3 curPos = Vector3.zero;
    public Quaternion curRotation = Quaternion.identity;
    /// <summary>
    /// Chooses where the next shot aims. ReadyOpenFire reads it and then resets it to Forward, so a
    /// Joystick or Enemy choice lasts for a single shot.
    /// </summary>
    public EnumAttackDir opModel = EnumAttackDir.Forward;

    /// <summary>
    /// Time spent outside the safe circle, counted in checkPoisonInterval steps rather than real
    /// frame time; it is set back to 0 whenever a check finds the player inside.
    /// </summary>
    private float _elapsedTime;
    /// <summary>
    /// Frame time gathered until the next poison check is due; the remainder after each check is
    /// kept.
    /// </summary>
    private float _poisonTime;
    /// <summary>
    /// Written by CheckPoisonLogic and read by DoPoisonRingHurtLogic right after, within the same
    /// check.
    /// </summary>
    private bool isInSafeRegion = true;
    /// <summary>
    /// Seconds between poison checks; 0.1 gives roughly ten checks per second whatever the frame
    /// rate.
    /// </summary>
    private float checkPoisonInterval = 0.1f;

    public List<int> aiIdList = new List<int>();
    public List<int> otherAiIdList = new List<int>();

    /// <summary>
    /// Last accepted move direction; Move keeps using it while the stick turns by less than
    /// ClientDefine.minAngleOffset degrees.
    /// </summary>
    private Vector3 lastDir = Vector3.forward;
    void Awake()
    {
        // Cached in Awake so myTransform is set before Start and any callback uses it.
        myTransform = transform;
    }

    void Start()
    {
        // Listeners are attached first, then the camera follows this transform and the normal
        // skill and kill list are set up.
        AddCallbackListner();
        GameMain.Instance.cameraFollow.FollowTarget(FollowType.Player, transform);
        GameMain.Instance.InitNormalSkill(this);
        InitKillInfoData();

        actor.OnDurativeOpenFireCallback += OnDurativeOpenFire;

        // The skill info panel stays visible only while the guide is running.
        if (!PlayerData.Instance.isGuiding)
        {
            GameMain.Instance.uiSkillInfo.gameObject.SetActive(false);
        }  
    }

    void InitKillInfoData()
    {
        // Any earlier list for this id is dropped first, so the Add below cannot hit a duplicate
        // key and a reused id starts with an empty kill list.
        if (GameMain.Instance.killInfoDict.ContainsKey(roleData.id))
        {
            GameMain.Instance.killInfoDict.Remove(roleData.id);
        }
        GameMain.Instance.killInfoDict.Add(roleData.id, new List<string>());
    }

    public void SetActorWeaponModel(string itemId)
    {
        actor.SetActorWeaponModel(itemId, roleData.sex);
    }

    public void AddCallbackListner()
    {
        // The Joystick events are reached through the type name, so they hold this handler until
        // it is removed; RemoveCallbackListener undoes exactly these six subscriptions.
        Joystick.OnJoystickHolding += OnJoystickHolding;
        Joystick.OnJoystickMoveStart += OnJoystickMoveStart;
        Joystick.OnJoystickMoveEnd += OnJoystickMoveEnd;
        Joystick.OnJoystickPress += OnJoystickPress;
        actor.OnOpenFireCallback += OnOpenFire;
        actor.OnOpenFireOverCallback += OnOpenFireOver;
    }

    public void RemoveCallbackListener()
    {
        // The durative fire callback is not handled here; OnDestroy removes it separately.
        Joystick.OnJoystickHolding -= OnJoystickHolding;
        Joystick.OnJoystickMoveStart -= OnJoystickMoveStart;
        Joystick.OnJoystickMoveEnd -= OnJoystickMoveEnd;
        Joystick.OnJoystickPress -= OnJoystickPress;
        actor.OnOpenFireCallback -= OnOpenFire;
        actor.OnOpenFireOverCallback -= OnOpenFireOver;
    }

    public override void InitData(int id, string nickName, RoleSex sex, int masterID)
    {
        // A fresh RoleData is built each call, so nothing from an earlier life carries over.
        roleData = new RoleData();
        roleData.initData(sex);
        roleData.isAI = false;
        roleData.id = id;
        roleData.nickName = nickName;
        roleInfo.nameLabel.text = roleData.nickName;
        roleInfo.RefeshHp(roleData.propDict[RolePropKey.Hp]);
        actor.SetAction(EnumRoleAction.IDLE);
        actor.isLocal = true;
        actor.id = id;

        // Seeds originPos and moveEuler with the spawn position and facing; Move refreshes the
        // same two fields on every step outside AI mode.
        originPos = this.transform.position;
        moveEuler = actor.transform.eulerAngles;
    }

    public void RemoveSniperInfrared()
    {
        actor.ClearSniper();
    }
    bool isCanMove()
    {
        // With no buffs the player can move. Otherwise a single buff whose table type is Control
        // is enough to return false. For example, one slow buff plus one Control buff gives false.
        if (skillBufDict.Count == 0)
        {
            return true;
        }
        bool result = true;
        foreach (var item in skillBufDict.Values)
        {
            if (DataManager.Instance.skillBuffDataList.GetData(item.id).type == (int)EnumBufferType.Control)
            {
                result = false;
                break;
            }
        }
        return result;
    }

    public void SetOpenFireOpModel(EnumAttackDir op)
    {
        opModel = op;
    }

    public void ReadyOpenFire(Vector3 joyDir)
    {
        if (actor != null)
        {
            // The actor's current facing is the default direction. Joystick mode takes the stick
            // direction, and Enemy mode reuses bulletDir from the previous aim.
            Vector3 dir = actor.myTransform.forward;
            if (opModel == EnumAttackDir.Joystick)
            {
                dir = joyDir;
            }
            else if(opModel == EnumAttackDir.Enemy)
            {
                dir = bulletDir;
            }

            opModel = EnumAttackDir.Forward;

            // Uses whichever skill roleData currently holds; ReadyOpenFireLoc turns the actor and
            // then starts the skill's action or a roll.
            ReadyOpenFireLoc(dir, roleData.skillID);
        }
    }

    //开枪
    void OnOpenFire()
    {
        // Clearing isShoot lets the movement handlers, which return early while it is set, move
        // the player again.
        SkillManager.Instance.isShoot = false;
        actor.OpenMuzzleEffect(roleData.skillID, true);
        // bulletDir is the direction stored by ReadyOpenFireLoc, so the bullet follows the last
        // aim rather than the current facing.
        SkillManager.Instance.ShootBullet(actor.muzzle, bulletDir, this, (int)actor.curAction, true);
    }
    
    void OnOpenFireOver()
    {
        // Clears the same shooting flag as OnOpenFire, so the movement handlers are released when
        // the fire action ends.
        SkillManager.Instance.isShoot = false;

	//开枪结束
    }

    void OnDurativeOpenFire()
    {
        // N_NONE means there is no separated skill to run, and nothing happens.
        EnumSkillID skillID = actor.OnSeparationAction();
        if (skillID != EnumSkillID.N_NONE)
        {
            // The chosen skill becomes the current skill, so later single shots through
            // ReadyOpenFire use it too.
            roleData.skillID = (int)skillID;
            SkillInfoData itemData = DataManager.Instance.skillInfoList.GetData((int)skillID);
            var muzzleObj = actor.OpenMuzzleEffect((int)skillID, true);
            if (muzzleObj != null)
            {
                var durativeBullet = muzzleObj.GetComponent<DurativeBullet>();
                durativeBullet.gameObject.SetActive(true);
                durativeBullet.skillID = (int)skillID;
                durativeBullet.sender = this;

                // A Hit buff travels with the durative bullet and reaches whatever it touches. A
                // Play buff is applied to this player at once. A result of -1 means that kind of
                // buff is absent.
                int buffId = itemData.GetCurrBuffId(EnumBufferTakeEffect.Hit);
                if (buffId != -1)
                {
                    durativeBullet.bufferID = buffId;
                }

                int indexId = itemData.GetCurrBuffId(EnumBufferTakeEffect.Play);
                if (indexId != -1)
                {
                    GenerateSkillBuffer(indexId);
                }
            }
        }
    }
    void OnJoystickPress(Joystick joystick)
    {
        // During the guide, any stick press hides the step 2 hint.
        if (PlayerData.Instance.isGuiding && UIGuideInMap.Instance != null)
        {
            UIGuideInMap.Instance.HideStep2();
        }
    }

    public void ShowSKillAssist(int skillID)
    {
        GameMain.Instance.ShowSkillAssist(myTransform.position, skillID);
    }

    void OnJoystickHolding(Joystick joystick)
    {
        // Every holding event interrupts supply, even when no movement follows.
        GameMain.Instance.InterruptionSupply();// 摇杆动打断补给 

        //角色移动
        if (joystick.joystickType == EnumJoystickType.Move && !roleData.IsFreezing())
        {
            if (PlayerData.Instance.isGuiding && UIGuideInMap.Instance != null &&
                UIGuideInMap.Instance.guideStep2.IsCanMove())
            {
                return;
            }

            // Shooting, rolling and the sniper start action block movement completely for as long
            // as they last.
            if (SkillManager.Instance.isShoot || actor.curAction == EnumRoleAction.ROLL || actor.curAction == EnumRoleAction.ATK_SNIPER_START)
            {
                return;
            }

            // RUN is forced only from IDLE or the MASS_ONE..MASS_THERE range, which depends on
            // enum ordering. Other actions such as CASTING keep playing while the player still
            // moves.
            if (actor.curAction == EnumRoleAction.IDLE || (actor.curAction >= EnumRoleAction.MASS_ONE && actor.curAction <= EnumRoleAction.MASS_THERE))
            {
                actor.SetAction(EnumRoleAction.RUN);
            }
            // The stick's y axis maps to world z. Normalizing makes speed independent of how far
            // the stick is pushed, so a half push moves as fast as a full one.
            Vector2 axis = new Vector2(joystick.joystickAxis.x, joystick.joystickAxis.y);
            axis.Normalize();

            Move(new Vector3(axis.x, 0, axis.y));
        }
    }

    void OnJoystickMoveStart(Joystick joystick)
    {
        GameMain.Instance.InterruptionSupply();// 摇杆动打断补给 

        //移动开始
        if (joystick.joystickType == EnumJoystickType.Move && !roleData.IsFreezing())
        {
            // The range check relies on every action between ATK_SNIPER_START and
            // ATK_THROW_OPERATION being declared in that order in EnumRoleAction.
            if (SkillManager.Instance.isShoot || actor.curAction == EnumRoleAction.ROLL || actor.curAction == EnumRoleAction.ATK_SNIPER_START ||
                (actor.curAction >= EnumRoleAction.ATK_SNIPER_START && actor.curAction <= EnumRoleAction.ATK_THROW_OPERATION))
            {
                return;
            }
            actor.SetAction(EnumRoleAction.RUN);
        }
    }

    void OnJoystickMoveEnd(Joystick joystick)
    {
        //移动结束
        if (joystick.joystickType == EnumJoystickType.Move && !roleData.IsFreezing())
        {
            // Only shooting and sniper start keep the current action when the stick is released;
            // any other action drops to IDLE.
            if (SkillManager.Instance.isShoot || actor.curAction == EnumRoleAction.ATK_SNIPER_START)
            {
                return;
            }
            actor.SetAction(EnumRoleAction.IDLE);
        }
    }


    void ReadyOpenFireLoc(Vector3 vec, int skillID)
    {
        // Stores the skill and bulletDir before the action starts, because OnOpenFire and RollMove
        // read bulletDir later.
        roleData.skillID = skillID;
        SkillInfoData skillInfo = DataManager.Instance.skillInfoList.GetData(skillID);
        bulletDir = vec;
        actor.myTransform.rotation = Quaternion.LookRotation(bulletDir);
        actor.ShowCurWeaponModel(skillInfo.itemId, roleData.sex, true, true);

        // Roll skills use atkRangeVar as the roll distance and pass the inherited rollTime field
        // as the duration. Every other skill just plays its configured action.
        if (skillInfo.atkRange == (int)EnumSkillAtkType.Roll)
        {
            Roll(skillInfo.atkRangeVar, rollTime, transform.position, bulletDir.normalized);
        }
        else
        {
            actor.SetAction(skillInfo.action);
        }
    }

    void Roll(int rollRange, float rollTime, Vector3 startPos, Vector3 dir)
    {
        // Outside AI mode the roll is sent through SenderProxy rather than played here. In AI mode
        // DoRoll plays it at once.
        if (!PlayerData.Instance.isAIModel)
        {
            SenderProxy.Instance.SendPlayerRoll(roleData.id, rollRange, rollTime, startPos, dir);
        }
        else
        {
            DoRoll(rollRange, rollTime, startPos, dir);
        }
    }

    public override void PlayerDeadLoc(int killerID = 0, int skillID = 0, string hitSTR = "", string killName = "")
    {
        // The isDead guard lets repeated death reports do nothing after the first.
        if (roleData.isDead)
        {
            return;
        }
        GameMain.Instance.umDeadWay = skillID;
        roleData.isDead = true;
        // A skillID of 0 is what DoPoisonRingHurtLogic passes, so those deaths are credited to the
        // poison name instead of killName.
        GameMain.Instance.killName = skillID != 0 ? killName : Localization.Get("IDS_NAME_POISON");

        if (roleData.itemNumDict.Count > 0)
        {
            // Only a player holding items drops a box, and the armor durability goes into it.
            GameMain.Instance.DropBoxMasterClient(roleData.id, myTransform.position, roleData.itemNumDict, (int)roleData.Durability);
        }

        roleInfo.RefeshHp(0);

        if (skillID != 0 && skillID == (int)EnumSkillType.Grenade)
        {
            GameMain.Instance.PlayCameraShake();
        }

        string des = string.Empty;
        // killerID 0 selects the generic death message; otherwise the killer, victim and localized
        // weapon name fill the reminder text.
        if (killerID != 0)
        {
            SkillInfoData killSkillInfo = DataManager.Instance.skillInfoList.GetData(skillID);
            des = killSkillInfo.name;
            GameMain.Instance.ShowKillInfo(string.Format(Localization.Get("IDS_DES_KILL_REMINDER"), killName, roleData.nickName, Localization.Get(des)));
        }
        else
        {
            GameMain.Instance.ShowKillInfo(string.Format(Localization.Get("IDS_DES_DIE_WAY"), roleData.nickName));
        }

        actor.SetAction(EnumRoleAction.DEAD);

        GameMain.Instance.RefreshAliveNum(-1);
        GameMain.Instance.RefreshKillNumber(-1);

        // The player leaves serverPlayerActorDict before the proxies are detached, so later area
        // damage loops no longer see it. A final SynPlayerBaseData(false) goes out before
        // SenderProxy is switched off.
        GameMain.Instance.serverPlayerActorDict.Remove(roleData.id);
        SenderProxy.Instance.RemoveSender(roleData.id, this.transform);
        ReceiverProxy.Instance.RemoveReceiver(roleData.id, this.transform);
        SenderProxy.Instance.SynPlayerBaseData(false);
        SenderProxy.Instance.Off();
        // Unity defers Destroy until the end of the frame, so the next line still runs on a live
        // component.
        Destroy(this);
        ac.enabled = false;
    }

    void Move(Vector3 dir)
    {
        if (!PlayerData.Instance.isAIModel)
        {
            // Outside AI mode, turns smaller than ClientDefine.minAngleOffset degrees reuse
            // lastDir, so small stick wobble keeps the previous heading.
            if (Vector3.Angle(lastDir, dir) < ClientDefine.minAngleOffset)
            {
                dir = lastDir;
            }
            else
            {
                lastDir = dir;
            }
        }

        // The body turns toward the move only when there is no separated action and the action is
        // IDLE, RUN or CASTING; during attacks it keeps its aim while moving.
        if (actor.SeparationAction == EnumRoleAction.NONE)
        {
            if (actor.curAction == EnumRoleAction.IDLE || actor.curAction == EnumRoleAction.RUN || actor.curAction == EnumRoleAction.CASTING)
            {
                actor.myTransform.rotation = Quaternion.LookRotation(dir);
            }
        }

        if (!PlayerData.Instance.isAIModel)
        {
            //移动
            originPos = ac.transform.position;
            // originPos is recorded before SimpleMove, so it holds the position at the start of
            // this step.
            moveEuler = Quaternion.LookRotation(dir).eulerAngles;
        }

        // Speed is the integer part of MoveSpeed times both percentages. For example, MoveSpeed
        // 5.7, MoveSpeedPercent 1.2 and DecelerationPercent 0.5 give 5 × 1.2 × 0.5 = 3 units per
        // second. SimpleMove treats this as a velocity and adds gravity.
        ac.SimpleMove(dir * ((int)roleData.MoveSpeed * roleData.MoveSpeedPercent * roleData.DecelerationPercent));
        GameMain.Instance.MoveSkillAssist(myTransform.position);
    }

    void CheckPoisonLogic()
    {
        _poisonTime += Time.deltaTime;

        if (_poisonTime >= checkPoisonInterval)
        {
            // Subtracting the interval instead of zeroing keeps the leftover. With 0.016 s frames,
            // the check fires on the seventh frame at 0.112 and carries 0.012 forward.
            _poisonTime -= checkPoisonInterval;
            //判断当前角色所处的位置是否在安全区以外
            if (PoisonRingManager.Instance != null)
            {
                if (!PoisonRingManager.Instance.isStart)
                {
                    // The timer has already been advanced by then, so checks resume on the same
                    // rhythm once the ring starts.
                    return;
                }

                // Squared distance is compared with CurScale squared, which avoids a square root.
                // For example, CurScale 10 at distance 12 gives 144 ≥ 100, which is outside.
                float dis = (myTransform.position - PoisonRingManager.Instance.bPosSpr.transform.position).sqrMagnitude;

                // While maxRing is 0 the player always counts as inside, and no damage time builds
                // up.
                if (PoisonRingManager.Instance.maxRing != 0 && dis >= PoisonRingManager.Instance.CurScale * PoisonRingManager.Instance.CurScale)
                {
                    //显示遮罩
                    GameMain.Instance.ShowPoisonEffect();
                    //开启计时器
                    isInSafeRegion = false;
                }
                else
                {
                    //隐藏遮罩
                    GameMain.Instance.HidePoisonEffect();
                    //重置计时器
                    isInSafeRegion = true;
                    _elapsedTime = 0;
                }

                //判断当前角色与小波椭圆的距离
                PoisonRingManager.Instance.RefreshPoisonDistanceInfo(myTransform.position);

                //判断是否在安全区，扣除血量
                DoPoisonRingHurtLogic();
            }

        }
    }

    void DoPoisonRingHurtLogic()
    {
        if (!isInSafeRegion)
        {
            // Time is added in fixed steps per check. With hurtTime 1 and a 0.1 interval, damage
            // lands on every tenth check outside the circle, and the remainder is kept.
            _elapsedTime += checkPoisonInterval;
            if (_elapsedTime >= PoisonRingManager.Instance.bigRingInfoData.hurtTime)
            {
                _elapsedTime -= PoisonRingManager.Instance.bigRingInfoData.hurtTime;
                //扣除血量
                int hurt = PoisonRingManager.Instance.bigRingInfoData.hurtValue;
                // Killer 0 and skill 0 mark ring damage, which PlayerDeadLoc and RefreshHp treat
                // as a poison hit with no killer or skill lookup.
                int killID = 0;
                int skillID = 0;
                string des = "[PlayerActor]PoisonRingHurt";
                string killName = Localization.Get("IDS_NAME_POISON");
                if (!roleData.isDead)
                {
                    // Only the predicted hp is computed here; GameMain applies the death or the
                    // new hp value.
                    int curHp = (int)roleData.propDict[RolePropKey.Hp] - hurt;
                    if (curHp <= 0)
                    {
                        GameMain.Instance.PlayerDead(roleData.id, killID, skillID, des, killName);
                    }
                    else
                    {
                        GameMain.Instance.RefreshHp(roleData.id, skillID, curHp, des, false);
                    }
                }
            }
        }
    }

    public override void BazookaHurtLogic(int skillID, Vector3 pos)
    {        
        // isHit makes sure UMSetCurHitData runs once per explosion, however many players are hit.
        bool isHit = false;
        SkillInfoData item = DataManager.Instance.skillInfoList.GetData(skillID);

        // Inside this loop, the variable actor hides the inherited actor field and refers to each
        // other player.
        foreach (Role actor in GameMain.Instance.serverPlayerActorDict.Values)
        {
            if (actor != null)
            {
                if (actor == this)
                {
                    continue;
                }

                float distance = Vector3.Distance(pos, actor.myTransform.position);
                // The bazooka radius is fixed at 3 units around pos, independent of the skill's
                // atkRangeVar.
                if (distance <= 3f)
                {
                    // Shows the victim's overhead info and restarts its display timer.
                    actor.isShowRoleInfo = true;
                    actor.showRoleInfoTime = 0f;
                    actor.roleInfo.gameObject.SetActive(true);
                    actor.HurtLogic(roleData, skillID, distance);
                    isHit = true;
                }
            }
        }

        if (isHit)
        {
            GameMain.Instance.UMSetCurHitData(item.itemId);
        }
    }

    public override void GrenadeHurtLogic(int skillID)
    {
        bool isHit = false;
        SkillInfoData item = DataManager.Instance.skillInfoList.GetData(skillID);
        
        int range = item.atkRangeVar;
        foreach (Role actor in GameMain.Instance.serverPlayerActorDict.Values)
        {
            if (actor != null)
            {
                if (actor == this)
                {
                    continue;
                }

                // The blast centres on roleData.scopePosition, not on pos or this player, and its
                // radius is the skill's atkRangeVar.
                float distance = Vector3.Distance(roleData.scopePosition, actor.myTransform.position);
                if (distance <= range)
                {
                    actor.isShowRoleInfo = true;
                    actor.showRoleInfoTime = 0f;
                    actor.roleInfo.gameObject.SetActive(true);
                    // HurtLogic returns true only when the hit killed the victim, so
                    // grenadeKillNum counts kills, not hits.
                    if (actor.HurtLogic(roleData, skillID, distance))
                    {
                        PlayerData.Instance.grenadeKillNum++;
                    }
                    isHit = true;
                }
            }
        }

        if (isHit)
        {
            GameMain.Instance.UMSetCurHitData(item.itemId);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Bullet bullet = other.transform.GetComponent<Bullet>();

        // Ignores colliders that are not bullets, and bullets already marked stopped.
        if (bullet == null || bullet.isStop)
        {
            return;
        }


        Role sender = bullet.sender;

        // Bullets with no sender, and this player's own bullets, pass through without effect.
        if(sender == null || sender == this)
        {
            return;
        }
        SkillManager.Instance.PlayEffectHit(transform.position);

        // Damage is applied only when the sender is an AI whose master is the local player.
        // isAtkMySelf is set when that master is this player.
        if (sender.roleData.isAI && sender.roleData.masterID == GameMain.Instance.localPlayerActor.roleData.id)
        {
            HurtLogic(sender.roleData, bullet.skillID, 0, sender.roleData.masterID == roleData.id);
        }
        // Once the sender checks pass, the bullet goes back to the pool whether or not damage was
        // dealt.
        ObjectPool<Bullet>.Instance.RecycleGameObject(bullet);
    }

    public override bool HurtLogic(int killerID, string killerName, int skillID, float distance = 0, bool isAtkMySelf = false )
    {
        bool isDead = false;
        SkillInfoData skillData = DataManager.Instance.skillInfoList.GetData(skillID);

        // skillData.atk is a string, and int.Parse throws if it is not a whole number.
        int curDamage = int.Parse(skillData.atk);
        if(skillData.itemId == "grenade")
        {
            int maxDamage = int.Parse(skillData.atk);
            int minDamage = (int)DataManager.Instance.CurGlobalConfig.getConfig("grenade_damage_min");
            // Grenade damage falls off with distance. With atk 100, a minimum of 20, range 5 and
            // distance 2, the result is (1 − 0.4) × 80 + 20 = 68. Distance 0 gives 100, and the
            // edge of the range gives 20.
            curDamage = (int)((1 - distance / skillData.atkRangeVar) * (maxDamage - minDamage)) + minDamage;
        }
        int damage = curDamage;

        // Armor applies only with durability left and an item in the armor slot. var2 is the share
        // of damage the armor takes from its durability.
        if ((int)roleData.Durability > 0 && roleData.weaponIconStateDict[WeaponPos.WEAPON_ARMOR] != string.Empty)
        {
            string armorId= roleData.weaponIconStateDict[WeaponPos.WEAPON_ARMOR];
            float hurtPercent = float.Parse(DataManager.Instance.itemDataList.itemDict[armorId].var2);
            int pos = roleData.GetItemPos(armorId);
            // For example, 40 damage with a share of 0.6 costs 24 durability. With 100 durability
            // the armor drops to 76 and hp loses 40 × 0.4 = 16. With 10 durability it breaks, and
            // hp loses 40 − 10 + 4 = 34.
            if ((int)roleData.Durability - curDamage * hurtPercent < 0)
            {
                damage = curDamage - (int)roleData.Durability + (int)((int)roleData.Durability * (1 - hurtPercent));
                GameMain.Instance.RefreshItem(roleData.id, armorId, 0, pos);
            }
            else
            {
                damage = (int)(curDamage * (1 - hurtPercent));
                GameMain.Instance.RefreshItem(roleData.id, armorId, (int)roleData.Durability - (int)(curDamage * hurtPercent), pos);
            }
        }

        // A dead player takes no further hp change, so the result is true only for the hit that
        // brings hp to zero or below.
        if (!roleData.isDead)
        {
            int remainHp = (int)roleData.propDict[RolePropKey.Hp] - damage;
            if (remainHp <= 0)
            {
                isDead = true;
                GameMain.Instance.PlayerDead(roleData.id, killerID, skillID, string.Empty, killerName);
            }
            else
            {
                GameMain.Instance.RefreshHp(roleData.id, skillID, remainHp, string.Empty, true);
            }
        }
        return isDead;
    }

    public override bool HurtLogic(RoleData data, int skillID, float distance = 0, bool isAtkMySelf = false)
    {
        // Unpacks the attacker's id and nickname for the main overload.
        return HurtLogic(data.id, data.nickName, skillID, distance, isAtkMySelf);
    }

    //刷新物品
    public override void RefreshItem(string itemId, int count, int pos, bool isReplace = false)
    {
        // The base call is made without isReplace; only this override acts on it.
        base.RefreshItem(itemId, count, pos);
        // An item that already has a button only has its count updated. A replaced armor item is
        // first dropped at the player's feet with its old count.
        if (roleData.uiButtonDict.ContainsKey(itemId))
        {
            EnumItemType itemType = DataManager.Instance.itemDataList.itemDict[itemId].type;
            if (itemType == EnumItemType.Armor && isReplace)
            {
                int num = (int)roleData.itemNumDict[itemId];
                GameMain.Instance.DropReplaceWeapon(transform.position, itemId, num);
            }

            UpdateItem(itemId, count, pos);
        }
        else
        {
            // A new item first empties its slot pos. The previous occupant is dropped when
            // isReplace is set and it is not the fist, and it is then cleared through UpdateItem
            // with count 0.
            if (!string.IsNullOrEmpty(roleData.weaponIconStateDict[pos]))
            {
                string replaceId = roleData.weaponIconStateDict[pos];
                int num = (int)roleData.itemNumDict[replaceId];
                if (replaceId != "fist" && isReplace)
                {
                    GameMain.Instance.DropReplaceWeapon(transform.position, replaceId, num);
                }
                UpdateItem(replaceId, 0, pos);
            }

            NewItem(itemId, count, pos);
        }
    }

    void NewItem(string itemId, int count, int pos)
    {
        // Guns, which are Skill items, and other items play different pickup sounds; armor gets
        // its own button prefab.
        EnumItemType itemType = DataManager.Instance.itemDataList.itemDict[itemId].type;
        UISkillInfo skillInfo = GameMain.Instance.uiSkillInfo;
        if (itemType == EnumItemType.Skill)
        {
            SoundManager.Instance.GenerateAndPlayAuidoSFX("Audio/sfx/getGun");
        }
        else
        {
            SoundManager.Instance.GenerateAndPlayAuidoSFX("Audio/sfx/getItem");
        }
        string uiBtnPath = null;
        if (itemType == EnumItemType.Armor)
        {
            uiBtnPath = "Prefabs/UISkillButtonArmor";
        }
        else
        {
            uiBtnPath = "Prefabs/UISkillButton";
        }
        // The pooled button is placed under the UI icon for slot pos.
        var btn = ObjectPool<UISkillButton>.Instance.GetGameObject(uiBtnPath, skillInfo.iconList[pos].gameObject);
        btn.InitSkillInfo(itemId, Vector3.zero, DataManager.Instance.itemDataList.itemDict[itemId].stack, pos, itemType == EnumItemType.Skill ? true : false);
        // itemNumDict.Add throws on a duplicate id. RefreshItem only calls here when uiButtonDict
        // has no entry for the item.
        roleData.itemNumDict.Add(itemId, count);
        btn.RefreshNum(count);
        roleData.uiButtonDict.Add(itemId, btn);
        SetActorWeaponModel(itemId);
        roleData.weaponIconStateDict[pos] = itemId;
    }

    void UpdateItem(string itemId, int count, int pos)
    {
        // A count of zero or less removes the item entirely through GameMain instead of storing
        // the count.
        if (count <= 0)
        {
            GameMain.Instance.ClearWeaponData(itemId, pos);
            return;
        }

        // The pickup sound plays only when the count rises; decreases are silent.
        if ((int)roleData.itemNumDict[itemId] < count)
        {
            ItemData item = DataManager.Instance.itemDataList.itemDict[itemId];
            if (item.type == EnumItemType.Skill)
            {
                SoundManager.Instance.GenerateAndPlayAuidoSFX("Audio/sfx/getGun");
            }
            else
            {
                SoundManager.Instance.GenerateAndPlayAuidoSFX("Audio/sfx/getItem");
            }
        }

        roleData.itemNumDict[itemId] = count;
        // Assumes a button already exists for itemId, which RefreshItem checks before calling.
        roleData.uiButtonDict[itemId].RefreshNum((int)roleData.itemNumDict[itemId]);
    }

    void ReplaceItem(string itemId, int count, int pos, string replaceId, int replaceCount, bool isAutoReplce = false)
    {
        ItemData item = DataManager.Instance.itemDataList.itemDict[itemId];
        UISkillInfo skillInfo = GameMain.Instance.uiSkillInfo;
        // The replaced item's button is reused for the new item, so its slot position in the UI
        // stays the same.
        UISkillButton btn = roleData.uiButtonDict[replaceId];
        btn.InitSkillInfo(itemId, Vector3.zero, DataManager.Instance.itemDataList.itemDict[itemId].stack, pos, item.type == EnumItemType.Skill ? true : false);
        btn.ResetSkillInfo(itemId);
        btn.RefreshNum(count);
        btn.SetReplaceIcon(false);
        if (item.type == EnumItemType.Skill)
        {
            SoundManager.Instance.GenerateAndPlayAuidoSFX("Audio/sfx/getGun");
        }
        else
        {
            SoundManager.Instance.GenerateAndPlayAuidoSFX("Audio/sfx/getItem");
        }

        // item.pos is a comma-separated list of slot numbers, and the replace icon is cleared on
        // each of those slots. int.Parse throws if any entry is not a number.
        int[] nums = Array.ConvertAll(item.pos.Split(','), s => int.Parse(s));
        foreach (var num in nums)
        {
            string id = roleData.weaponIconStateDict[num];
            if (roleData.uiButtonDict.ContainsKey(id))
            {
                roleData.uiButtonDict[id].SetReplaceIcon(false);
            }
        }

        // The old id's entries are removed before the new ones are added, so the button ends up
        // keyed by itemId only.
        roleData.itemNumDict.Remove(replaceId);
        roleData.uiButtonDict.Remove(replaceId);
        roleData.uiButtonDict.Add(itemId, btn);
        roleData.weaponIconStateDict[pos] = itemId;

        if (!roleData.itemNumDict.ContainsKey(itemId))
        {
            roleData.itemNumDict.Add(itemId, count);
        }
        else
        {
            roleData.itemNumDict[itemId] = count;
        }

        if (item.type == EnumItemType.Armor)
        {
            // The three armor level marks are hidden first, then the first var3 are shown. A var3
            // above 3 would index past the marks.
            for (int i = 0; i < 3; i++)
            {
                btn.armorLevel[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < item.var3; i++)
            {
                btn.armorLevel[i].gameObject.SetActive(true);
            }
        }

        // Automatic replacements drop nothing; manual ones leave the old item on the ground with
        // replaceCount.
        if (!isAutoReplce)
        {
            GameMain.Instance.DropReplaceWeapon(transform.position, replaceId, replaceCount);
        }
    }

    public override void RefreshHp(int skillID, int hp, string hitSTR, bool isHit)
    {
        base.RefreshHp(skillID, hp, hitSTR, isHit);
        // Skill 0, which is poison damage, skips the lookup; grenade hits shake the camera.
        if (skillID == 0)
        {
            return;
        }
        SkillInfoData skillData = DataManager.Instance.skillInfoList.GetData(skillID);
        if (skillData != null && skillData.itemId == "grenade")
        {
            GameMain.Instance.PlayCameraShake();
        }
    }

    void Update()
    {
        float deltaTime = Time.deltaTime;

        // The poison check runs before buffs on every frame.
        CheckPoisonLogic();
        
        BufferLogic();
    }

    void ShowRoleInfoLogic(float deltaTime)
    {
        if (isShowRoleInfo)
        {
            // Role info hides again 5 seconds after the last reset; the area damage methods reset
            // the timer to 0 on each hit.
            showRoleInfoTime += deltaTime;

            if (showRoleInfoTime >= 5f)
            {
                isShowRoleInfo = false;
                roleInfo.gameObject.SetActive(false);
            }
        }
    }

    //滚动逻辑
    public override void InitRollLogic(int range)
    {
        // Resets the roll timer and stores the distance that RollLogic and RollMove use.
        actor.SetAction(EnumRoleAction.ROLL);
        isRoll = true;
        rollTime = 0;
        rollRange = range;
    }

    public override void RollLogic(float deltaTime)
    {
        if (isRoll)
        {
            rollTime += deltaTime;

            // A roll lasts 0.66 seconds, after which the player returns to IDLE.
            if (rollTime <= 0.66f)
            {
                RollMove();
            }
            else
            {
                isRoll = false;
                actor.SetAction(EnumRoleAction.IDLE);
            }
        }
    }

    void RollMove( )
    {
        // Speed is the range divided by 0.66, along bulletDir. For example, range 4 gives about
        // 6.06 units per second, covering roughly 4 units over the roll.
        ac.SimpleMove(rollRange / 0.66f * bulletDir.normalized);
    }

    void OnDestroy()
    {

	// The local player removes every joystick and fire subscription. Any other instance only
	// removes the two fire callbacks on its actor.
	if (GameMain.Instance != null && GameMain.Instance.localPlayerActor == this)
        {
            RemoveCallbackListener();
        }
        else if (actor != null)
        {
            actor.OnOpenFireCallback -= OnOpenFire;
            actor.OnOpenFireOverCallback -= OnOpenFireOver;
        }
        // The durative fire callback is removed in both cases.
        if (actor != null)
        {
            actor.OnDurativeOpenFireCallback -= OnDurativeOpenFire;
        }
    }

    public override void DoRoll(int rollRange, float rollTime, Vector3 startPos, Vector3 dir)
    {
        // The coroutine is tied to this component and stops if the component is destroyed.
        StartCoroutine(RollCoroutine(rollRange, rollTime, startPos, dir));
    }

    IEnumerator RollCoroutine(int rollRange, float rollTime, Vector3 startPos, Vector3 dir)
    {
        // isRolling stays true until the loop finishes.
        isRolling = true;

        int skillID = 5000;
        SkillInfoData skillInfo = DataManager.Instance.skillInfoList.GetData(skillID);
        // Only skill 5000's bulletSfx is read here, to play the roll sound.
        SoundManager.Instance.GenerateAndPlayAuidoSFX(skillInfo.bulletSfx);

        // Snapping to startPos makes a roll received from the network begin where the sender
        // started it.
        myTransform.position = startPos;
        if (dir == Vector3.zero)
            dir = actor.myTransform.forward;
        actor.myTransform.rotation = Quaternion.LookRotation(dir);
        actor.SetAction(EnumRoleAction.ROLL);
        // For example, range 4 over 0.5 seconds gives 8 units per second.
        float speed = rollRange / rollTime;
        float time = 0;

        // The loop runs while elapsed time is at most rollTime, so the last frame can carry the
        // player slightly past rollRange.
        while (time <= rollTime)
        {
            ac.SimpleMove(speed * dir);
            time += Time.deltaTime;
            yield return null;
        }

        actor.SetAction(EnumRoleAction.IDLE);
        isRolling = false;

        yield break;
    }
}
