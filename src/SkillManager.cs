/*
 * Spawns the shots, melee hit objects and pooled effects for a role's current skill, and plays
 * their sounds. Awake publishes the component as a static instance for other code to call.
 * ShootBullet either only sends a shoot message to the server or, offline, turns the actor and
 * dispatches on the skill's atkRange. Spread shots fan out through CreateShotgunBullet. Bursts run
 * as a chain of CreateBurstsBullet coroutines. The blast, grenade and hit helpers fetch effects
 * from the object pool and return them after a fixed delay through coroutines running on this
 * component.
 */
using UnityEngine;
using System.Collections;
using MELMEMEX.Conflict.Model;

public class SkillManager : MonoBehaviour
{
    private static SkillManager _instance;
    public static SkillManager Instance
    {
        get
        {
            // Before Awake has run this only logs and still returns null, so callers reached that
            // early get null.
            if (_instance == null)
            {
                Debug.Log("[SkillCacheManager] _instance is null");
            }

            return _instance;
        }
    }

    public GameObject effectHit;// prefab path: Prefabs / Effect / Commen_Hit / baodian.prefab
    public GameObject effectGrenade;// prefab path: Prefabs / Effect / common_grenade / grenade.prefab
    public GameObject effectSniperBullet;// prefab path: Prefabs / Effect / Weapon_Gun / eapon_Gun_SniperRifle_zidan.prefab
    public GameObject effectInfrared;// prefab path: Prefabs / Effect / Weapon_Gun / Weapon_Gun_SniperRifle_RedThread.prefab
    public GameObject effectBazookaBlast;//prefab path: Prefabs/Effect/Weapon_Gun/Weapon_Gun_RocketLauncher_bazha.prefab

    /// <summary>
    /// The hit, grenade and rocket-blast effects are fetched from ObjectPool with these path keys,
    /// not with the GameObject fields above.
    /// </summary>
    public const string effectHitStr = "Prefabs/Effect/Commen_Hit/baodian";
    public const string effectGrenadeStr = "Prefabs/Effect/common_grenade/grenade";
    public const string effectSniperBulletStr = "Prefabs/Effect/Weapon_Gun/eapon_Gun_SniperRifle_zidan";
    public const string effectInfraredStr = "Prefabs/Effect/Weapon_Gun/Weapon_Gun_SniperRifle_RedThread";
    public const string effectBazookaBlastStr = "Prefabs/Effect/Weapon_Gun/Weapon_Gun_RocketLauncher_bazha";

    public bool isShoot = false;

    void Awake()
    {
        // Whichever instance wakes last becomes Instance, with no check for one already set.
        _instance = this;
    }
    void Start()
    {
    }

