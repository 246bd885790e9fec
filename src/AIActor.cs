/*
 * Drives a computer-controlled opponent. A NavMeshAgent plans movement on a separate agentObj, and
 * Move copies that object's pose onto the role on each unfrozen frame. After a startup delay of
 * robotTypeData.idelTime, Update runs the buffers, then Logic and Move unless frozen, then poison
 * damage, the info-bar timeout and the weapon timers. Logic runs a small state machine in action:
 * from Idel it first heads for the safe zone or a grass spot, then FindRole picks the nearest
 * visible role, chooses a weapon with CurrentUseWeapon, and either rolls, aims, or walks toward
 * the target. Incoming damage arrives through OnTriggerEnter, HurtLogic and the blast methods, and
 * death goes through PlayerDeadLoc, which drops loot and destroys the object.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using EvroLio.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using MELMEMEX.Conflict.Model;

/// <summary>
/// AI对象
/// </summary>
public class AIActor : Role
{
    /// <summary>
    /// 寻路组件
    /// </summary>
    public NavMeshAgent agent;
    Vector3 prvPos;
    /// <summary>
    /// AI状态
    /// </summary>
    public EnumAIAction action = EnumAIAction.Idel;
    /// <summary>
    /// AI虚拟对象
    /// </summary>
    public GameObject agentObj;
    /// <summary>
    /// 安全区域缩圈时要去的位置
    /// </summary>
    Vector3 moveSafeTragetPos;
    /// <summary>
    /// 目标角色ID
    /// </summary>
    int _targetID = -1;
    /// <summary>
    /// 每隔多少秒搜索
    /// </summary>
    const float searchCDTime = 0.2f;
    /// <summary>
    /// AI武器数据
    /// </summary>
    public Dictionary<string, AIWeaponData> weaponDataDict = new Dictionary<string, AIWeaponData>();
    /// <summary>
    /// 切换武器时间
    /// </summary>
    float attackCDTime = 1.0f;
    /// <summary>
    /// Key into weaponDataDict of the weapon FindRole chose most recently. OnOpenFire and
    /// DoRollLogicLoc call Shoot on this entry, so it must be set before the fire animation
    /// callback runs.
    /// </summary>
    string currentUseWeaponID = string.Empty;
    /// <summary>
    /// 是否开始AI
    /// </summary>
    bool isStartAI;
    /// <summary>
    /// 准备开始时间
    /// </summary>
    float idleTime;
    /// <summary>
    /// 毒圈伤害已经进行的时间
    /// </summary>
    float _elapsedTime = 0f;
    /// <summary>
    /// 毒圈伤害计时器
    /// </summary>
    float _poisonTime = 0;
    /// <summary>
    /// AI 类型信息
    /// </summary>
    public RobotTypeData robotTypeData;
    /// <summary>
    /// 寻找角色时间
    /// </summary>
    float _findRoleTime = 0f;
    /// <summary>
    /// 掉落品等级
    /// </summary>
    public int robotLootType;
    /// <summary>
    /// 实时位置信息
    /// </summary>
    public Vector3 curPos = Vector3.zero;
    /// <summary>
    /// 实时方向信息
    /// </summary>
    public Quaternion curRotation = Quaternion.identity;

    /// <summary>
    /// 毒圈伤害检测间隔
    /// </summary>
    private float checkPoisonInterval = 0.5f;
    /// <summary> 
    /// 开始检测毒圈
    /// </summary>
    public bool isCheckPoison = true;

    /// <summary>
    /// 记载引导路径的GameObject
    /// </summary>
    List<GameObject> pathList = new List<GameObject>();

    public AIActor()
    {
    }

    void Awake()
    {
        myTransform = transform;
        // The agent stays disabled from Awake until Start turns it back on, after the fire
        // callbacks are hooked up.
        agent.enabled = false;
    }

    void Start()
    {
        // OnOpenFire spawns the bullet and OnOpenFireOver returns the AI to idle. OnDestroy
        // removes both handlers again.
        actor.OnOpenFireCallback += OnOpenFire;
        actor.OnOpenFireOverCallback += OnOpenFireOver;
        agent.enabled = true;
    }

    /// <summary>
    /// Resets the AI to Idel and builds fresh RoleData flagged as AI. It hides the info bar until
    /// the role is first hit and rolls a robot type and loadout through InitWeaponData. originPos
    /// and moveEuler start from the spawn pose, so Move has a reference for its first heading.
    /// </summary>
    public override void InitData(int id, string nickName, RoleSex sex, int masterID)
    {
        action = EnumAIAction.Idel;
        roleData = new RoleData();
        roleData.initData(sex);
        roleData.isAI = true;
        roleData.id = id;
        roleData.nickName = nickName;
        roleData.masterID = masterID;

        roleInfo.RefeshHp(roleData.propDict[RolePropKey.Hp]);
        roleInfo.nameLabel.text = roleData.nickName;
        roleInfo.gameObject.SetActive(false);

        actor.SetAction(EnumRoleAction.IDLE);
        actor.isLocal = true;
        actor.id = id;

        originPos = transform.position;
        moveEuler = actor.transform.eulerAngles;
        InitWeaponData();
    }

    /// <summary>
    /// Picks a robot type and then an equipment set by weighted random, and fills weaponDataDict.
    /// The same loadout is serialised to JSON under "weapon", mapping a running index to an {id, n}
    /// table.
    /// </summary>
    private string InitWeaponData()
    {
        // Kill-to-death ratio, with deaths offset by one so zero deaths cannot divide by zero; the
        // 1D forces floating-point division. With 7 kills and 2 deaths: round(7 / 3.0) = 2.
        int deadNum = (int)Math.Round(PlayerData.Instance.nKillNum / ((PlayerData.Instance.nDeadNum + 1) * 1D));
        RobotCreateData robotCreateData = DataManager.Instance.robotCreateList.GetRobotCreateData(PlayerData.Instance.winNum, PlayerData.Instance.gameSumNum, deadNum, PlayerData.Instance.nDeadNum);
        // The int overload of Random.Range excludes its upper bound, so random lies between 0 and
        // the total weight minus one before it is passed to the by-weight lookup.
        int random = UnityEngine.Random.Range(0, DataManager.Instance.robotTypeList.GetAllWeight(robotCreateData.robotTypeID));
        robotTypeData = DataManager.Instance.robotTypeList.GetRobotTypeDataByWeight(robotCreateData.robotTypeID, random);
        // attackCDTime starts equal to changeWeaponTime, so the first search that finds a usable
        // weapon may act at once.
        attackCDTime = robotTypeData.changeWeaponTime;
        string weaponJsonStr = string.Empty;

        Hashtable mainTable = new Hashtable();

        Hashtable weaponTable = new Hashtable();
        int colIndex = 0;
        int equipRandom = UnityEngine.Random.Range(0, DataManager.Instance.robotEquipList.GetAllWeight(robotTypeData.equip));
        RobotEquipData robotEquipData = DataManager.Instance.robotEquipList.GetRobotEquipDataByWeight(robotTypeData.equip, equipRandom);
        for (int i = 0; i < robotEquipData.weapon.Length; i++)
        {
            // Skips empty slots, counts of zero or less, and weapons already held, because
            // Dictionary.Add throws on a repeated key. ResetMaster does not clear the dictionary,
            // so weapons already held keep their existing data.
            if (!string.IsNullOrEmpty(robotEquipData.weapon[i]) && robotEquipData.count[i] > 0 && !weaponDataDict.ContainsKey(robotEquipData.weapon[i]))
            {
                AIWeaponData weaponData = new AIWeaponData();
                weaponData.InitData(robotEquipData.weapon[i], robotEquipData.count[i]);
                weaponDataDict.Add(weaponData.itemID, weaponData);
                Hashtable data = new Hashtable();
                data["id"] = weaponData.itemID;
                data["n"] = robotEquipData.count[i];
                // colIndex only advances for accepted entries, so the table keys run 0, 1, 2 and
                // so on with no gaps.
                weaponTable.Add(colIndex, data);
                colIndex++;
            }
        }
        // The roll entry is added with count -1 unless it is already present. CurrentUseWeapon
        // considers it first, ahead of any weapon.
        string[] itemIds = new string[] { "roll" };
        for (int i = 0; i < itemIds.Length; i++)
        {
            if (!weaponDataDict.ContainsKey(itemIds[i]))
            {
                AIWeaponData weaponData = new AIWeaponData();
                weaponData.InitData(itemIds[i], -1);
                weaponDataDict.Add(weaponData.itemID, weaponData);
                Hashtable data = new Hashtable();
                data["id"] = weaponData.itemID;
                data["n"] = -1;
                weaponTable.Add(colIndex, data);
                colIndex++;
            }
        }
        // GenerateAIDropItem later uses this loot grade to pick the drop table when the AI dies.
        robotLootType = robotEquipData.lootType;
        mainTable["weapon"] = weaponTable;
        weaponJsonStr = FCJson.jsonEncode(mainTable);
        return weaponJsonStr;
    }

    /// <summary>
    /// Precondition: itemId must not already be in weaponDataDict, since Dictionary.Add throws
    /// ArgumentException on a duplicate key.
    /// </summary>
    public void PushWeaponData(string itemId, int num)
    {
        AIWeaponData weaponData = new AIWeaponData();
        weaponData.InitData(itemId, num);
        weaponDataDict.Add(weaponData.itemID, weaponData);
    }

    /// <summary>
    /// Returns to idle: idle animation, Idel state and a stopped agent. It runs on arrival, after a
    /// shot, when a freeze buff lands and from ResetMaster.
    /// </summary>
    void InitIdel()
    {
        actor.SetAction(EnumRoleAction.IDLE);
        action = EnumAIAction.Idel;
        agent.isStopped = true;
    }

    void Update()
    {
        // While a guide is running, the AI does nothing except redraw the marker trail to the
        // local player when asked. Timers, poison checks and weapon updates all pause.
        if(PlayerData.Instance.isGuiding && Singleton<UIGuideInMap>.Instance != null)
        {
            if (Singleton<UIGuideInMap>.Instance.isFindAIRole)
            {
                ShowNaveMeshPath();
            }
            return;
        }
        float deltaTime = Time.deltaTime;
        // Startup delay: idleTime builds up until robotTypeData.idelTime. The frame that crosses
        // it still returns, so AI logic starts on the next frame.
        if (!isStartAI)
        {
            idleTime += deltaTime;
            if (idleTime >= robotTypeData.idelTime)
            {
                isStartAI = true;
            }
            return;
        }
        BufferLogic();
        // A frozen role skips decision making and movement, but poison damage, the info-bar timer
        // and weapon updates keep running.
        if (!roleData.IsFreezing())
        {
            Logic();
            Move();
        }
        CheckPoisonLogic();

        ShowRoleInfoLogic(deltaTime);

        // Weapon updates sit outside the IsFreezing check, so they also advance while the AI is
        // frozen.
        foreach(var item in weaponDataDict.Values)
        {
            item.Update(deltaTime);
        }
    }

    private void ShowRoleInfoLogic(float deltaTime)
    {
        if(isShowRoleInfo)
        {
            showRoleInfoTime += deltaTime;
            // The bar shown on a hit stays up for 5 seconds after the latest hit, because every
            // hit handler resets showRoleInfoTime to 0.
            if(showRoleInfoTime >= 5f)
            {
                isShowRoleInfo = false;
                roleInfo.gameObject.SetActive(false);
            }
        }
    }

    void OnDestroy()
    {
        if (actor != null)
        {
            actor.OnOpenFireCallback -= OnOpenFire;
            actor.OnOpenFireOverCallback -= OnOpenFireOver;
        }
    }

    /// <summary>
    /// agentObj carries the NavMeshAgent's motion. The role snaps to it each frame, and the agent's
    /// nextPosition is pinned back to the role so the two do not drift apart.
    /// </summary>
    void Move()
    {
        //AI模式时，不让相关角色 即原始位置和当前 不设置为原点
        if(!PlayerData.Instance.isAIModel)
        {
            // Outside AI mode, originPos records the position before this frame's move, which
            // gives the displacement used for moveEuler.
            originPos = myTransform.position;
        }
        myTransform.position = agentObj.transform.position;
        actor.myTransform.rotation = agentObj.transform.rotation;
        agent.nextPosition = myTransform.position;
        if(!PlayerData.Instance.isAIModel)
        {
            if (myTransform.position != originPos)
            {
                // moveEuler faces the direction travelled this frame. When the role has not moved,
                // the model's current facing is kept, since a zero vector has no direction.
                moveEuler = Quaternion.LookRotation(myTransform.position - originPos).eulerAngles;
            }
            else
            {
                moveEuler = actor.myTransform.eulerAngles;
            }
        }
    }

    /// <summary>
    /// Runs once every checkPoisonInterval (0.5 s). The interval is subtracted rather than the
    /// timer zeroed, so leftover time carries over: a 0.7 s frame leaves 0.2 s toward the next
    /// check.
    /// </summary>
    private void CheckPoisonLogic()
    {
        _poisonTime += Time.deltaTime;
        if (_poisonTime >= checkPoisonInterval)
        {
            _poisonTime -= checkPoisonInterval;
            if (PoisonRingManager.Instance != null)
            {
                if (!PoisonRingManager.Instance.isStart)
                {
                    return;
                }
                // Squared distance to the ring centre, compared later with CurScale squared, so no
                // square root is needed.
                float distance = (myTransform.position - PoisonRingManager.Instance.bPosSpr.transform.position).sqrMagnitude;

                // Re-arms isCheckPoison once d² + 12² reaches R², so Logic runs the positioning
                // move again the next time the AI is idle. With R = 50 and the AI 49 units out:
                // 2401 + 144 = 2545 ≥ 2500.
                if (!isCheckPoison &&
                  PoisonRingManager.Instance.maxRing != 0 &&
                  distance + 12 * 12 >= PoisonRingManager.Instance.CurScale * PoisonRingManager.Instance.CurScale)
                {
                    isCheckPoison = true;
                }
                // At or beyond the ring radius, damage time builds up. Inside, or when maxRing is
                // 0, _elapsedTime resets, so each trip outside starts a fresh count.
                if (PoisonRingManager.Instance.maxRing != 0 &&
                    distance >= PoisonRingManager.Instance.CurScale * PoisonRingManager.Instance.CurScale)
                {
                    DoPoisonRingHurtLogic(false);
                    
                }
                else
                {
                    DoPoisonRingHurtLogic(true);
                    _elapsedTime = 0f;
                }
            }
        }
    }
    /// <summary>
    /// 是否在安全区内
    /// </summary>
    /// <param name="isInSafeRegion"></param>
    private void DoPoisonRingHurtLogic(bool isInSafeRegion)
    {
        // Only the outside case acts. _elapsedTime grows by 0.5 per check, and one hit of
        // hurtValue lands each time it reaches hurtTime. With hurtTime 1, the first hit comes on
        // the second consecutive check outside and the counter drops back to 0.
        if (!isInSafeRegion)
        {
            _elapsedTime += checkPoisonInterval;
            if (_elapsedTime >= PoisonRingManager.Instance.bigRingInfoData.hurtTime)
            {
                _elapsedTime -= PoisonRingManager.Instance.bigRingInfoData.hurtTime;
                int hpCutValue = PoisonRingManager.Instance.bigRingInfoData.hurtValue;
                int skillID = 0;
                int hitID = 0;
                string hitStr = "[PlayerActor]PoisonRingHurt";
                // Hp is not changed here. A lethal hit goes to GameMain.PlayerDead and any other
                // hit to RefreshHp, with skillID and hitID both 0.
                if (!roleData.isDead)
                {
                    int remainHp = (int)roleData.propDict[RolePropKey.Hp] - hpCutValue;
                    if (remainHp <= 0)
                    {
                        GameMain.Instance.PlayerDead(roleData.id, skillID, hitID, hitStr);
                    }
                    else
                    {
                        GameMain.Instance.RefreshHp(roleData.id, hitID, remainHp, hitStr);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts the AI at once, skipping the idle delay, and re-arms the poison positioning check. It
    /// re-rolls robotTypeData and adds any newly rolled weapons that are not already held, then
    /// returns to idle.
    /// </summary>
    public void ResetMaster()
    {
        isStartAI = true;
        isCheckPoison = true;
        prvPos = myTransform.position;
        InitWeaponData();
        InitIdel();
    }

    /// <summary>
    /// Searches at most once per searchCDTime (0.2 s) of built-up time. It finds the nearest
    /// visible role and asks CurrentUseWeapon for a weapon, then either walks toward the target,
    /// rolls, fires, or moves beside a target hidden in other grass. The early returns below also
    /// skip this frame's timer increment.
    /// </summary>
    void FindRole(EnumAIAction curAction)
    {
        if (_findRoleTime >= searchCDTime)
        {
            _findRoleTime -= searchCDTime;
            int enemyID = -1;
            float atkDistance = 0f;
            float minAtkDistance;
            bool roleInGrass;
            // viewRange is squared because SearchRoleTargetRole compares squared distances.
            // minAtkDistance comes back as the squared distance to the chosen role.
            enemyID = SearchRoleTargetRole(robotTypeData.viewRange * robotTypeData.viewRange, out minAtkDistance, out roleInGrass);
            if (enemyID != -1)
            {
                // CurrentUseWeapon also compares squared values. atkDistance comes back as the
                // chosen weapon's plain, unsquared range.
                string currentUseWeaponId = CurrentUseWeapon(minAtkDistance, out atkDistance);
                if(string.IsNullOrEmpty(currentUseWeaponId))
                {
                    // Insidious robots never chase when no weapon is available. Other types chase
                    // only from Idel, so an AI that is already travelling keeps its destination.
                    if (robotTypeData.type != EnumRobotType.Insidious)
                    {
                        if(curAction == EnumAIAction.Idel)
                        {
                            //丢失目标人,随机去前往目标人的某个位置
                            if ((transform.position - GameMain.Instance.serverPlayerActorDict[enemyID].myTransform.position).sqrMagnitude <= atkDistance * atkDistance) return;
                            // The destination is offset 0.5 to 1.0 units on x and z from the
                            // target, so the AI ends up beside it rather than on it.
                            _targetID = GameMain.Instance.serverPlayerActorDict[enemyID].roleData.id;
                            UnityEngine.Vector3 reTargetPos = new UnityEngine.Vector3(UnityEngine.Random.Range(0.5f, 1.0f) + GameMain.Instance.serverPlayerActorDict[enemyID].myTransform.position.x, GameMain.Instance.serverPlayerActorDict[enemyID].myTransform.position.y, UnityEngine.Random.Range(0.5f, 1.0f) + GameMain.Instance.serverPlayerActorDict[enemyID].myTransform.position.z);
                            FindTargetRole(reTargetPos);
                        }
                        //找到角色,但距离太近，没有武器可用，先不处理
                    }
                }
                else
                {
                    // Any action waits until attackCDTime climbs back to changeWeaponTime. Each
                    // attack and roll resets it to 0, and Logic adds the frame time on every
                    // unfrozen frame.
                    if (attackCDTime >= robotTypeData.changeWeaponTime)
                    {
                        if (currentUseWeaponId == "roll")
                        {
                            // The roll goes in the model's current facing, not toward the target.
                            currentUseWeaponID = "roll";
                            DoRollLogicLoc(currentUseWeaponID, actor.myTransform.forward);
                            return;
                        }
                        else
                        {
                            // Fires only when the target is outside grass (GrassID -1) or in the
                            // same grass patch as this AI.
                            if(GameMain.Instance.serverPlayerActorDict[enemyID].GrassID == -1 || GrassID == GameMain.Instance.serverPlayerActorDict[enemyID].GrassID)
                            {
                                currentUseWeaponID = currentUseWeaponId;
                                if (weaponDataDict.ContainsKey(currentUseWeaponID))
                                {
                                    // The ray length is the weapon range. A house or solid wall in
                                    // the way sends the AI to a spot beside the target instead of
                                    // firing.
                                    if (IsCanShoot(atkDistance, GameMain.Instance.serverPlayerActorDict[enemyID].myTransform.position))
                                    {
                                        // The aim is the unit vector from this AI to the target.
                                        // ReadyOpenFireLoc then adds random spread that grows with
                                        // this distance.
                                        ReadyOpenFireLoc(-(myTransform.position - GameMain.Instance.serverPlayerActorDict[enemyID].myTransform.position).normalized, weaponDataDict[currentUseWeaponID].skillInfo, UnityEngine.Vector3.Distance(myTransform.position, GameMain.Instance.serverPlayerActorDict[enemyID].myTransform.position), GameMain.Instance.serverPlayerActorDict[enemyID].myTransform.position);
                                    }
                                    else
                                    {
                                        //发现目标位置，但位置有障碍物，随机去前往目标人的某个位置
                                        UnityEngine.Vector3 reTargetPos = new UnityEngine.Vector3(UnityEngine.Random.Range(0.5f, 1.0f) + GameMain.Instance.serverPlayerActorDict[enemyID].myTransform.position.x, GameMain.Instance.serverPlayerActorDict[enemyID].myTransform.position.y, UnityEngine.Random.Range(0.5f, 1.0f) + GameMain.Instance.serverPlayerActorDict[enemyID].myTransform.position.z);
                                        FindTargetRole(reTargetPos);
                                    }
                                }
                            }
                            else
                            {
                                //发现目标位置，且目标位置为草丛
                                float dx = UnityEngine.Random.Range(2f, 4f);
                                // dx and dy each fall between 2 and 4, and ran (1 to 99) picks
                                // their signs, giving one of four diagonal spots around the hidden
                                // target. ran = 71 flips only dx, ran = 34 flips only dy, and ran
                                // = 72 flips both.
                                float dy = UnityEngine.Random.Range(2f, 4f);
                                int ran = UnityEngine.Random.Range(1, 100);
                                if (ran > 50)
                                {
                                    dx = -dx;
                                }
                                if (ran % 2 == 0)
                                {
                                    dy = -dy;
                                }
                                UnityEngine.Vector3 reTargetPos = new UnityEngine.Vector3(GameMain.Instance.serverPlayerActorDict[enemyID].myTransform.position.x + dx, GameMain.Instance.serverPlayerActorDict[enemyID].myTransform.position.y, GameMain.Instance.serverPlayerActorDict[enemyID].myTransform.position.z + dy);
                                FindTargetRole(reTargetPos);
                            }
                        }
                    }
                }
            }
        }
        // The timer advances after the check, so a search acts on the first call after 0.2 s have
        // built up, and the subtraction above carries any surplus over.
        _findRoleTime += Time.deltaTime;
    }

    /// <summary>
    /// 去目标所在位置
    /// </summary>
    /// <param name="pos"></param>
    private void FindTargetRole(Vector3 pos)
    {
        // Switches to running only if CalculatePath finds a path; otherwise state and destination
        // are left as they were. Speed is the base speed times the role's move-speed and
        // deceleration multipliers, for example 5 × 1.2 × 0.5 = 3.
        NavMeshPath path = new NavMeshPath();
        if (agent.CalculatePath(pos, path))
        {
            actor.SetAction(EnumRoleAction.RUN);
            action = EnumAIAction.SearchRole;
            agent.isStopped = false;
            agent.speed = robotTypeData.moveSpeed * roleData.MoveSpeedPercent * roleData.DecelerationPercent;
            agent.SetDestination(pos);
        }
    }

    /// <summary>
    /// Stops the agent and turns agentObj toward the roll direction so Move keeps the model facing
    /// that way. It plays the roll item's action and model, calls Shoot on the roll entry, and
    /// resets attackCDTime so the next action waits changeWeaponTime.
    /// </summary>
    private void DoRollLogicLoc(string itemID, UnityEngine.Vector3 dir)
    {
        agent.isStopped = true;
        bulletDir = dir;
        agentObj.transform.rotation = UnityEngine.Quaternion.LookRotation(bulletDir);
        action = EnumAIAction.Roll;
        actor.SetAction(weaponDataDict[itemID].skillInfo.action);
        actor.ShowCurWeaponModel(weaponDataDict[itemID].skillInfo.itemId, roleData.sex, false, true);
        attackCDTime = 0f;
        weaponDataDict[currentUseWeaponID].Shoot();
        // The inherited rollTime field is passed as the roll's duration, and the skill's
        // atkRangeVar as its distance.
        Roll(weaponDataDict[itemID].skillInfo.atkRangeVar, rollTime, myTransform.position, bulletDir.normalized);
    }

    void Roll(int rollRange, float rollTime, Vector3 startPos, Vector3 dir)
    {
        // Outside AI mode, the roll is sent through SenderProxy instead of being played here. In
        // AI mode it plays locally at once.
        if (!PlayerData.Instance.isAIModel)
        {
            Singleton<SenderProxy>.Instance.SendPlayerRoll(roleData.id, rollRange, rollTime, startPos, dir);
        }
        else
        {
            DoRoll(rollRange, rollTime, startPos, dir);
        }
    }

    /// <summary>
    /// 翻滚表演
    /// </summary>
    /// <param name="range"></param>
    public override void DoRoll(int rollRange, float rollTime, Vector3 startPos, Vector3 dir)
    {
        StartCoroutine(RollCoroutine(rollRange, rollTime, startPos, dir));
    }

    /// <summary>
    /// Moves the character controller at a constant rollRange / rollTime for rollTime seconds, then
    /// returns to idle. A range of 6 over 0.5 s moves at 12 units per second. isRolling stays true
    /// for the whole roll.
    /// </summary>
    IEnumerator RollCoroutine(int rollRange, float rollTime, Vector3 startPos, Vector3 dir)
    {
        isRolling = true;
        int skillID = 5000;
        float ratio = GameMain.Instance.GetAuidoDistanceRatio(this);
        SkillInfoData skillInfo = DataManager.Instance.skillInfoList.GetData(skillID);
        SoundManager.Instance.GenerateAndPlayAuidoSFX(skillInfo.bulletSfx, ratio, false);

        myTransform.position = startPos;
        // A zero direction falls back to the model's facing, because LookRotation needs a non-zero
        // vector.
        if (dir == Vector3.zero)
        {
            dir = actor.myTransform.forward;
        }
        actor.myTransform.rotation = Quaternion.LookRotation(dir);
        actor.SetAction(EnumRoleAction.ROLL);
        float speed = rollRange / rollTime;
        float time = 0;

        // The test is <=, so the final step can run slightly past rollTime. SimpleMove takes a
        // velocity in units per second and applies gravity itself.
        while (time <= rollTime)
        {
            ac.SimpleMove(speed * dir);
            time += Time.deltaTime;
            yield return null;
        }
        actor.SetAction(EnumRoleAction.IDLE);
        action = EnumAIAction.Idel;
        // Puts the agent at the landing point and gives agentObj the model's rotation, because
        // Move copies agentObj's pose back onto the role on every unfrozen frame.
        agent.transform.position = myTransform.position;
        agentObj.transform.rotation = actor.myTransform.rotation;
        isRolling = false;
    }

    /// <summary>
    /// Runs only on unfrozen frames. It advances the attack cooldown, ends a trip once the
    /// remaining distance is below 1, and keeps searching while moving. A remainingDistance of
    /// exactly 0 does not count as arrival.
    /// </summary>
    void Logic()
    {
        attackCDTime += Time.deltaTime;
        switch (action)
        {
            // Attack and Roll are not listed, so nothing here runs during them until
            // OnOpenFireOver or the end of the roll sets Idel again.
            case EnumAIAction.MoveSafeZone:
            case EnumAIAction.SearchRole:
            case EnumAIAction.MoveGrass:
                if (agent.remainingDistance != 0 && agent.remainingDistance < 1)
                {
                    InitIdel();
                }
                else
                {
                    FindRole(action);
                }
                break;
        }
        // This check comes after the switch, so an arrival that just set Idel starts the next
        // decision in the same frame.
        if (action == EnumAIAction.Idel)
        {
            // isCheckPoison gates a one-off positioning move. It is cleared here and set again by
            // ResetMaster, or by CheckPoisonLogic when the ring edge comes close.
            if(isCheckPoison)
            {
                isCheckPoison = false;
                // Non-Insidious robots head for the safe zone. Insidious ones look for a random
                // grass spot, and if none is reachable they become Brave, which also ends the
                // Insidious no-chase rule in FindRole.
                if(robotTypeData.type != EnumRobotType.Insidious)
                {
                    CheckSafeRegionLogic();
                }
                else
                {
                    // A zero vector is treated as "no grass position found".
                    UnityEngine.Vector3 enterGrassPos = GameMain.Instance.GetRandomInGrassPos();
                    if (enterGrassPos != UnityEngine.Vector3.zero)
                    {
                        UnityEngine.AI.NavMeshPath path = new UnityEngine.AI.NavMeshPath();
                        if (agent.CalculatePath(enterGrassPos, path))
                        {
                            actor.SetAction(EnumRoleAction.RUN);
                            // The grass trip uses the MoveSafeZone state, so arrival is handled by
                            // the same switch case as a safe-zone trip.
                            action = EnumAIAction.MoveSafeZone;
                            agent.isStopped = false;
                            agent.speed = robotTypeData.moveSpeed * roleData.MoveSpeedPercent * roleData.DecelerationPercent;
                            agent.SetDestination(enterGrassPos);
                            // Returning skips FindRole on the frame the walk begins.
                            return;
                        }
                        else
                        {
                            robotTypeData.type = EnumRobotType.Brave;
                            CheckSafeRegionLogic();
                        }
                    }
                    else
                    {
                        robotTypeData.type = EnumRobotType.Brave;
                        CheckSafeRegionLogic();
                    }
                }
            }
            // FindRole receives the action as just updated. A safe-zone trip started above
            // therefore is not replaced by a chase, though the attack and approach moves in the
            // weapon branch can still replace it.
            FindRole(action);



        }
    }

    /// <summary>
    /// Measures how far outside the next ring the AI stands, truncated to an int, so only a whole
    /// unit or more triggers a move. It then walks toward the ring centre by that distance plus 5.
    /// Standing 20 units from a radius-12 centre: distance 8, so the AI moves 13 units inward and
    /// ends 7 from the centre.
    /// </summary>
    private void CheckSafeRegionLogic()
    {
        if (!PoisonRingManager.Instance.isStart)
        {
            return;
        }

        int distance = (int)(UnityEngine.Vector3.Distance(myTransform.position, PoisonRingManager.Instance.smallDotPos) - PoisonRingManager.Instance.smallRingInfoData.radius);
        if (distance >= 0.5f)
        {
            UnityEngine.Vector3 PlayerDir = (myTransform.position - PoisonRingManager.Instance.smallDotPos).normalized;

            UnityEngine.Vector3 MoveTargetPos = myTransform.position - PlayerDir * (distance + 5);

            NavMeshPath path = new NavMeshPath();
            if (agent.CalculatePath(MoveTargetPos, path))
            {
                actor.SetAction(EnumRoleAction.RUN);
                action = EnumAIAction.MoveSafeZone;
                agent.isStopped = false;
                agent.speed = robotTypeData.moveSpeed * roleData.MoveSpeedPercent * roleData.DecelerationPercent;
                agent.SetDestination(MoveTargetPos);
            }
        }
    }

    /// <summary>
    /// 射线检测自身与目标之间是否有房屋或墙体遮挡
    /// </summary>
    /// <returns>是否能直接射击</returns>
    bool IsCanShoot(float atkDistance, UnityEngine.Vector3 targetPos)
    {
        // Casts from 1 unit above this AI toward 1 unit above the target. Only the first collider
        // hit within atkDistance counts: a House blocks, a Wall blocks unless isAir, and anything
        // else, or no hit at all, allows the shot.
        UnityEngine.Ray ray = new UnityEngine.Ray(new UnityEngine.Vector3(myTransform.position.x, myTransform.position.y + 1, myTransform.position.z), -(new UnityEngine.Vector3(myTransform.position.x, myTransform.position.y + 1, myTransform.position.z) - new UnityEngine.Vector3(targetPos.x, targetPos.y + 1, targetPos.z)).normalized);
        UnityEngine.RaycastHit raycastHit;
        if (UnityEngine.Physics.Raycast(ray, out raycastHit, atkDistance))
        {
            UnityEngine.GameObject hitObject = raycastHit.transform.gameObject;
            House house = hitObject.GetComponent<House>();
            if (house != null)
            {
                return false;
            }
            Wall wall = hitObject.GetComponent<Wall>();
            if (wall != null && !wall.isAir)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Splash damage at pos. Every other non-null role within a fixed 3 units has its info bar
    /// shown and is hurt, with the distance passed along.
    /// </summary>
    public override void BazookaHurtLogic(int skillID, Vector3 pos)
    {
        SkillInfoData skillInfo = DataManager.Instance.skillInfoList.GetData(skillID);
        foreach (Role role in GameMain.Instance.serverPlayerActorDict.Values)
        {
            if (role != null)
            {
                if (role == this)
                {
                    continue;
                }
                float distance = Vector3.Distance(pos, role.myTransform.position);
                if (distance <= 3f)
                {
                    role.isShowRoleInfo = true;
                    role.showRoleInfoTime = 0f;
                    role.roleInfo.gameObject.SetActive(true);
                    role.HurtLogic(roleData, skillID, distance);
                }
            }
        }
    }

    /// <summary>
    /// The blast is centred on roleData.scopePosition, which ReadyOpenFireLoc sets to the target's
    /// position, with a radius of the skill's atkRangeVar. The distance is passed so HurtLogic can
    /// scale grenade damage.
    /// </summary>
    public override void GrenadeHurtLogic(int skillID)
    {
        SkillInfoData skillInfo = DataManager.Instance.skillInfoList.GetData(skillID);
        int grenadeAtkRange = skillInfo.atkRangeVar;
        foreach (Role role in GameMain.Instance.serverPlayerActorDict.Values)
        {
            if (role != null)
            {
                if (role == this)
                {
                    continue;
                }
                float distance = Vector3.Distance(roleData.scopePosition, role.myTransform.position);
                if (distance <= grenadeAtkRange)
                {
                    role.isShowRoleInfo = true;
                    role.showRoleInfoTime = 0f;
                    role.roleInfo.gameObject.SetActive(true);
                    role.HurtLogic(roleData, skillID, distance);
                }
            }
        }
    }

    /// <summary>
    /// Reacts only to live bullets fired by another role. Bazooka rounds go to SkillManager for the
    /// blast, and they and skill 3008 return before the bullet is recycled. Any other bullet
    /// applies hit effect, damage and an on-hit buff, then returns the bullet to the pool.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        Bullet bullet = other.transform.GetComponent<Bullet>();
        if (bullet == null || bullet.isStop)
        {
            return;
        }
        Role sender = bullet.sender;
        if (sender == null || sender == this)
        {
            return;
        }
        isShowRoleInfo = true;
        showRoleInfoTime = 0f;
        roleInfo.gameObject.SetActive(true);

        if (bullet.skillID == (int)EnumSkillType.Bazooka)
        {
            SkillManager.Instance.DoBazookaBullet(bullet, bullet.transform.position);
            return;
        }
        if (bullet.skillID == 3008)
        {
            return;
        }

        SkillManager.Instance.PlayEffectHit(transform.position);
        // HurtLogic reports whether the hit killed this AI, and only a survivor gets the on-hit
        // buff.
        bool isKilled = HurtLogic(sender.roleData, bullet.skillID);
        if (!isKilled)
        {
            SkillInfoData skillInfoListData = DataManager.Instance.skillInfoList.GetData(bullet.skillID);
            if (!String.IsNullOrEmpty(skillInfoListData.buffTakeEffect))
            {
                int buffID = skillInfoListData.GetCurrBuffId(EnumBufferTakeEffect.Hit);
                if (buffID != -1)
                {
                    // Outside AI mode the buff is requested through GameMain. In AI mode it is
                    // applied directly on this AI.
                    if (!PlayerData.Instance.isAIModel)
                    {
                        GameMain.Instance.GenerateSkillBuffer(buffID, roleData.id, sender.roleData.id, bullet.skillID, sender.roleData.nickName);
                    }
                    else
                    {
                        GenerateSkillBuffer(buffID, sender.roleData.id, bullet.skillID, sender.roleData.nickName);
                    }
                }
            }
        }
        ObjectPool<Bullet>.Instance.RecycleGameObject(bullet);
    }

    /// <summary>
    /// 角色死亡，清除玩家相关列表数据
    /// </summary>
    public void ClearData()
    {
        // Removes this AI's id from the local player's two id lists and from GameMain.aiActorDict,
        // then lowers the kill and alive counters by one each.
        if (GameMain.Instance.localPlayerActor.otherAiIdList.Contains(this.roleData.id))
        {
            GameMain.Instance.localPlayerActor.otherAiIdList.Remove(this.roleData.id);
        }
        if (GameMain.Instance.localPlayerActor.aiIdList.Contains(this.roleData.id))
        {
            GameMain.Instance.localPlayerActor.aiIdList.Remove(this.roleData.id);
        }
        GameMain.Instance.aiActorDict.Remove(roleData.id);
        GameMain.Instance.RefreshKillNumber(-1);
        GameMain.Instance.RefreshAliveNum(-1);
    }
    /// <summary>
    /// Base damage is the skill's atk string parsed with int.Parse, which throws on non-numeric
    /// text. Grenade damage falls linearly from max at the centre to min at the edge: max 100, min
    /// 20, range 5 and distance 2 give (1 − 0.4) × 80 + 20 = 68.
    /// </summary>
    public override bool HurtLogic(int killerID, string killerName, int skillID, float distance = 0f, bool isAtkMySelf = false)
    {
        bool isDead = false;
        SkillInfoData skillInfo = DataManager.Instance.skillInfoList.GetData(skillID);
        int hurtValue = int.Parse(skillInfo.atk);
        if (skillInfo.id == (int)EnumSkillType.Grenade)
        {
            //手雷伤害随距离在上限与下限之间衰减
            int maxGrenadeHurt = int.Parse(skillInfo.atk);
            int minGrenadeHurt = (int)DataManager.Instance.CurGlobalConfig.getConfig("grenade_damage_min");
            hurtValue = (int)((1 - distance / skillInfo.atkRangeVar) * (maxGrenadeHurt - minGrenadeHurt)) + minGrenadeHurt;
        }

        int skillHurtRealValue = hurtValue;
        //是否有持久度，有的话按百分比扣除
        if ((int)roleData.Durability > 0 && roleData.weaponIconStateDict[WeaponPos.WEAPON_ARMOR] != string.Empty)
        {
            // The armour id is read from the armour slot of weaponIconStateDict, and its share of
            // absorbed damage, hurtPercent, from the item's var2.
            string armorId = roleData.weaponIconStateDict[WeaponPos.WEAPON_ARMOR];
            float hurtPercent = float.Parse(DataManager.Instance.itemDataList.itemDict[armorId].var2);
            int pos = roleData.GetItemPos(armorId);
            //防弹衣持久度 < 扣除值时
            if ((int)roleData.Durability - hurtValue * hurtPercent < 0)
            {
                // If the armour runs out, the part it cannot cover goes through in full. With
                // durability 10, damage 50 and hurtPercent 0.4: 50 − 10 + (int)(10 × 0.6) = 46, and the
                // armour is set to 0.
                skillHurtRealValue = hurtValue - (int)roleData.Durability + (int)((int)roleData.Durability * (1 - hurtPercent));
                GameMain.Instance.RefreshItem(roleData.id, armorId, 0, pos);
            }
            else
            {
                // Otherwise the role takes (1 − hurtPercent) of the damage and the armour loses
                // hurtValue × hurtPercent. With durability 100, damage 50 and hurtPercent 0.4: the role
                // takes 30 and the armour drops to 80.
                skillHurtRealValue = (int)(hurtValue * (1 - hurtPercent));
                GameMain.Instance.RefreshItem(roleData.id, armorId, (int)roleData.Durability - (int)(hurtValue * hurtPercent), pos);
            }
        }
        // A role that is already dead takes no HP change. A lethal hit goes to GameMain.PlayerDead
        // with the killer's id and name; any other hit goes to RefreshHp.
        if (!roleData.isDead)
        {
            int remainHp = (int)roleData.propDict[RolePropKey.Hp] - skillHurtRealValue;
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


    /// <summary>
    /// Forwards the attacker's id and nickname to the main overload.
    /// </summary>
    public override bool HurtLogic(RoleData data, int skillID, float distance = 0f, bool isAtkMySelf = false)
    {
        return HurtLogic(data.id, data.nickName, skillID, distance, isAtkMySelf);
    }

    /// <summary>
    /// 刷新AIDropItem
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="count"></param>
    /// <param name="pos"></param>
    /// <param name="isReplace"></param>
    public override void RefreshItem(string itemId, int count, int pos, bool isReplace = false)
    {
        // Forces isReplace to false for the base call, then records itemId at pos in
        // weaponIconStateDict, which HurtLogic reads to find the armour.
        base.RefreshItem(itemId, count, pos, false);
        roleData.weaponIconStateDict[pos] = itemId;
    }

    /// <summary>
    /// The isDead check makes this run only once. It rolls loot, drops a box if any item came out,
    /// zeroes the bar, shows a kill or death message, and updates the counters. It then unregisters
    /// from GameMain and both network proxies, removes this component, and destroys the GameObject
    /// after destroyDelayTime.
    /// </summary>
    public override void PlayerDeadLoc(int killerID = 0, int skillID = 0, string hitSTR = "", string killName = "notoxic circle")
    {
        if (roleData.isDead)
        {
            return;
        }
        GameMain.Instance.umDeadWay = skillID;

        roleData.isDead = true;
        GenerateAIDropItem();
        if (roleData.itemNumDict.Count > 0)
        {
            GameMain.Instance.DropBoxMasterClient(roleData.id, myTransform.position, roleData.itemNumDict, (int)roleData.Durability);
        }
        //血条需要设为0
        roleInfo.RefeshHp(0);
        string value = string.Empty;
        // A killerID of 0, the default, means no killer, so a generic death message is shown
        // instead, except while the guide runs.
        if (killerID != 0)
        {
            SkillInfoData skillInfo = DataManager.Instance.skillInfoList.GetData(skillID);
            value = skillInfo.name;
            GameMain.Instance.ShowKillInfo(string.Format(EldaTec.Localization.Get("IDS_DES_KILL_REMINDER"), killName, roleData.nickName, EldaTec.Localization.Get(value)));
        }
        else
        {
            if (!PlayerData.Instance.isGuiding)
            {
                GameMain.Instance.ShowKillInfo(string.Format(EldaTec.Localization.Get("IDS_DES_DIE_WAY"), roleData.nickName));
            }
        }
        actor.SetAction(EnumRoleAction.DEAD);
        GameMain.Instance.RefreshAliveNum(-1);
        GameMain.Instance.RefreshKillNumber(-1);
        GameMain.Instance.serverPlayerActorDict.Remove(roleData.id);
        Singleton<SenderProxy>.Instance.RemoveSender(roleData.id, transform);
        Singleton<ReceiverProxy>.Instance.RemoveReceiver(roleData.id, transform);

        // Destroy is deferred to the end of the frame, so the lines after it still run.
        Destroy(this);
        ac.enabled = false;
        Destroy(gameObject, destroyDelayTime);
    }

    /// <summary>
    /// 生成掉落获得物
    /// </summary>
    private void GenerateAIDropItem()
    {
        //时间差
        int time = (int.Parse(Utils.GetTimeStamp())) - int.Parse(PlayerData.Instance.enterGameTime);
        //先清空原有的数据
        roleData.itemNumDict.Clear();
        // Loot depends on robotLootType, set in InitWeaponData, and on the time since
        // enterGameTime, taken from two timestamp strings parsed as ints.
        RobotLootData robotLootData = DataManager.Instance.robotLootList.GetRobotLootDataByLootTypeAndTime(robotLootType, time);
        for (int i = 0; i < robotLootData.weapon.Length; i++)
        {
            if (!string.IsNullOrEmpty(robotLootData.weapon[i]))
            {
                int number = 0;
                // A count holds either a fixed number or "min|max". The int Random.Range excludes
                // its top, hence the + 1, so "2|4" yields 2, 3 or 4. Any other shape leaves 0, and
                // the item is skipped.
                string[] temp = robotLootData.count[i].Split('|');
                if (temp.Length == 1)
                {
                    number = int.Parse(temp[0]);
                }
                else if (temp.Length == 2)
                {
                    number = UnityEngine.Random.Range(int.Parse(temp[0]), int.Parse(temp[1]) + 1);
                }
                if (number > 0)
                {
                    // Dictionary.Add throws if the same item appears twice in one loot row.
                    roleData.itemNumDict.Add(robotLootData.weapon[i], number);
                }
            }
        }
    }

    /// <summary>
    /// 连杀等击杀信息展示
    /// </summary>
    /// <param name="killerID">击杀者</param>
    /// <param name="killName">击杀者昵称</param>
    private void CheckSuperGodInfo(int killerID, string killName)
    {
        // Records this AI's name under the killer in killInfoDict, creating the list on the first
        // kill. The streak notice shows once the killer has 3 or more names.
        if (GameMain.Instance.killInfoDict.ContainsKey(killerID))
        {
            GameMain.Instance.killInfoDict[killerID].Add(this.roleData.nickName);
        }
        else
        {
            GameMain.Instance.killInfoDict.Add(killerID, new List<string>());
            GameMain.Instance.killInfoDict[killerID].Add(this.roleData.nickName);
        }
        if (GameMain.Instance.killInfoDict[killerID].Count >= 3)
        {
            GameMain.Instance.ShowSuperGodInfo(killerID, killName, GameMain.Instance.killInfoDict[killerID].Count);
        }
    }

    /// <summary>
    /// 匹配当前使用的武器，采用索引规则，生成概率
    /// </summary>
    /// <param name="viewDistance"></param>
    /// <param name="minAtkDistance"></param>
    /// <returns></returns>
    public string CurrentUseWeapon(float viewDistance, out float minAtkDistance)
    {
        // viewDistance is the squared distance to the target, so each weapon's atkDistance is
        // squared before comparing. Preference order: a roll by rollP percent, then a grenade by
        // grenadeP percent, then the last ready in-range weapon in key enumeration order.
        string weaponId = string.Empty;
        minAtkDistance = 0f;
        //翻滚
        if (weaponDataDict.ContainsKey("roll"))
        {
            // Range(1, 100) yields 1 to 99, so rollP 30 rolls on 30 of 99 draws and rollP 0 never
            // rolls.
            int rollRandom = UnityEngine.Random.Range(1, 100);
            if (weaponDataDict["roll"].IsCanShoot() && rollRandom <= robotTypeData.rollP)
            {
                return "roll";
            }
        }

        //手雷
        if (weaponDataDict.ContainsKey("grenade") && weaponDataDict["grenade"].skillInfo != null
            && weaponDataDict["grenade"].skillInfo.atkDistance * weaponDataDict["grenade"].skillInfo.atkDistance >= viewDistance)
        {
            int grenadeRandom = UnityEngine.Random.Range(1, 100);
            if (grenadeRandom <= robotTypeData.grenadeP)
            {
                // minAtkDistance is set as soon as the grenade draw passes, even when the grenade
                // is not ready. The loop below may overwrite it.
                minAtkDistance = weaponDataDict["grenade"].skillInfo.atkDistance;
                if (weaponDataDict["grenade"].IsCanShoot())
                {
                    return "grenade";
                }
            }
        }

        List<string> weaponIds = new List<string>(weaponDataDict.Keys);

        for (int i = 0; i < weaponIds.Count; i++)
        {
            if (weaponDataDict[weaponIds[i]].itemID != "grenade" && weaponDataDict[weaponIds[i]].skillInfo != null && weaponDataDict[weaponIds[i]].skillInfo.atkDistance * weaponDataDict[weaponIds[i]].skillInfo.atkDistance >= viewDistance)
            {
                // Until a ready weapon is found, minAtkDistance follows the first in-range weapon.
                // Once one is ready, the ready weapon's range replaces it.
                if (weaponId == string.Empty)
                {
                    minAtkDistance = weaponDataDict[weaponIds[i]].skillInfo.atkDistance;
                }
                if (weaponDataDict[weaponIds[i]].IsCanShoot())
                {
                    if (weaponId == string.Empty)
                    {
                        weaponId = weaponDataDict[weaponIds[i]].itemID;
                    }
                    else
                    {
                        weaponId = weaponDataDict[weaponIds[i]].itemID;
                    }
                    minAtkDistance = weaponDataDict[weaponIds[i]].skillInfo.atkDistance;
                }
            }
        }
        return weaponId;
    }



    /// <summary>
    /// 搜寻锁定目标角色
    /// </summary>
    int SearchRoleTargetRole(float viewDistance, out float minDistance, out bool roleInGrass)
    {
        // Returns the id of the nearest other role within the square root of viewDistance, or -1
        // if there is none. minDistance holds that squared distance, or -1. Normal robots skip
        // roles in a different grass patch and report them through roleInGrass; other types see
        // into grass.
        minDistance = -1;
        roleInGrass = false;
        int id = -1;
        List<int> actorIds = new List<int>(GameMain.Instance.serverPlayerActorDict.Keys);
        for (int i = 0; i < actorIds.Count; i++)
        {
            int key = actorIds[i];
            if (GameMain.Instance.serverPlayerActorDict[key] != null)
            { 
                //过滤自己
                if (GameMain.Instance.serverPlayerActorDict[key].roleData.id == roleData.id)
                {
                    continue;
                }
                float sqrDistance = (myTransform.position - GameMain.Instance.serverPlayerActorDict[key].myTransform.position).sqrMagnitude;
                if (sqrDistance <= viewDistance)
                {
                    if(robotTypeData.type == EnumRobotType.Normal && GameMain.Instance.serverPlayerActorDict[key].GrassID != -1 && GameMain.Instance.serverPlayerActorDict[key].GrassID != GrassID)
                    {
                        roleInGrass = true;
                        continue;
                    }
                    else
                    {
                        // -1 marks "no candidate yet". Squared distances are never negative, so it
                        // cannot be confused with a real value.
                        if (minDistance == -1)
                        {
                            minDistance = sqrDistance;
                            id = key;
                        }
                        else if (sqrDistance < minDistance)
                        {
                            minDistance = sqrDistance;
                            id = key;
                        }
                    }
                }
            }
        }
        return id;
    }

    /// <summary>
    /// Animation callback: shows the muzzle flash and fires along bulletDir. shootTypeState is the
    /// current action's offset from OPEN_FIRE1 when the action is in the OPEN_FIRE1 to OPEN_FIRE3
    /// range, and 0 otherwise. The shot counts against the current weapon only when ShootBullet
    /// reports success.
    /// </summary>
    void OnOpenFire()
    {
        actor.OpenMuzzleEffect(roleData.skillID, true);
        int shootTypeState = 0;
        if (actor.curAction >= EnumRoleAction.OPEN_FIRE1 && actor.curAction <= EnumRoleAction.OPEN_FIRE3)
        {
            shootTypeState = actor.curAction - EnumRoleAction.OPEN_FIRE1;
        }
        if (SkillManager.Instance.ShootBullet(actor.muzzle, bulletDir, this, shootTypeState, true))
        {
            weaponDataDict[currentUseWeaponID].Shoot();
        }
    }

    void OnOpenFireOver()
    {
        // Going back to Idel lets Logic search and choose the next action.
        InitIdel();
    }

    /// <summary>
    /// Only prepares the shot: it stops the agent, stores the target as scopePosition for grenade
    /// splash, sets the spread-adjusted bulletDir and the skill, turns agentObj that way, and
    /// starts the skill's animation. The bullet itself leaves in OnOpenFire.
    /// </summary>
    void ReadyOpenFireLoc(UnityEngine.Vector3 dir, SkillInfoData skillInfo, float distance, UnityEngine.Vector3 targetPos)
    {
        actor.isOpenFire = false;
        roleData.scopePosition = targetPos;
        agent.isStopped = true;
        bulletDir = CurrentBulletDir(dir, distance);
        roleData.skillID = skillInfo.id;
        agentObj.transform.rotation = UnityEngine.Quaternion.LookRotation(bulletDir);
        action = EnumAIAction.Attack;
        actor.SetAction(skillInfo.action);
        actor.ShowCurWeaponModel(skillInfo.itemId, roleData.sex, false, true);
        attackCDTime = 0f;
    }

    /// <summary>
    /// 当前射击方向
    /// </summary>
    UnityEngine.Vector3 CurrentBulletDir(UnityEngine.Vector3 dir, float distance)
    {
        // The spread angle grows linearly with distance: angle = (int)(k × distance + b) degrees.
        // The shot turns a random whole number of degrees in [−angle, angle) about the up axis, so
        // k 0.5, b 2 and distance 10 give −7 to 6. k × distance + b must not be negative, since
        // Next throws when its minimum exceeds its maximum.
        float k = robotTypeData.deviation_k;
        float b = robotTypeData.deviation_b;
        int angle = (int)(k * distance + b);
        float yRotation = new System.Random().Next(-angle, angle);
        UnityEngine.Vector3 fireDir = UnityEngine.Quaternion.AngleAxis(yRotation, UnityEngine.Vector3.up) * dir;

        return fireDir;
    }

    /// <summary>
    /// Frame-driven roll, separate from the coroutine. RollLogic uses rollTime as elapsed time and
    /// moves for a fixed 0.66 s.
    /// </summary>
    public override void InitRollLogic(int range)
    {
        actor.SetAction(EnumRoleAction.ROLL);

        isRoll = true;
        rollTime = 0f;
        rollRange = range;
    }

    public override void RollLogic(float deltaTime)
    {
        if (isRoll)
        {
            rollTime += deltaTime;
            // The roll covers rollRange over 0.66 s, so a range of 5 moves at about 7.6 units per
            // second along bulletDir.
            if (rollTime <= 0.66f)
            {
                RollMove();
            }
            else
            {
                isRoll = false;
                action = EnumAIAction.Idel;
                actor.SetAction(EnumRoleAction.IDLE);
                agent.transform.position = myTransform.position;
                agentObj.transform.rotation = actor.myTransform.rotation;
            }
        }
    }

    void RollMove()
    {
        ac.SimpleMove(rollRange / 0.66f * bulletDir.normalized);
    }

    /// <summary>
    /// 绘制NavMesh路径
    /// </summary>
    public void ShowNaveMeshPath()
    {
        // Rebuilds the guide trail to the local player on each call. Along each path segment a
        // guidePath marker is placed every 2 units, turned to the segment's angle and raised 0.2.
        // A 7-unit segment gets markers at 2, 4 and 6.
        UnityEngine.Vector3 targetPos = new UnityEngine.Vector3(0,0,0);
        UnityEngine.Vector3 sourcePos = this.transform.position;
        UnityEngine.AI.NavMeshPath path = new UnityEngine.AI.NavMeshPath();
        if (agent.CalculatePath(GameMain.Instance.localPlayerActor.transform.position,path))
        {
            UnityEngine.Vector3[] cornerPos = path.corners;
            //因为Index 从0开始所以减一
            targetPos = cornerPos[cornerPos.Length - 1];

            //方向向量
            UnityEngine.Vector3 direction = targetPos - sourcePos;

            UnityEngine.GameObject pathGameObject;
            // Old markers are destroyed only when a new path is found, so a failed calculation
            // leaves the previous trail in place.
            for(int j = 0; j < pathList.Count; j++)
            {
                Destroy(pathList[j].gameObject);
            }
            pathList.Clear();

            for (int i = 1; i < cornerPos.Length; i++)
            {
                UnityEngine.Vector3 lastCornerPos = cornerPos[i - 1];
                if (i > 1)
                {
                    sourcePos = lastCornerPos;
                }
                UnityEngine.Vector3 currentCornerPos = cornerPos[i];
                direction = Vector3.Normalize(currentCornerPos - lastCornerPos);

                for (int j = 1; j < UnityEngine.Vector3.Distance(currentCornerPos, lastCornerPos) / 2; j++)
                {
                    //  依次计算当前的所在位置
                    pathGameObject = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(GameMain.Instance.guidePath, j * 2 * direction + sourcePos, UnityEngine.Quaternion.Euler(0, 180, 0));
                    float _angle = Utils.GetAngle(currentCornerPos, lastCornerPos);
                    pathGameObject.transform.Rotate(new UnityEngine.Vector3(0, _angle, 0));
                    pathGameObject.transform.Translate(new Vector3(0, 0.2f, 0), Space.Self);

                    pathList.Add(pathGameObject);
                }
            }
        }
    }

    /// <summary>
    /// 清除NavMesh路径
    /// </summary>
    public void ClearNaveMeshPath()
    {
        // Destroys every marker from the last ShowNaveMeshPath and drops the references.
        for (int i = 0; i < pathList.Count; i++)
        {
            Destroy(pathList[i].gameObject);
        }
        pathList.Clear();
    }

    public override void GenerateSkillBuffer(int buffID, int senderID = 0, int skillID = 0, string senderName = "")
    {
        base.GenerateSkillBuffer(buffID, senderID, skillID, senderName);
        // After the base applies the buff, a Freezing value of 1 drops the AI to idle and stops
        // the agent, since Update skips Logic and Move while IsFreezing holds.
        if (roleData.skillBufferPropDict[EnumSkillBufferPropKey.Freezing] == 1)
        {
            InitIdel();
        }
    }
}
