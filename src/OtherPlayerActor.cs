/*
 * Represents another player's character on this client: it replays the move, fly, rotate and
 * action commands received for that player and reacts when bullets hit it. DoMove, DoFly and
 * DoRotate only store target data and raise flags; LateUpdate then advances the character each
 * frame through LerpMove, LerpRotate and LerpFly, which share the correction fields filled by
 * SetCorrectMoveData. A bullet hit becomes damage only when the shooter is the local player or an
 * AI the local player summoned, and the new health or death is passed to GameMain. Death and
 * disconnect remove the role from GameMain's server actor dictionary and from the receiver proxy
 * before the object is destroyed.
 */
using System.Collections;

using UnityEngine;

using EvroLio.Utils;
using EvroLio.RuntimeDataProtection;
using MELMEMEX.Conflict.Model;
using EldaTec;

public class OtherPlayerActor : Role
{
    /// <summary>
    /// Target rotation for LerpRotate, set by DoRotate and by DoFly.
    /// </summary>
    Vector3 nextPlayerEuler;    //下一次要转到的角度
    float nextMoveSpeed;
    Vector3 nextMoveDir;
    /// <summary>
    /// Correction state: the gap between the local position and the last received position, the
    /// speed and direction used to close it, and the part already covered.
    /// </summary>
    float correctMoveDistance;
    float correctMoveSpeed;
    Vector3 correctMoveDir;
    float correctMoveDistanceTemp;
    Vector3 _horMoveDir;
    float _horMoveSpeed;
    float _verMoveSpeed;

    /// <summary>
    /// Fixed downward axis for flying; LerpFly scales it by _verMoveSpeed, so a negative speed
    /// moves the role up.
    /// </summary>
    Vector3 _verMoveDir = Vector3.down;

    /// <summary>
    /// The gap is closed over this many seconds: a 2 unit gap gives a correction speed of 4 units
    /// per second.
    /// </summary>
    private float correctTime = 0.5f; //纠正需要的时间
    /// <summary>
    /// Compared squared against sqrMagnitude, so a gap above 5 units (25 squared) snaps straight to
    /// the received position.
    /// </summary>
    private float forcePullDistance = 5f;  //强制拖拽距离

    /// <summary>
    /// Builds fresh RoleData for a non-AI role; the name and health panel stays hidden until a
    /// bullet hits.
    /// </summary>
    public override void InitData( int id, string nickName, RoleSex sex, int masterID )
    {
        roleData = new RoleData();
        roleData.initData( sex );

        roleData.isAI = false;
        roleData.id = id;
        roleData.nickName = nickName;
        roleInfo.nameLabel.text = nickName;
        roleInfo.RefeshHp( roleData.propDict[RolePropKey.Hp] );
        roleInfo.gameObject.SetActive( false );

        actor.SetAction( EnumRoleAction.IDLE );
        actor.id = id;
    }
    /// <summary>
    /// Caches components; the role needs children named "Shadow" and "shuibo", or the Find calls
    /// give null and .gameObject throws.
    /// </summary>
    void Awake()
    {
        myTransform = transform;
        actor = GetComponentInChildren<Actor>();
        roleInfo = GetComponentInChildren<RoleInfo>();
        ac = GetComponent<CharacterController>();
        shadow = transform.Find( "Shadow" ).gameObject;
        wave = transform.Find( "shuibo" ).gameObject;
    }

    void Start()
    {
    }

