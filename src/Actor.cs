/*
 * Drives one character's animation and the props attached to it. The base animator state goes
 * through SetAction. A second animator layer (index 1, driven by the "separation" integer) plays
 * an upper-body loop on top of that state; SetSeparationAction or OnSeparationAction sets it.
 * Weapon models are loaded under a hand or bosom anchor on first use, cached in weaponDict by item
 * id, shown by ShowCurWeaponModel and hidden again by a delayed coroutine. Animation events (the
 * Event* methods) advance attack, cure and cast states and invoke the fire callbacks, mostly on
 * the local actor only. Weapon, muzzle and parachute changes are sent to the server unless isSyn
 * is false or the AI model flag is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MELMEMEX.Conflict.Model;

public class Actor : MonoBehaviour {
    /// <summary>
    /// 开火回调
    /// </summary>
    public Callback OnOpenFireCallback;
    /// <summary>
    /// Invoked by EventOpenFireOver when a shot's action ends, including the sniper aim start,
    /// which keeps its action.
    /// </summary>
    public Callback OnOpenFireOverCallback;
    /// <summary>
    /// Invoked by EventActionStart unless isSkipSeparation is set.
    /// </summary>
    public Callback OnDurativeOpenFireCallback;

    public Animator     animator;
    /// <summary>
    /// 当前动作
    /// </summary>
    public EnumRoleAction curAction;
    /// <summary>
    /// 开火动作
    /// </summary>
    public EnumRoleAction openFireAction;
    /// <summary>
    /// When set, EventActionStart does not invoke OnDurativeOpenFireCallback.
    /// </summary>
    public bool isSkipSeparation;
    /// <summary>
    /// Item id last passed to ShowCurWeaponModel; the parameterless HideCurWeaponModel hides this
    /// one.
    /// </summary>
    public string curItemId;

    public GameObject l_hand;
    public GameObject r_hand;
    public GameObject bosom;

    /// <summary>
    /// Muzzle point of the current weapon; OpenMuzzleEffect plays nothing while it is null.
    /// </summary>
    public GameObject muzzle = null;
    public Transform myTransform;

    public bool isWalkAudio = false;   //是否需要播放角色跑步的音效
    /// <summary>
    /// Counts footsteps: its parity picks which of two step sounds plays, and SetAction resets it
    /// to 0 when the local player starts running.
    /// </summary>
    private int _curWalkId = 0;
    /// <summary>
    /// Set by SetInRiver; switches footsteps to the river sound table.
    /// </summary>
    private bool _isInRiver = false;

    //是否为本地玩家
    public bool isLocal;
    //所对应的ID
    public int  id;

    /// <summary>
    /// 拳
    /// </summary>
    public Bullet fist;
    /// <summary>
    /// Recycled on every EventMultAttack.
    /// </summary>
    public Bullet baseballBullet;

    /// <summary>
    /// 狙击小人
    /// </summary>
    public GameObject sniper;
    //降落伞
    public GameObject parachute;
    /// <summary>
    /// 是否到达攻击帧
    /// </summary>
    public bool isOpenFire = false;

    /// <summary>
    /// 分离动画
    /// </summary>
    private EnumRoleAction _separationAction = EnumRoleAction.NONE;
    public EnumRoleAction SeparationAction {
        get { return _separationAction; }
    }

    /// <summary>
    /// Models keyed by item id; each is created once by SetActorWeaponModel and after that only
    /// toggled active.
    /// </summary>
    public Dictionary<string, GameObject> weaponDict = new Dictionary<string, GameObject>();
    // The pending hide of each shown weapon model, stopped when the model is shown again.
    private Dictionary<string, Coroutine> _hideWeaponDict = new Dictionary<string, Coroutine>();

    private EnumDisplayType _displayType = EnumDisplayType.Visibile;

    /// <summary>
    /// Renderers whose first material gets its shader swapped by SetShader.
    /// </summary>
    public List<SkinnedMeshRenderer> materialsList = new List<SkinnedMeshRenderer>();

    void Awake() {
        // Cached transform; ParachuteManager rotates it to face the steering direction.
        myTransform = transform;
        weaponDict.Clear();
    }

    #region 动作

    /// <summary>
    /// 设置角色动作
    /// </summary>
    /// <param name="action">动作</param>
    public void SetAction(EnumRoleAction action) {
        // Without an animator nothing changes, not even curAction.
        if (animator != null) {
            animator.SetInteger("state", (int)action);

            // Re-applies an active separation loop so the upper-body layer keeps playing over the
            // new base state.
            if (_separationAction != EnumRoleAction.NONE) {
                animator.SetInteger("separation", (int)_separationAction);
                animator.SetLayerWeight(1, 1);
            }
            curAction = action;
            // Run sound bookkeeping applies only to the local player's own actor: starting RUN
            // restarts the step count at 0, and any other action stops the running sound.
            Role role = GameMain.Instance.localPlayerActor;
            if (role != null && role.actor == this) {
                if (curAction == EnumRoleAction.RUN) {
                    _curWalkId = 0;
                } else {
                    SoundManager.Instance.StopAudioPlayerRunSFX();
                }
            }
        }
    }
    /// <summary>
    /// 清除分离动画
    /// </summary>
    public void ClearActionSeparation() {
        // Layer 1 weight 0 turns off the upper-body loop; the "separation" parameter keeps its
        // last value.
        _separationAction = EnumRoleAction.NONE;
        animator.SetLayerWeight(1, 0);
    }
    #endregion

    #region Shader
    //设置Shader
    public void SetShader(EnumDisplayType type) {
        _displayType = type;
        // The transform argument is not read; every renderer in materialsList changes.
        SetDisplay(transform, _displayType);
    }

    private void SetDisplay(Transform tf, EnumDisplayType type) {
        // Only the first material of each renderer is changed; a display type not listed here
        // leaves the shaders as they are.
        if (type == EnumDisplayType.Visibile) {
            for (int i = 0; i < materialsList.Count; i++) {
                materialsList[i].materials[0].shader = GameMain.Instance.characterShader;
            }
        } else if (type == EnumDisplayType.InVisible) {
            for (int i = 0; i < materialsList.Count; i++) {
                materialsList[i].materials[0].shader = GameMain.Instance.invisibleShader;
            }
        } else if (type == EnumDisplayType.Translucent) {
            for (int i = 0; i < materialsList.Count; i++) {
                materialsList[i].materials[0].shader = GameMain.Instance.translucentShader;
            }
        }
    }
    #endregion

    #region 更换武器

    public void SetCurLeftHandWeapon(string name) {
        LoadWeapon(l_hand, name);
    }

    public void SetCurRightHandWeapon(string name, string muzzle_tx001) {
        GameObject rightHandWeapon = LoadWeapon(r_hand, name);
        if(rightHandWeapon != null && muzzle_tx001 != string.Empty) {
            muzzle = rightHandWeapon.transform.Find(muzzle_tx001).gameObject; //设置开火特效
        }
    }

    public void SetCurBosomHandWeapon(string name) {
        LoadWeapon(bosom, name);
    }

    public GameObject LoadWeapon(GameObject parent, string name) {
        // A null or empty name loads nothing and returns null, so callers must check the result.
        if (string.IsNullOrEmpty(name)) return null;
        GameObject result = ObjectPool.GetGameObject(name, parent);
        return result;
    }

    /// <summary>
    /// 设置角色武器模型
    /// </summary>
    public void SetActorWeaponModel(string itemId, RoleSex _sex) {
        // A model is built once per item id; later calls for a cached id do nothing, even with the
        // other sex.
        if (!weaponDict.ContainsKey(itemId)) {
            ItemData itemData = Singleton<DataManager>.Instance.itemDataList.itemDict[itemId];
            if(_sex == RoleSex.Boy) {
                if (itemData.model != string.Empty) {
                    // The two item ids "potion_hp_1" and "arrow" go to the left hand; every other
                    // model goes to the right hand. The boy branch uses model, the other branch
                    // model_women.
                    GameObject tempItem = LoadWeapon((itemId == "potion_hp_1" || itemId == "arrow") ? l_hand : r_hand, itemData.model);
                    // The model starts hidden and is cached only if loading returned an object; an
                    // empty model name leaves the id uncached, so later calls try again.
                    if(tempItem != null) {
                        tempItem.SetActive(false);
                        weaponDict.Add(itemId, tempItem);
                    }
                }
            } else {
                if (itemData.model_women != string.Empty) {
                    GameObject tempItem = LoadWeapon((itemId == "potion_hp_1" || itemId == "arrow") ? l_hand : r_hand, itemData.model_women);
                    if(tempItem != null) {
                        tempItem.SetActive(false);
                        weaponDict.Add(itemId, tempItem);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 显示当前武器模型
    /// </summary>
    public void ShowCurWeaponModel(string itemId, RoleSex sex, bool isOpenFire = false, bool isSyn = true) {

        // The sync goes out first, so it is sent even when this client has no model to show.
        if (isSyn && !PlayerData.Instance.isAIModel) {
            Singleton<SenderProxy>.Instance.SendShowCurWeaponModel(id, itemId, sex);
        }

        // curItemId changes even if no model exists for the item.
        curItemId = itemId;
        if(!weaponDict.ContainsKey(itemId)) {
            SetActorWeaponModel(itemId, sex);
        }

        // Work happens only when the model is hidden; showing a model that is already visible
        // neither restarts its hide timer nor changes muzzle.
        if(weaponDict.ContainsKey(itemId) && !weaponDict[itemId].activeSelf) {
            // muzzle is cleared so a weapon without the named child leaves OpenMuzzleEffect doing
            // nothing.
            muzzle = null; 
            ItemData itemData = Singleton<DataManager>.Instance.itemDataList.itemDict[itemId];
            // Hide delay in seconds: 1 by default. For Skill and Gun items, var1 is the skill id,
            // and that skill's modelDesaparecerTime replaces the default.
            float delayHideTime = 1;
            if (itemData.type == EnumItemType.Skill || itemData.type == EnumItemType.Gun) {
                int skillId = itemData.var1;
                SkillInfoData skillInfoData = Singleton<DataManager>.Instance.skillInfoList.GetData(skillId);
                delayHideTime = skillInfoData.modelDesaparecerTime;

                //设置开火特效
                if (skillInfoData.muzzle_tx001 != string.Empty && weaponDict[itemId].transform.Find(skillInfoData.muzzle_tx001) != null) {
                    muzzle = weaponDict[itemId].transform.Find(skillInfoData.muzzle_tx001).gameObject;
                }
            }
            weaponDict[itemId].SetActive(true);
            // These three item ids stay visible until hidden explicitly; all others get a timed
            // hide. Stopping the previous coroutine restarts the timer: a model shown at t=0,
            // hidden, and shown again at t=0.5 with a delay of 1 hides at t=1.5, not at t=1.
            if(itemId != "awm" && itemId != "grenade" && itemId != "flamethrower") {
                if(_hideWeaponDict.ContainsKey(itemId)) StopCoroutine(_hideWeaponDict[itemId]);
                _hideWeaponDict[itemId] = StartCoroutine(DelayHideWeaponModel(itemId, delayHideTime));
            }
        }
    }

    /// <summary>
    /// Hides the given item's model after the delay, whatever curItemId is by then.
    /// </summary>
    private IEnumerator DelayHideWeaponModel(string itemId, float modelDesaparecerTime) {
        yield return new WaitForSeconds(modelDesaparecerTime);
        HideCurWeaponModel(itemId);
    }

    /// <summary>
    /// 开枪特效
    /// </summary>
    public GameObject OpenMuzzleEffect(int skillID, bool isSyn = true) {

        // The sync is sent before the muzzle check, so it goes out even if no effect plays
        // locally.
        if(isSyn && !PlayerData.Instance.isAIModel) {
            Singleton<SenderProxy>.Instance.SendOpenMuzzleEffect(id, skillID);
        }

        if(muzzle != null) {
            SkillInfoData skillInfoData = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);
            // A skill without an opening-fire effect name returns before any local effect and also
            // skips the delayed hide below.
            if(skillInfoData.effect_openfire == string.Empty) return null;
            MuzzleEffect effect = null;
            // Effects are placed at the actor's position; only the shotgun (S1897) uses the muzzle
            // position.
            Vector3 muzzlePos = transform.position;
            switch ((EnumSkillID)skillID) {
                case EnumSkillID.HANDGUN:
                    effect = SkillCacheManager.Instance.GetHandGunMuzzleEffect();
                    break;
                case EnumSkillID.M416:
                    effect = SkillCacheManager.Instance.GetAKGunMuzzleEffect();
                    break;
                case EnumSkillID.S1897:
                    muzzlePos = muzzle.transform.position;
                    effect = SkillCacheManager.Instance.GetShotGunMuzzleEffect();
                    break;
                case EnumSkillID.UZI:
                    effect = SkillCacheManager.Instance.GetUZIGunMuzzleEffect();
                    break;
                case EnumSkillID.KAR98K:
                    effect = SkillCacheManager.Instance.GetSniperGunMuzzleEffect();
                    break;
                case EnumSkillID.BAZOOKA:
                    effect = SkillCacheManager.Instance.GetBazookaMuzzleEffect();
                    break;
                case EnumSkillID.FLAMETHROWER:
                    // The flamethrower effect is a child of muzzle, found by its instance name. It
                    // is reactivated if present, otherwise added once. This is the only case that
                    // returns an object, and it also skips the delayed hide below;
                    // DestroyMuzzleEffect deactivates it.
                    Transform child = muzzle.transform.Find("Weapon_Gun_Flamethrower(Clone)");
                    if(child != null) {
                        child.gameObject.SetActive(true);
                        return child.gameObject;
                    }else {
                       GameObject tempobj = SkillCacheManager.Instance.GetFlamethrowerMuzzleEffect();
                       GameObject go = EldaTec.UITools.AddChild(muzzle.gameObject, tempobj.gameObject);
                       go.gameObject.SetActive(true);
                       return go;
                    }
            }

            // Skill ids not listed in the switch leave effect null and show nothing.
            if (effect != null) {
                effect.transform.localScale = Vector3.one;
                effect.transform.position = muzzlePos;
                effect.transform.localRotation = transform.localRotation;
                effect.gameObject.SetActive(true);
                effect.PlayerMuzzleEffect();

            }
        }

        // For the two skill ids SkillRifle and Grenade, the model of the skill's item is hidden
        // after the skill's modelDesaparecerTime.
        if(Singleton<DataManager>.Instance.skillInfoList.GetData(skillID) != null) {
            if (skillID == (int)EnumSkillType.SkillRifle || skillID == (int)EnumSkillType.Grenade) {
                string itemId = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID).itemId;
                SkillInfoData skillInfoData = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID);

                StartCoroutine(DelayHideWeaponModel(itemId, skillInfoData.modelDesaparecerTime));
            }
        }

        return null;
    }

    /// <summary>
    /// 隐藏当前武器模型
    /// </summary>
    public void HideCurWeaponModel() {
        // Item ids that were never cached are ignored.
        if (weaponDict.ContainsKey(curItemId)) {
            weaponDict[curItemId].SetActive(false);
        }
    }

    /// <summary>
    /// 隐藏当前武器模型
    /// </summary>
    public void HideCurWeaponModel(string itemId) {
        if (weaponDict.ContainsKey(itemId)) {
            weaponDict[itemId].SetActive(false);
        }
    }
    #endregion

    //设置是否在水中
    public void SetInRiver(bool isInRiver) {
        _isInRiver = isInRiver;
    }

    #region 动作回调
    public void EventPlayAudioStart() {
        if (isWalkAudio) {
            if (_isInRiver) {
                // Start-of-step sound: index 0 or 1 by step parity, taken from the river table
                // when in water.
                SoundManager.Instance.GenerateAndPlayAuidoPlayerRunSFX(Const.walkRiverAudios[(_curWalkId % 2)]);
            } else {
                SoundManager.Instance.GenerateAndPlayAuidoPlayerRunSFX(Const.walkAudios[(_curWalkId % 2)]);
            }            
        }
    }

    public void EventPlayAudioEnd() {
        if (isWalkAudio) {
            if (_isInRiver) {
                // End-of-step sound uses index 2 or 3 and then advances the count. With _curWalkId
                // at 3, the start plays index 1 and the end index 3, and the next step begins at
                // index 0.
                SoundManager.Instance.GenerateAndPlayAuidoPlayerRunSFX(Const.walkRiverAudios[(_curWalkId % 2) + 2]);
            } else {
                SoundManager.Instance.GenerateAndPlayAuidoPlayerRunSFX(Const.walkAudios[(_curWalkId % 2) + 2]);
            }
            _curWalkId++;
        }
    }
    /// <summary>
    /// 开火
    /// </summary>
    public void EventOpenFire() {
        // While isOpenFire is set, repeated attack frames do nothing. This method only sets the
        // flag, so other code must clear it before the next shot fires.
        if (isOpenFire == true) return;

        // Recorded so EventOpenFireOver can tell whether the action changed since this frame.
        openFireAction = curAction;

        isOpenFire = true;

        // The fist hit object is recycled 0.55 seconds after the attack frame.
        StartCoroutine(ClearFist());

        if(OnOpenFireCallback != null) {
            OnOpenFireCallback.Invoke();
        }
    }

    private IEnumerator ClearFist() {
        yield return new WaitForSeconds(0.55f);
        ObjectPool<Bullet>.Instance.RecycleGameObject(fist);
    }


    private IEnumerator ClearBaseBallBat(float time) {
        yield return new WaitForSeconds(time);
        ObjectPool<Bullet>.Instance.RecycleGameObject(baseballBullet);
    }

    /// <summary>
    /// 清理小人
    /// </summary>
    public void ClearSniper() {
        ObjectPool.RecycleGameObject(sniper);
    }

	/// <summary>
	/// 设置降落伞
	/// </summary>
	public void SetParachute(bool isShow, bool isSyn = true){
        if(isSyn && !PlayerData.Instance.isAIModel) {
            Singleton<SenderProxy>.Instance.SendSetPartModel(id, PartModel.Parachute, isShow);
        }

        // Showing loads a parachute under bosom unless one is shown; hiding recycles it.
        if(isShow){
            if(parachute == null) parachute = LoadWeapon(bosom, "Prefabs/Parachute/Parachute");
        } else {
            ObjectPool.RecycleGameObject(parachute);
            parachute = null;
        }
    }

	/// <summary>
    /// 开火的后端动作
    /// </summary>
    public void EventOpenFireOver() {
        // Only the local actor ends its own shots here.
        if (isLocal == false) return;

        // If the action changed since EventOpenFire, this end event belongs to an older animation
        // and is ignored.
        if (openFireAction != curAction) return;

        //射击动作结束后的起始点不能为 IDLE
        if (curAction == EnumRoleAction.ATK_SNIPER_START) {
            // The aim keeps its action, but the shot is over for whoever waits on it (a bot's attack).
            if (OnOpenFireOverCallback != null) {
                OnOpenFireOverCallback.Invoke();
            }
            return;
        }
                
        // The actor returns to IDLE before the callback, so listeners see the idle state.
        SetAction(EnumRoleAction.IDLE);

        if (OnOpenFireOverCallback != null) {
            OnOpenFireOverCallback.Invoke();
        }
    }
    /// <summary>
    /// 治疗
    /// </summary>
    public void EventCure() {
        if (isLocal == false) return;

        // Moves the cure start into the looping CURING state, but only while the actor is still in
        // CURE.
        if (curAction == EnumRoleAction.CURE) {
            SetAction(EnumRoleAction.CURING);
        }
    }

    public void EventMultAttack(int part) {
        // The bat hit object is recycled on every event, even on remote actors; a zero delay still
        // defers this to a later frame.
        StartCoroutine(ClearBaseBallBat(0f));

        if (isLocal == false) return;

        // Only inside the bat combo range, part is added to the action value, so part 1 at
        // ATK_BASEBALLBAT_1 moves to the next enum value.
        if((int)curAction >= (int)EnumRoleAction.ATK_BASEBALLBAT_1 && (int)curAction <= (int)EnumRoleAction.ATK_BASEBALLBAT_3) {
            SetAction((EnumRoleAction)((int)curAction + part));
        }
    }
    /// <summary>
    /// 施法
    /// </summary>
    public void EventCast() {
        if (isLocal == false) return;

        // Works like EventCure for casting: CAST becomes CASTING.
        if (curAction == EnumRoleAction.CAST) {
            SetAction(EnumRoleAction.CASTING);
        }
    }


    public void EventActionStart() {
        if (isLocal == false) return;
        if (isSkipSeparation) return;
        if (OnDurativeOpenFireCallback != null) {
            OnDurativeOpenFireCallback.Invoke();
        }
    }

    /// <summary>
    /// 设置分离动作
    /// </summary>
    public void SetSeparationAction(EnumRoleAction action) {
        // NONE turns the layer off without changing the "separation" parameter.
        _separationAction = action;
        if (_separationAction != EnumRoleAction.NONE) {
            animator.SetInteger("separation", (int)_separationAction);
            animator.SetLayerWeight(1, 1);
        } else {
            animator.SetLayerWeight(1, 0);
        }
    }

    /// <summary>
    /// 分离动画开始动作结束
    /// </summary>
    public EnumSkillID OnSeparationAction() {
        // An action not listed here gives an IDLE loop and no effect.
        EnumRoleAction loopAction = EnumRoleAction.IDLE;
        EnumSkillID effect = EnumSkillID.NONE;
        switch (curAction) {
            case EnumRoleAction.CAST:
                loopAction = EnumRoleAction.CASTING;
                break;
            case EnumRoleAction.ATK_FLAMERS_START:
                loopAction = EnumRoleAction.ATK_FLAMERS_ING;
                effect = EnumSkillID.FLAMETHROWER;
                break;
            //激光枪
            case EnumRoleAction.ATK_LASER_START:
                loopAction = EnumRoleAction.ATK_LASER_ING;
                effect = EnumSkillID.LASER_GUN;
                break;
            //加特林
            case EnumRoleAction.ATK_GATLIN_START:
                loopAction = EnumRoleAction.ATK_GATLIN_ING;
                effect = EnumSkillID.GATLING;
                break;
        }

        // The base layer drops to IDLE while the loop plays on layer 1. curAction is set directly,
        // so the run sound handling in SetAction is skipped. The effect id is returned even
        // without an animator.
        if (animator != null) {
            _separationAction = loopAction;
            curAction = EnumRoleAction.IDLE;
            animator.SetInteger("state", (int)EnumRoleAction.IDLE);
            animator.SetInteger("separation", (int)loopAction);
            animator.SetLayerWeight(1, 1);
        }
        return effect;
    }

    /// <summary>
    /// 分离动画结束
    /// </summary>
    public void EventActionOver() {
        // Goes through SetAction, which re-applies any active separation loop;
        // ClearActionSeparation is what ends that loop.
        SetAction(EnumRoleAction.IDLE);
    }

    /// <summary>
    /// 枪口特效消失
    /// </summary>
    public void DestroyMuzzleEffect() {
        if (muzzle == null) return;
        // Only the flamethrower effect persists as a muzzle child; other muzzle effects are left
        // alone.
        Transform child = muzzle.transform.Find("Weapon_Gun_Flamethrower(Clone)");
        if(child != null) {
            child.gameObject.SetActive(false);
        }
    }
	#endregion

    void OnDestroy() {
        // Only the references are cleared; the models and renderers are not destroyed here.
        materialsList.Clear();
        weaponDict.Clear();
    }
}