    /// <summary>
    /// 发射子弹  在线模式下只发送同步协议
    /// </summary>
    public bool ShootBullet(GameObject parent, Vector3 dir, Role role, int comboCount = 0, bool isSyn = true)
    {
        //如果是线上玩家  发送ShootBulletHandler协议
        if (isSyn && PlayerData.Instance.isAIModel == false && PlayerData.Instance.isGuiding == false )
        {
            // The online path spawns nothing locally and returns true at once, skipping sound,
            // rotation and bullet creation; it sends the role id, dir, skill id, scope position
            // and sniper range.
            Singleton<SenderProxy>.Instance.SendShootBullet(role.roleData.id, dir, role.roleData.skillID, role.roleData.scopePosition, role.roleData.sniperRange);
            return true;
        }

        //播放射击音效
        if (role.roleData.skillID != (int)EnumSkillType.Grenade)
        {
            // Grenade skills get no firing sound here; PlayEffectGrenade plays that skill's
            // bulletSfx.
            float audioDistanceRatio = GameMain.Instance.GetAuidoDistanceRatio(role);
            bool isLocalPlayer = (role == GameMain.Instance.localPlayerActor) ? true : false;

            // A skill id with no data just plays no sound here, but the actor is still turned
            // below before the method returns false.
            SkillInfoData skillInfo = Singleton<DataManager>.Instance.skillInfoList.GetData(role.roleData.skillID);
            if (skillInfo != null)
            {
                SoundManager.Instance.GenerateAndPlayAuidoSFX(skillInfo.bulletSfx, audioDistanceRatio, isLocalPlayer);
            }
        }

        // A zero direction cannot feed LookRotation, so the actor is reset to the identity
        // rotation, facing world +Z, instead.
        if (dir != Vector3.zero)
        {
            role.actor.myTransform.rotation = Quaternion.LookRotation(dir);
        }
        else
        {
            role.actor.myTransform.rotation = Quaternion.Euler(Vector3.zero);
        }

        int skillId = role.roleData.skillID;

        // Unknown skill ids fall through to return false; the rotation above has already been
        // applied.
        if (Singleton<DataManager>.Instance.skillInfoList.GetData(skillId)!= null)
        {
            //子弹
            SkillInfoData info = Singleton<DataManager>.Instance.skillInfoList.GetData(skillId);

            switch (info.atkRange)// atkRange： 1 散射 2 连发 3 近战 5 抛物线
            {
                case 1:
                    // Spread shots start half a unit above the actor's pivot, the same height used
                    // for bursts.
                    Vector3 pos = new Vector3(role.actor.myTransform.position.x, role.actor.myTransform.position.y + 0.5f, role.actor.myTransform.position.z);

                    CreateShotgunBullet(info, pos, dir, role);

                    break;
                case 2:
                    if (info.effect_bullet != string.Empty)
                    {
                        // CreateBurstsBullet counts up from 1 until it passes info.count; each
                        // burst carries its own count.
                        // The rotation and both points are captured once, so every bullet in the
                        // burst flies the same line even if the actor turns meanwhile.
                        Quaternion rotation = role.actor.myTransform.rotation;
                        Vector3 bulletStartPos = new Vector3(role.actor.myTransform.position.x, role.actor.myTransform.position.y + 0.5f, role.actor.myTransform.position.z);
                        Vector3 bulletTargetPos;
                        //3003 按瞄准距离射击
                        if (skillId != (int)EnumSkillType.SkillRifle)
                        {
                            // Target is start plus dir times the skill's range, e.g. start
                            // (0,0.5,0), dir (1,0,0), atkDistance 10 gives (10,0.5,0).
                            bulletTargetPos = bulletStartPos + dir * info.atkDistance;
                        }
                        else
                        {
                            // SkillRifle aims at the role's sniperRange instead of the table's
                            // atkDistance.
                            bulletTargetPos = bulletStartPos + dir * role.roleData.sniperRange;
                        }

                        StartCoroutine(CreateBurstsBullet(parent, role, rotation, bulletTargetPos, bulletStartPos, info));
                    }
                    break;
                case 3:
                    // For skill 1002, a pooled BaseballBullet is parented to the weapon whose key
                    // is the skill's itemId; if the actor lacks that weapon nothing is spawned,
                    // yet true is still returned.
                    if (skillId == 1002)
                    {
                        string id = Singleton<DataManager>.Instance.skillInfoList.GetData(skillId).itemId;
                        if (role.actor.weaponDict.ContainsKey(id))
                        {
                            Bullet baseballBullet = ObjectPool<Bullet>.Instance.GetGameObject("Prefabs/Bullet/BaseballBullet", role.actor.weaponDict[id].gameObject);
                            baseballBullet.sender = role;
                            baseballBullet.comboCount = comboCount;
                            baseballBullet.skillID = skillId;
                            //存储当前技能的物理范围碰撞
                            role.actor.baseballBullet = baseballBullet;
                        }
                    }
                    else
                    {
                        // Every other melee skill gets a Fist on the right hand, squashed to scale
                        // (1, 0.5, 0.5) and kept on actor.fist.
                        Fist fist = ObjectPool<Bullet>.Instance.GetGameObject("Prefabs/Bullet/Fist", role.actor.r_hand.gameObject) as Fist;
                        fist.sender = role;
                        fist.skillID = skillId;
                        fist.transform.localScale = new Vector3(1, 0.5f, 0.5f);
                        //储存格斗系统Fist
                        role.actor.fist = fist;
                    }
                    break;
                case 5:
                    // Parabola shots are parented to bulletRoot and placed at the right hand;
                    // InitData receives the role and skill id.
                    ParabolaBullet parabolaBullet = ObjectPool<ParabolaBullet>.Instance.GetGameObject("Prefabs/Bullet/ParabolaBullet", GameMain.Instance.bulletRoot);
                    parabolaBullet.transform.position = role.actor.r_hand.transform.position;
                    parabolaBullet.InitData(role, skillId);
                    break;
            }
            // Any atkRange value, including ones with no case such as 4, returns true once skill
            // data exists.
            return true;
        }

        return false;
    }