    /// <summary>
    /// Ignores colliders without a Bullet, stopped bullets, bullets without a sender and bullets
    /// fired by this role.
    /// </summary>
    void OnTriggerEnter( Collider other )
    {
        Bullet bullet = other.transform.GetComponent<Bullet>();
        if ( bullet == null ||
            bullet.isStop )
        {
            return;
        }

        Role sender = bullet.sender;
        if ( sender == null ||
            sender == this )
        {
            return;
        }

        //受到子弹打击效果显示role信息
        isShowRoleInfo = true;
        showRoleInfoTime = 0f;
        roleInfo.gameObject.SetActive( true );

        // Bazooka bullets go to SkillManager and return before damage and before the recycling at
        // the end of the method.
        if ( bullet.skillID == (int)EnumSkillType.Bazooka )   //瞄射火箭
        {
            SkillManager.Instance.DoBazookaBullet( bullet, bullet.transform.position );
            return;
        }
        else if ( bullet.skillID == 3008 )  //大摔锤
        {
            // Skill 3008 returns with no hit effect, no damage and no recycling.
            return; //大摔锤被打中人不触发任何效果
        }
        else    //其它
        {
            SkillManager.Instance.PlayEffectHit( transform.position );
        }


        //受到子弹打击效果显示role信息
        isShowRoleInfo = true;
        showRoleInfoTime = 0f;
        roleInfo.gameObject.SetActive( true );

        if ( sender.roleData.isAI ) //克敌机关枪手
        {
            // An AI shooter counts only when its master is the local player; the last HurtLogic
            // argument is true when that master is this role.
            if ( sender.roleData.masterID == GameMain.Instance.localPlayerActor.roleData.id )    //克敌是本机玩家召唤的(只存在被本机内攻击)
            {
                // A buff is applied only to a target that survived, and only when the skill has a
                // Hit buff (-1 means none).
                bool _dead = HurtLogic( sender.roleData, bullet.skillID, 0f, sender.roleData.masterID == roleData.id );
                if ( !_dead )
                {
                    SkillInfoData skillInfo = Singleton<DataManager>.Instance.skillInfoList.GetData( bullet.skillID );
                    if ( !string.IsNullOrEmpty( skillInfo.buffTakeEffect ) )
                    {
                        int _buffId = skillInfo.GetCurrBuffId( EnumBufferTakeEffect.Hit );
                        if ( _buffId != -1 )
                        {
                            // Outside AI model the buff goes through GameMain with this role as
                            // target; in AI model the role's own GenerateSkillBuffer is used.
                            if ( !PlayerData.Instance.isAIModel )
                            {
                                GameMain.Instance.GenerateSkillBuffer( _buffId, roleData.id, sender.roleData.id, bullet.skillID, sender.roleData.nickName );
                            }
                            else
                            {
                                GenerateSkillBuffer( _buffId, sender.roleData.id, bullet.skillID, sender.roleData.nickName );
                            }
                        }
                    }
                }
            }
        }
        else    //玩家攻击
        {
            // Only the local player's own bullets deal damage here; hits from other players stop
            // after the hit effect.
            if ( sender.roleData.id == GameMain.Instance.localPlayerActor.roleData.id )    //本机攻击
            {
                bool _dead = HurtLogic( sender.roleData, bullet.skillID );
                if ( !_dead )
                {
                    SkillInfoData skillInfo = Singleton<DataManager>.Instance.skillInfoList.GetData( bullet.skillID );
                    if ( !string.IsNullOrEmpty( skillInfo.buffTakeEffect ) )
                    {
                        int _buffId = skillInfo.GetCurrBuffId( EnumBufferTakeEffect.Hit );
                        if ( _buffId != -1 )
                        {
                            if ( !PlayerData.Instance.isAIModel )
                            {
                                GameMain.Instance.GenerateSkillBuffer( _buffId, roleData.id, sender.roleData.id, bullet.skillID, sender.roleData.nickName );
                            }
                            else
                            {
                                GenerateSkillBuffer( _buffId, sender.roleData.id, bullet.skillID, sender.roleData.nickName );
                            }
                        }
                    }
                }

                // Records the hit skill's item id even when the hit was fatal.
                GameMain.Instance.UMSetCurHitData( Singleton<DataManager>.Instance.skillInfoList.GetData( bullet.skillID ).itemId );
            }
        }

        ObjectPool<Bullet>.Instance.RecycleGameObject( bullet );
    }

