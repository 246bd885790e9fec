/*
 * Base behaviour for a role in a match. It holds the role's RoleData, its active buffs, and
 * movement and hit hooks that subclasses override. Buffs enter through GenerateSkillBuffer and are
 * advanced by BufferLogic on each call using Time.deltaTime, dealing periodic damage through
 * BufferHurtLogic and HurtLogic. Damage results are not written locally: they go to GameMain as
 * new HP, a death or a new armour durability, while RefreshHp and RefreshItem apply such values to
 * roleData and the HP bar. These methods share isUpdateBuff, so BufferLogic does nothing while no
 * buffs exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MELMEMEX.Conflict.View;
using EldaTec;

public class Role : MonoBehaviour, IMotor, IWing
{
	public Actor actor;
	public RoleInfo roleInfo;
	public CharacterController ac;
	public RoleData roleData;
	public GameObject shadow;
	public GameObject wave;
	
	public bool isShowRoleInfo;
	public bool isRoll;
	public int rollRange;
	public float showRoleInfoTime;
	
	public Transform myTransform;
	public Vector3 originPos;
	public Vector3 moveEuler;
	protected bool isMoving;
	protected bool isRotating;
	protected bool isRolling;
	protected bool isFlying;
	
	public Vector3 bulletDir = Vector3.zero;
	protected float rollTime = 0.66f;
	
	/// <summary>
	/// Active buffs keyed by buff id. Entries leave it through RemoveSkillBufferEffect, which both
	/// RemoveSkillBuffer and the Replace path of GenerateSkillBuffer call.
	/// </summary>
	public Dictionary<int, BuffData> skillBufDict = new Dictionary<int, BuffData>();
	
	/// <summary>
	/// Gate for BufferLogic: it is cleared when skillBufDict empties and set again by
	/// GenerateSkillBuffer, so a role with no buffs skips the buff pass.
	/// </summary>
	public bool isUpdateBuff = true;
	public float destroyDelayTime = 2f;

	/// <summary>
	/// Reads -1 when roleData is not set, and a value set in that state is dropped.
	/// </summary>
	public int GrassID
	{
		get
		{
			int result;
			if (this.roleData == null)
			{
				result = -1;
			}
			else
			{
				result = this.roleData.grassID;
			}
			return result;
		}
		set
		{
			if (this.roleData != null)
			{
				this.roleData.grassID = value;
			}
		}
	}

	/// <summary>
	/// Same -1 fallback and dropped set as GrassID, backed by roleData.houseID.
	/// </summary>
	public int HouseID
	{
		get
		{
			int result;
			if (this.roleData == null)
			{
				result = -1;
			}
			else
			{
				result = this.roleData.houseID;
			}
			return result;
		}
		set
		{
			if (this.roleData != null)
			{
				this.roleData.houseID = value;
			}
		}
	}

	public List<int> houseIDList = new List<int>();

	/// <summary>
	/// Empty virtual hooks like this one do nothing here and take their behaviour from subclasses.
	/// </summary>
	public virtual void GrenadeHurtLogic(int skillID)
	{
	}

	public virtual void BazookaHurtLogic(int skillID, Vector3 pos)
	{
	}

	public virtual void InitRollLogic(int range)
	{
	}

	public virtual void RollLogic(float deltaTime)
	{
	}

	/// <summary>
	/// Applies one tick of a damaging buff. The damage is the buff's varInt, reduced by worn
	/// armour, and the outcome is sent to GameMain rather than stored here. It returns true only
	/// when this hit kills a role that was still alive.
	/// </summary>
	public virtual bool BufferHurtLogic(int bufferID, int usePlayerID = 0, int useSkillID = 0, string useNickName = "")
	{
		// Any buff hit brings up the role's info bar and restarts its showRoleInfoTime from zero.
		this.isShowRoleInfo = true;
		this.showRoleInfoTime = 0f;
		this.roleInfo.gameObject.SetActive(true);
		bool result = false;
		// curDamage is the buff's raw damage and damage the damage that reaches HP; they stay equal
		// unless armour is worn.
		int curDamage = Singleton<DataManager>.Instance.skillBuffDataList.GetData(bufferID).varInt;
		int damage = curDamage;
		// Armour counts only while its durability is above zero and the armour slot holds a
		// non-empty item id; hurtPercent comes from that item's var2.
		if ((int)this.roleData.Durability > 0 && this.roleData.weaponIconStateDict[WeaponPos.WEAPON_ARMOR] != string.Empty)
		{
			string armorId = this.roleData.weaponIconStateDict[WeaponPos.WEAPON_ARMOR];
			float hurtPercent = float.Parse(Singleton<DataManager>.Instance.itemDataList.itemDict[armorId].var2);
			int itemPos = this.roleData.GetItemPos(armorId);
			// Checks whether the armour breaks on this hit, meaning its durability is below the
			// part of the damage that it absorbs.
			if ((int)this.roleData.Durability - curDamage * hurtPercent < 0f)
			{
				// On breaking, the armour only soaks up to its remaining durability. Example:
				// curDamage=50, Durability=10, hurtPercent=0.3 gives 50-10+7 = 47 damage, and the
				// armour is set to 0.
				damage = curDamage - (int)this.roleData.Durability + (int)((int)this.roleData.Durability * (1f - hurtPercent));
				GameMain.Instance.RefreshItem(this.roleData.id, armorId, 0, itemPos, false);
			}
			else
			{
				// The armour survives. HP takes curDamage*(1-hurtPercent) and durability drops by
				// curDamage*hurtPercent. Example: curDamage=50, hurtPercent=0.3 gives 35 to HP and
				// 15 off durability.
				damage = (int)(curDamage * (1f - hurtPercent));
				GameMain.Instance.RefreshItem(this.roleData.id, armorId, (int)this.roleData.Durability - (int)(curDamage * hurtPercent), itemPos, false);
			}
		}
		// For a role already dead, no HP update or death is reported.
		if (!this.roleData.isDead)
		{
			int hp = (int)this.roleData.propDict[RolePropKey.Hp];
			int remainHp = hp - damage;
			// Example: hp 30 and damage 35 give -5, so PlayerDead is reported with the buff's
			// sender and skill; hp 30 and damage 10 report 20 through RefreshHp.
			if (remainHp <= 0)
			{
				result = true;
				GameMain.Instance.PlayerDead(this.roleData.id, usePlayerID, useSkillID, string.Empty, useNickName);
			}
			else
			{
				GameMain.Instance.RefreshHp(this.roleData.id, useSkillID, remainHp, string.Empty, true);
			}
		}
		return result;
	}

	/// <summary>
	/// Advances every buff once per call using Time.deltaTime, so it has to run each frame for the
	/// timers to track real time. Blood buffs deal damage on their interval, durative hits call
	/// HurtLogic on their own interval, timed buffs expire after takeEffectTime, and buffs that are
	/// no longer buffering are removed.
	/// </summary>
	public virtual void BufferLogic()
	{
		if (this.isUpdateBuff)
		{
			// The keys are copied first because removals during the loop change skillBufDict, and
			// a Dictionary cannot be changed while its key collection is being enumerated.
			List<int> list = new List<int>(this.skillBufDict.Keys);
			for (int i = 0; i < list.Count; i++)
			{
				int key = list[i];
				BuffData buffData = this.skillBufDict[key];
				if (buffData.isBuffering)
				{
					if (buffData.type == EnumBufferType.Blood)
					{
						buffData.durativeTime += Time.deltaTime;
						if (buffData.durativeTime >= buffData.durativeInterval)
						{
							// Subtracting the interval keeps the overshoot: an interval of 1.0 and
							// an accumulated 1.03 give one tick with 0.03 carried over. At most
							// one tick fires per call, however large deltaTime is.
							buffData.durativeTime -= buffData.durativeInterval;
							this.BufferHurtLogic(buffData.id, buffData.senderID, buffData.skillID, buffData.senderNickName);
						}
					}
					// A durative-hit buff does not expire by time; RemoveDurativeHit clears the
					// flag and restarts its clock.
					if (buffData.isDurativeHit)
					{
						if (buffData.type == EnumBufferType.Blood)
						{
							buffData.durativeHitTime += Time.deltaTime;
							if (buffData.durativeHitTime >= buffData.durativeHitInterval)
							{
								buffData.durativeHitTime -= buffData.durativeHitInterval;
								this.HurtLogic(buffData.senderID, buffData.senderNickName, buffData.skillID, 0f, false);
							}
						}
					}
					else
					{
						// Example: createTime 10.0 and takeEffectTime 3.0 end the buff on the
						// first call with Time.time at 13.0 or later.
						if (Time.time - buffData.createTime >= buffData.takeEffectTime)
						{
							buffData.isBuffering = false;
							// In AI mode the buff is removed here directly; otherwise removal is
							// requested from GameMain with this role's id.
							if (PlayerData.Instance.isAIModel)
							{
								this.RemoveSkillBuffer(buffData.id);
							}
							else
							{
								GameMain.Instance.RemoveSkillBuffer(this.roleData.id, buffData.id);
							}
						}
					}
				}
				else
				{
					// A buff already marked as not buffering is removed on this pass through the
					// same AI or GameMain route.
					if (PlayerData.Instance.isAIModel)
					{
						this.RemoveSkillBuffer(buffData.id);
					}
					else
					{
						GameMain.Instance.RemoveSkillBuffer(this.roleData.id, buffData.id);
					}
				}
			}
			// Clearing the gate here stops further passes until GenerateSkillBuffer adds a buff.
			if (this.skillBufDict.Count == 0)
			{
				this.isUpdateBuff = false;
			}
		}
	}

	public virtual void InitData(int id, string nickName, RoleSex sex, int masterID = -1)
	{
	}

	/// <summary>
	/// Only armour items change state here: count becomes the new durability, which BufferHurtLogic
	/// reads on the next hit.
	/// </summary>
	public virtual void RefreshItem(string itemId, int count, int pos, bool isReplace = false)
	{
		if (Singleton<DataManager>.Instance.itemDataList.itemDict[itemId].type == EnumItemType.Armor)
		{
			this.roleData.Durability = count;
		}
	}

	public virtual void RefreshHp(int skillID, int hp, string hitSTR, bool isHit)
	{
		this.roleData.propDict[RolePropKey.Hp] = hp;
		this.roleInfo.RefeshHp(this.roleData.propDict[RolePropKey.Hp]);
	}

	/// <summary>
	/// Adds a buff, or combines it with one already present by following the buff's superPos rule.
	/// A new Decele or Blood buff also sets its flag in roleData.skillBufferPropDict, and an added
	/// buff has its effect object shown.
	/// </summary>
	public virtual void GenerateSkillBuffer(int buffID, int senderID = 0, int skillID = 0, string senderName = "")
	{
		if (!this.skillBufDict.ContainsKey(buffID))
		{
			BuffData buffData = new BuffData();
			buffData.InitData(buffID, skillID);
			buffData.senderID = senderID;
			buffData.senderNickName = senderName;
			this.skillBufDict.Add(buffData.id, buffData);
			if (Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffData.id).type == (int)EnumBufferType.Decele)
			{
				this.roleData.skillBufferPropDict[EnumSkillBufferPropKey.Deceleration] = 1;
				// Example: varFloat 0.3 sets DecelerationPercent to 0.7; RemoveSkillBuffer and the
				// Replace path set it back to 1.
				this.roleData.DecelerationPercent = 1f - Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).varFloat;
			}
			else
			{
				if (Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffData.id).type == (int)EnumBufferType.Blood)
				{
					this.roleData.skillBufferPropDict[EnumSkillBufferPropKey.Blood] = 1;
				}
			}
			this.ShowSkillBufferEffect(buffData.id);
		}
		else
		{
			// Cover: the existing entry is kept and its createTime restarted, so its expiry counts
			// again from now.
			if (Singleton<DataManager>.Instance.skillBuffDataList.GetData(this.skillBufDict[buffID].id).superPos == (int)EnumSuperPos.Cover)
			{
				this.skillBufDict[buffID].createTime = Time.time;
				// A configured time of -1 or less marks the buff as a durative hit, which keeps
				// BufferLogic from expiring it by time.
				if (Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).time <= -1f)
				{
					this.skillBufDict[buffID].isDurativeHit = true;
				}
			}
			else
			{
				// Replace: the existing buff is swapped for the buff whose id is its superPosVar.
				if (Singleton<DataManager>.Instance.skillBuffDataList.GetData(this.skillBufDict[buffID].id).superPos == (int)EnumSuperPos.Replace)
				{
					// With superPosVar 0 nothing is replaced; only a log line is written and the
					// existing buff stays.
					if (Singleton<DataManager>.Instance.skillBuffDataList.GetData(this.skillBufDict[buffID].id).superPosVar == 0)
					{
						UnityEngine.Debug.Log("[Role] GenerateSkillBuffer superPosVar = 0");
					}
					else
					{
						// The old buff stops, and a Decele buff also gives back its slowdown flag
						// and DecelerationPercent.
						this.skillBufDict[buffID].isBuffering = false;
						if (Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).type == (int)EnumBufferType.Decele)
						{
							this.roleData.skillBufferPropDict[EnumSkillBufferPropKey.Deceleration] = 0;
							this.roleData.DecelerationPercent = 1f;
						}
						BuffData buffData2 = new BuffData();
						buffData2.InitData(Singleton<DataManager>.Instance.skillBuffDataList.GetData(this.skillBufDict[buffID].id).superPosVar, skillID);
						buffData2.senderID = senderID;
						buffData2.senderNickName = senderName;
						if (Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffData2.id).type == (int)EnumBufferType.Freezing)
						{
							this.roleData.skillBufferPropDict[EnumSkillBufferPropKey.Freezing] = 1;
						}
						// A replacement still active gives way to the new one, with its effect.
						if (this.skillBufDict.ContainsKey(buffData2.id))
						{
							this.RemoveSkillBufferEffect(buffData2.id);
						}
						this.skillBufDict.Add(buffData2.id, buffData2);
						// RemoveSkillBufferEffect also deletes buffID from skillBufDict, so
						// superPosVar must differ from buffID.
						this.RemoveSkillBufferEffect(buffID);
						this.ShowSkillBufferEffect(buffData2.id);
					}
				}
			}
		}
		// Any added or refreshed buff restarts BufferLogic's passes.
		if (!this.isUpdateBuff)
		{
			this.isUpdateBuff = true;
		}
	}

	/// <summary>
	/// Clears the buff's prop flag, restores DecelerationPercent for a Decele buff, then removes
	/// the entry and its effect.
	/// </summary>
	public virtual void RemoveSkillBuffer(int buffID)
	{
		// The buff type number is used directly as an EnumSkillBufferPropKey, so the two enums
		// must keep matching values for the flags to reset.
		if (this.roleData.skillBufferPropDict.ContainsKey((EnumSkillBufferPropKey)Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).type))
		{
			this.roleData.skillBufferPropDict[(EnumSkillBufferPropKey)Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).type] = 0;
			if (Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).type == (int)EnumBufferType.Decele)
			{
				this.roleData.DecelerationPercent = 1f;
			}
		}
		this.RemoveSkillBufferEffect(buffID);
		if (this.skillBufDict.Count == 0 && this.isUpdateBuff)
		{
			this.isUpdateBuff = false;
		}
	}

	/// <summary>
	/// Nothing is spawned when the buff has no effect path; otherwise the effect is taken from
	/// ObjectPool, passing the role's own object.
	/// </summary>
	public virtual void ShowSkillBufferEffect(int buffID)
	{
		if (Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).effectPath != string.Empty)
		{
			int slashIndex = Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).effectPath.LastIndexOf("/");
			string cloneName = Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).effectPath.Substring(slashIndex + 1) + "(Clone)";
			ObjectPool.GetGameObject(Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).effectPath, this.myTransform.gameObject);
		}
	}

	/// <summary>
	/// Deletes the buff from skillBufDict first, even when no effect object is found, and then
	/// recycles its effect.
	/// </summary>
	public virtual void RemoveSkillBufferEffect(int buffID)
	{
		this.skillBufDict.Remove(buffID);
		// The child name is the last path segment plus "(Clone)", the name Unity gives an
		// instantiated copy. For example, "Effects/Buff/Burn" gives "Burn(Clone)", and a path with
		// no slash uses the whole path because LastIndexOf returns -1.
		int slashIndex = Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).effectPath.LastIndexOf("/");
		string cloneName = Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).effectPath.Substring(slashIndex + 1) + "(Clone)";
		// Find with a plain name looks only at direct children, so the effect has to sit right
		// under myTransform.
		Transform transform = this.myTransform.Find(cloneName);
		if (transform != null)
		{
			ObjectPool.RecycleGameObject(transform.gameObject);
		}
	}

	/// <summary>
	/// Ends a durative hit and restarts createTime, so the buff then expires takeEffectTime after
	/// this call.
	/// </summary>
	public virtual void RemoveDurativeHit(int buffID)
	{
		if (this.skillBufDict.ContainsKey(buffID) && this.skillBufDict[buffID].isDurativeHit)
		{
			this.skillBufDict[buffID].createTime = Time.time;
			this.skillBufDict[buffID].isDurativeHit = false;
		}
	}

	/// <summary>
	/// The base version deals nothing and reports no kill; the durative hits in BufferLogic rely on
	/// subclass overrides.
	/// </summary>
	public virtual bool HurtLogic(int killerID, string killerName, int skillID, float distance = 0f, bool isAtkMySelf = false)
	{
		return false;
	}

	public virtual bool HurtLogic(RoleData data, int skillID, float distance = 0f, bool isAtkMySelf = false)
	{
		return false;
	}

	public virtual void PlayerDeadLoc(int killerID = 0, int skillID = 0, string hitSTR = "", string killName = "")
	{
	}

	/// <summary>
	/// The disconnect notice goes to the kill feed only for a role that is still alive.
	/// </summary>
	public virtual void PlayerDisconnect()
	{
		if (!this.roleData.isDead)
		{
			GameMain.Instance.ShowKillInfo(string.Format("{0} Disconnected", this.roleData.nickName));
		}
	}

	public virtual void DoRoll(int rollRange, float rollTime, Vector3 startPos, Vector3 dir)
	{
	}

	public virtual void Hide()
	{
	}

	public virtual void StopMove(Vector3 position)
	{
	}

	public virtual void StopFly()
	{
	}

	public virtual void DoMove(Vector3 originPos, Vector3 moveEuler, float moveSpeed)
	{
	}

	public virtual void DoRotate(Vector3 euler)
	{
	}

	public virtual void DoAction(int action)
	{
	}

	public virtual void DoFly(Vector3 originPos, Vector3 horMoveEuler, float horMoveSpeed, float verMoveSpeed)
	{
	}
}