    public void DoBazookaBullet(Bullet bullet, Vector3 pos)
    {
        // The blast effect is placed at the impact point and returned to the pool after 3 seconds;
        // the hit sound is scaled by distance from the sender.
        GameObject effect = ObjectPool.GetGameObject(effectBazookaBlastStr, GameMain.Instance.bulletRoot.gameObject);
        effect.transform.position = pos;

        float audioDistanceRatio = GameMain.Instance.GetAuidoDistanceRatio(bullet.sender);
        bool isLocalPlayer = (bullet.sender == GameMain.Instance.localPlayerActor) ? true : false;
        SkillInfoData skillInfo = Singleton<DataManager>.Instance.skillInfoList.GetData(bullet.skillID);
        SoundManager.Instance.GenerateAndPlayAuidoSFX(skillInfo.bulletHitSfx, audioDistanceRatio, isLocalPlayer);

        StartCoroutine(RemoveEffect(effect, 3));

        bullet.sender.BazookaHurtLogic(skillInfo.id, pos);
    
        // The bullet goes back to the pool last, after its sender and skillID have been read for
        // the sound and the damage call.
        ObjectPool<Bullet>.Instance.RecycleGameObject(bullet);
    }

    public void PlayEffectGrenade(Role role, int skillID)
    {
        // The grenade effect sits at the role's scopePosition, not at any bullet position, and is
        // recycled after 2 seconds.
        GameObject effect = ObjectPool.GetGameObject(effectGrenadeStr, GameMain.Instance.bulletRoot.gameObject);
        effect.transform.position = role.roleData.scopePosition;

        float audioDistanceRatio = GameMain.Instance.GetAuidoDistanceRatio(role);
        bool isLocalPlayer = (role == GameMain.Instance.localPlayerActor) ? true : false;
        SkillInfoData skillInfo = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);
        SoundManager.Instance.GenerateAndPlayAuidoSFX(skillInfo.bulletSfx, audioDistanceRatio, isLocalPlayer);

        StartCoroutine(RemoveEffect(effect, 2));