    /// <summary>
    /// Works out the damage, lets worn armour absorb part of it, and reports death or new health to
    /// GameMain without changing propDict itself; returns true only when the hit was fatal.
    /// int.Parse throws if atk is not a whole number.
    /// </summary>
    public override bool HurtLogic( int killID, string killName, int skillID, float distance = 0, bool isAtkMySelf = false )
    {
        bool _dead = false;

        SkillInfoData skillInfoData = Singleton<DataManager>.Instance.skillInfoList.GetData( skillID );
        int _atk = int.Parse( skillInfoData.atk );

        if ( skillInfoData.itemId == "grenade" )
        {
            int _skillAtk = int.Parse( skillInfoData.atk );
            int _minAtk = (int)Singleton<DataManager>.Instance.CurGlobalConfig.getConfig( "grenade_damage_min" );
            // Grenade damage falls off linearly from atk down to the configured minimum: atk 100,
            // minimum 20, atkRangeVar 10 and distance 5 give 0.5 * 80 + 20 = 60.
            _atk = (int)((1 - (distance / skillInfoData.atkRangeVar)) * (_skillAtk - _minAtk)) + _minAtk;
        }

        int _tempAtk = _atk;
        //如果装备武器，扣武器耐久度
        if ( (int)roleData.Durability > 0 &&
            roleData.weaponIconStateDict[WeaponPos.WEAPON_ARMOR] != string.Empty )
        {
            string _weaponId = roleData.weaponIconStateDict[WeaponPos.WEAPON_ARMOR];
            float _damageRatio = float.Parse( Singleton<DataManager>.Instance.itemDataList.itemDict[_weaponId].var2 );
            int _pos = roleData.GetItemPos( _weaponId );

            // The armour absorbs the share _damageRatio of the hit. When its durability cannot
            // cover the absorbed part, it is worn to zero and the role takes the full hit minus
            // only what the remaining durability soaked up. With atk 100, durability 10 and ratio
            // 0.3: 100 - 10 + 7 = 97 damage.
            if ( (int)roleData.Durability - (_atk * _damageRatio) < 0 )    //已经不足以抵挡当前伤害值
            {
                _tempAtk = _atk - (int)roleData.Durability + (int)((int)roleData.Durability * (1 - _damageRatio));
                GameMain.Instance.RefreshItem( roleData.id, _weaponId, 0, _pos, false );
            }
            else
            {
                // With atk 100, ratio 0.3 and durability 50 the role takes 70 and the armour drops
                // to 20.
                _tempAtk = (int)(_atk * (1 - _damageRatio));
                GameMain.Instance.RefreshItem( roleData.id, _weaponId, (int)roleData.Durability - (int)(_atk * _damageRatio), _pos, false );
            }
        }

        //扣role血量
        if ( !roleData.isDead )
        {
            int _hp = (int)roleData.propDict[RolePropKey.Hp] - _tempAtk;
            if ( _hp <= 0 )
            {
                _dead = true;
                GameMain.Instance.PlayerDead( roleData.id, killID, skillID, string.Empty, killName );
            }
            else
            {
                GameMain.Instance.RefreshHp( roleData.id, skillID, _hp, string.Empty, true );
            }
        }

        return _dead;
    }


    public override bool HurtLogic( RoleData data, int skillID, float distance = 0, bool isAtkMySelf = false )
    {
        // Forwards the attacker's id and nickname to the main overload.
        return HurtLogic( data.id, data.nickName, skillID, distance,isAtkMySelf );
    }

    public override void RefreshItem( string itemId, int count, int pos, bool isReplace = false )
    {
        // The base call always passes isReplace false; the slot map is then updated so HurtLogic
        // sees the current armour.
        base.RefreshItem( itemId, count, pos, false );

        roleData.weaponIconStateDict[pos] = itemId;
    }

    /// <summary>
    /// Repeat calls return at once because isDead is set here; a killerID of 0 shows the plain
    /// death message with no killer or skill.
    /// </summary>
    public override void PlayerDeadLoc( int killerID = 0, int skillID = 0, string hitSTR = "", string killName = "" )
    {
        if ( roleData.isDead )
        {
            return;
        }
        GameMain.Instance.umDeadWay = skillID;//记录死亡方式
        roleData.isDead = true;
        roleInfo.RefeshHp( 0 );
        string skillName = string.Empty;
        if ( killerID != 0 )
        {
            SkillInfoData skillInfoData = Singleton<DataManager>.Instance.skillInfoList.GetData( skillID );
            skillName = skillInfoData.name;

            GameMain.Instance.ShowKillInfo( string.Format( EldaTec.Localization.Get( "IDS_DES_KILL_REMINDER" ), killName, roleData.nickName, EldaTec.Localization.Get( skillName ) ) );
        }
        else
        {
            GameMain.Instance.ShowKillInfo( string.Format( EldaTec.Localization.Get( "IDS_DES_DIE_WAY" ), roleData.nickName ) );
        }

        //把role设置成死亡状态
        actor.SetAction( EnumRoleAction.DEAD );
        // Lowers both the alive count and the kill number by one.
        GameMain.Instance.RefreshAliveNum( -1 );
        GameMain.Instance.RefreshKillNumber( -1 );

        int roleId = roleData.id;
        // Removing the id here means this object is no longer mapped to it; the object itself
        // waits destroyDelayTime before being destroyed.
        GameMain.Instance.serverPlayerActorDict.Remove( roleId );
        Singleton<ReceiverProxy>.Instance.RemoveReceiver( roleId, transform );

        ac.enabled = false;

        Destroy( gameObject, destroyDelayTime );
    }

    /// <summary>
    /// Unlike death, leaves the kill number alone, hides the role at once and destroys it without
    /// delay.
    /// </summary>
    public override void PlayerDisconnect()
    {
        base.PlayerDisconnect();

        Hide();
        roleData.isDead = true;
        GameMain.Instance.RefreshAliveNum( -1 );

        int roleId = roleData.id;
        GameMain.Instance.serverPlayerActorDict.Remove( roleId );
        Singleton<ReceiverProxy>.Instance.RemoveReceiver( roleId, transform );

        Destroy( gameObject );
    }

    /// <summary>
    /// Hides the info panel 5 seconds after the last hit; each hit resets showRoleInfoTime to 0.
    /// </summary>
    private void ShowRoleInfoLogic( float deltaTime )
    {
        if ( isShowRoleInfo )
        {
            showRoleInfoTime += deltaTime;
            if ( showRoleInfoTime >= 5 )
            {
                isShowRoleInfo = false;
                roleInfo.gameObject.SetActive( false );
            }
        }
    }
    void FixedUpdate()
    {
        // Inside FixedUpdate Unity returns the fixed time step for Time.deltaTime.
        float deltaTime = Time.deltaTime;

        ShowRoleInfoLogic( deltaTime );
    }

    public override void DoRoll( int rollRange, float rollTime, Vector3 startPos, Vector3 dir )
    {
        StartCoroutine( RollCoroutine( rollRange, rollTime, startPos, dir ) );
    }

    /// <summary>
    /// While isRolling is set, LerpMove cancels replicated movement so the roll is not disturbed.
    /// </summary>
    IEnumerator RollCoroutine( int rollRange, float rollTime, Vector3 startPos, Vector3 dir )
    {
        isRolling = true;
        //播放滚动声音
        int skillID = 5000;
        float _ratio = GameMain.Instance.GetAuidoDistanceRatio( this );
        SkillInfoData skillInfo = Singleton<DataManager>.Instance.skillInfoList.GetData( skillID );
        SoundManager.Instance.GenerateAndPlayAuidoSFX( skillInfo.bulletSfx, _ratio, false );

        myTransform.position = startPos;
        Vector3 moveDir;
        // A zero direction rolls along the way the actor already faces.
        if ( dir == Vector3.zero )
        {
            moveDir = actor.myTransform.forward;
        }
        else
        {
            moveDir = dir;
        }


        actor.myTransform.rotation = Quaternion.LookRotation( moveDir );
        // A range of 4 over 0.5 seconds gives 8 units per second; the loop runs while time <=
        // rollTime, so it may take one extra frame.
        float speed = rollRange / rollTime;
        float time = 0;
        while ( time <= rollTime )
        {
            ac.SimpleMove( speed * moveDir );
            time += Time.deltaTime;
            yield return null;
        }

        isRolling = false;
    }

    /// <summary>
    ///隐藏（名字，血条，小地图位置）
    /// </summary>
    public override void Hide()
    {
        // StopMove clears both moving and flying before the role is parked at the hide position.
        StopMove( transform.position );
        if ( transform.position != MapDefine.hidePosition )
        {
            transform.position = MapDefine.hidePosition;
        }
    }
    #region 角色控制相关
    //Move--------------
    public override void DoMove( Vector3 originPos, Vector3 moveEuler, float moveSpeed )
    {
        SetNextMoveData( originPos, moveEuler, moveSpeed );
        isMoving = true;
    }
    public override void DoRotate( Vector3 euler )
    {
        nextPlayerEuler = euler;
        isRotating = true;
    }

    public override void DoAction( int action )
    {
        // The action packs two values as main * 10000 + separation: 30012 gives main 3 and
        // separation 12.
        int curActionTemp = action / 10000;
        int separationActionTemp = action % 10000;

        // Each part is set only when it differs from the current one.
        if ( (int)actor.SeparationAction != separationActionTemp )
        {
            actor.SetSeparationAction( (EnumRoleAction)separationActionTemp );
        }

        if ( (int)actor.curAction != curActionTemp )
        {
            actor.SetAction( (EnumRoleAction)curActionTemp );
        }
    }