        role.GrenadeHurtLogic(skillID);
    }

    /// <summary>
    /// Returns an effect to the non-generic ObjectPool after the given number of seconds.
    /// </summary>
    IEnumerator RemoveEffect(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);
        ObjectPool.RecycleGameObject(go);
    }

    /// <summary>
    /// Fires one bullet, waits cdTime, then starts a fresh coroutine for the next index while it
    /// stays within skillInfo.count; at least one bullet always fires, even when count is 0.
    /// </summary>
    IEnumerator CreateBurstsBullet(GameObject parent,Role role, Quaternion rotation,Vector3 targetPos, Vector3 pos , SkillInfoData skillInfo, int burstsIndex = 1)
    {
        GunBullet bullet = ObjectPool<Bullet>.Instance.GetGameObject(skillInfo.effect_bullet, GameMain.Instance.bulletRoot.gameObject) as GunBullet;
        bullet.sender = role;
        // Unlike the captured rotation and points, the skill id is read from the role each time a
        // bullet spawns.
        bullet.skillID = role.roleData.skillID;
        bullet.transform.rotation = rotation;
        bullet.InitBullet(pos, targetPos, skillInfo.speed, skillInfo.bulletAccelerate, skillInfo.bulletFinalSpeed);

        //如果技能的特效存在 则显示
        if (bullet.effect != null)
        {
            if (!bullet.effect.activeSelf)
            {
                bullet.effect.SetActive(true);
            }   
        }

        yield return new WaitForSeconds(skillInfo.cdTime);

        burstsIndex ++;

        // With count 3 bullets go out at indices 1, 2 and 3; after the third wait the index
        // becomes 4 and the chain stops.
        if (burstsIndex <= skillInfo.count)
        {
            StartCoroutine(CreateBurstsBullet(parent,role, rotation,targetPos, pos, skillInfo, burstsIndex));
        }
    }

    void CreateShotgunBullet(SkillInfoData skillInfo, Vector3 pos, Vector3 dir, Role role)
    {
        // With a count below 1 no bullet is made.
        if (skillInfo.count < 1) { return; }

        // 大于等于1个  中心创一个
        int atkDis = skillInfo.atkDistance;
        // The centre shot aims along the full dir, including any vertical part, at atkDistance, an
        // integer range.
        Vector3 centerTargetPos = pos + atkDis * dir;
        // 中心弹药 用作角度获取
        float rotationY = Vector3.Angle(dir, Vector3.right);
        //确保角度有正负 区分左右
        rotationY = (role.actor.transform.forward.z > 0) ? rotationY : -rotationY;
        // 判断单数生成个数
        if (skillInfo.count % 2 == 1)
        {
            // Only odd counts get a centre bullet; even counts are made only of mirrored pairs.
            CreateSingleBullet(skillInfo, pos, centerTargetPos, role);
        }

        //大于1个
        if (skillInfo.count > 1)
        {
            // Makes count / 2 pairs at ±(i+1)·atkRangeVar degrees around the centre angle, e.g.
            // count 5 with atkRangeVar 10 gives the centre plus ±10° and ±20°.
            for (int i = 0; i < skillInfo.count / 2; i++)
            {
                float disX, disZ;

                // Side targets lie on a flat circle of radius atkDis around pos in the XZ plane,
                // with the angle measured from +X toward +Z and the height taken from the centre
                // target. Vector3.Angle gives only 0–180°, so the sign is taken from the actor's
                // forward.z; ShootBullet has just turned the actor along dir, so this gives dir's
                // own heading.
                disX = pos.x + atkDis * Mathf.Cos((rotationY + (i + 1) * skillInfo.atkRangeVar) * Mathf.Deg2Rad);
                disZ = pos.z + atkDis * Mathf.Sin((rotationY + (i + 1) * skillInfo.atkRangeVar) * Mathf.Deg2Rad);
                //创建子弹
                Vector3 targetPos_A = new Vector3(disX, centerTargetPos.y, disZ);
                CreateSingleBullet(skillInfo, pos, targetPos_A, role);

                // Mirror of the bullet above, using the negative spread angle.
                disX = pos.x + atkDis * Mathf.Cos((rotationY + (i + 1) * -skillInfo.atkRangeVar) * Mathf.Deg2Rad);
                disZ = pos.z + atkDis * Mathf.Sin((rotationY + (i + 1) * -skillInfo.atkRangeVar) * Mathf.Deg2Rad);
                //创建子弹
                Vector3 targetPos_B = new Vector3(disX, centerTargetPos.y, disZ);
                CreateSingleBullet(skillInfo, pos, targetPos_B, role);
            }
        }
    }

    //创建单个子弹
    GunBullet CreateSingleBullet(SkillInfoData skillInfo, Vector3 startPos, Vector3 targetPos, Role role)
    {
        // Points the bullet from startPos toward targetPos by using the normalized difference
        // target minus start for LookRotation.
        GunBullet bullet = ObjectPool<Bullet>.Instance.GetGameObject(skillInfo.effect_bullet, GameMain.Instance.bulletRoot.gameObject) as GunBullet;
        bullet.sender = role;
        bullet.skillID = skillInfo.id;
        bullet.transform.position = startPos;
        //子弹朝向
        Vector3 dir = -(startPos - targetPos).normalized;
        Quaternion rotation = Quaternion.LookRotation(dir);
        bullet.transform.rotation = rotation;
        bullet.InitBullet(bullet.transform.position, targetPos, skillInfo.speed, skillInfo.bulletAccelerate, skillInfo.bulletFinalSpeed);

        if (bullet.effect != null)
        {
            //红外遮罩子弹关闭特效
            if (skillInfo.id == 3001)
            {
                // Skill 3001 bullets fly with their effect hidden; all others show it.
                bullet.effect.gameObject.SetActive(false);
            }
            else
            {
                bullet.effect.gameObject.SetActive(true);
            }
        }

        return bullet;
    }

    IEnumerator ShowGunBullet(GunBullet bullet)
    {
        yield return new WaitForSeconds(0.1f);
        bullet.gameObject.SetActive(true);
    }

    public void PlayEffectHit(Vector3 pos)
    {
        // Unlike the other effects, the hit effect is parented to this component's object and is
        // recycled after 0.4 seconds.
        GameObject effect = ObjectPool.GetGameObject(effectHitStr, this.gameObject);
        effect.transform.position = pos;
        StartCoroutine(StopEffectHit(effect));
    }

    IEnumerator StopEffectHit(GameObject go)
    {
        yield return new WaitForSeconds(0.4f);
        ObjectPool.RecycleGameObject(go);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