    public override void StopMove( Vector3 position )
    {
        isMoving = false;
        // Snaps and calls SimpleMove only when the position differs; flying always stops.
        if ( myTransform.position != position )
        {
            myTransform.position = position;
            ac.SimpleMove( Vector3.zero );
        }

        StopFly();
    }
    //-------------
    void SetNextMoveData( Vector3 originPos, Vector3 moveEuler, float moveSpeed )
    {
        //距离
        float _distance = (myTransform.position - originPos).sqrMagnitude;
        //限制距离
        float _limitDistance = forcePullDistance * forcePullDistance;
        //超出距离强制转移
        if ( _distance > _limitDistance )
        {
            myTransform.position = originPos;
        }
        //速度数据
        nextMoveSpeed = moveSpeed;
        nextMoveDir = Quaternion.Euler( moveEuler ) * Vector3.forward;
        SetCorrectMoveData( originPos );
    }
    /// <summary>
    /// Runs after any snap, so the gap to close is at most forcePullDistance.
    /// </summary>
    void SetCorrectMoveData( Vector3 originPos )
    {
        //纠正用的数据
        correctMoveDistance = Vector3.Distance( myTransform.position, originPos );
        correctMoveSpeed = correctMoveDistance / correctTime;
        correctMoveDir = (originPos - myTransform.position).normalized;
        //已经移动的纠正数据
        correctMoveDistanceTemp = 0f;
    }
    void CorrectMove()
    {
        float _moveDistance = correctMoveSpeed * Time.deltaTime;
        // Steps only while more than one frame's step remains, so up to one step of the gap can
        // stay open: a 2 unit gap at 0.08 per frame stops after 24 steps at 1.92.
        if ( correctMoveDistance - correctMoveDistanceTemp > _moveDistance )
        {
            myTransform.position += correctMoveDir * _moveDistance;
            correctMoveDistanceTemp += _moveDistance;
        }
    }
    void LerpMove()
    {
        //翻滚
        if ( isRolling )
        {
            StopMove( myTransform.position );
            return;
        }
        //----------通过预测位置来进行偏离修正---------
        CorrectMove();
        //移动
        ac.SimpleMove( nextMoveDir * nextMoveSpeed );
        //--------------------
    }
    void LerpRotate()
    {

        Quaternion nextRotation = Quaternion.Euler( nextPlayerEuler );
        float _angleDif = Quaternion.Angle(actor.myTransform.rotation, nextRotation);
        // Each frame moves about halfway to the target; from 90 degrees it passes below 3 after
        // about five frames and stops.
        if ( _angleDif < 3 )
        {
            isRotating = false;
            return;
        }

        actor.myTransform.rotation = Quaternion.Lerp(actor.myTransform.rotation, nextRotation, 0.5f);
    }

    //Fly----
    public override void DoFly( Vector3 originPos, Vector3 horMoveEuler, float horMoveSpeed, float verMoveSpeed )
    {
        SetNextFlyData( originPos, horMoveEuler, horMoveSpeed, verMoveSpeed );

        // Flying also turns the actor toward the horizontal direction.
        DoRotate( horMoveEuler );

        isFlying = true;
    }

    public override void StopFly()
    {
        isFlying = false;
    }

    void SetNextFlyData( Vector3 originPos, Vector3 horMoveEuler, float horMoveSpeed, float verMoveSpeed )
    {
        //距离
        float _distance = (myTransform.position - originPos).sqrMagnitude;
        //限制距离
        float _limitDistance = forcePullDistance * forcePullDistance;
        //超出距离强制转移
        if ( _distance > _limitDistance )
        {
            myTransform.position = originPos;
        }
        //速度数据
        _horMoveDir = Quaternion.Euler( horMoveEuler ) * Vector3.forward;
        _horMoveSpeed = horMoveSpeed;
        _verMoveSpeed = verMoveSpeed;

        SetCorrectMoveData( originPos );
    }

    void LerpFly()
    {
        //移动

        if ( isMoving )
        {
            StopFly();
            return;
        }
        //校正
        CorrectMove();
        //水平移动
        transform.position += _horMoveDir * _horMoveSpeed * Time.deltaTime;
        //垂直移动
        transform.position += _verMoveDir * _verMoveSpeed * Time.deltaTime;
    }
    #endregion

    /// <summary>
    /// Runs moving, rotating and flying in that order; dead roles are not updated.
    /// </summary>
    void LateUpdate()
    {
        if ( roleData.isDead )
        {
            return;
        }

        if ( isMoving )
        {
            LerpMove();
        }

        if ( isRotating )
        {
            LerpRotate();
        }

        if ( isFlying )
        {
            LerpFly();
        }
    }
}
