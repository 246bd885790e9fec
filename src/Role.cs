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
	
	public Dictionary<int, BuffData> skillBufDict = new Dictionary<int, BuffData>();
	
	public bool isUpdateBuff = true;
	public float destroyDelayTime = 2f;

	/// <summary>
	/// Returns -1 when no roleData is attached; the setter silently does nothing in that case.
	/// </summary>
	public int GrassID
	{
		get
		{
			bool flag = this.roleData == null;
			int result;
			if (flag)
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
			bool flag = this.roleData != null;
			if (flag)
			{
				this.roleData.grassID = value;
			}
		}
	}

	/// <summary>
	/// Same rule as GrassID: -1 without roleData, and writes are dropped until roleData exists.
	/// </summary>
	public int HouseID
	{
		get
		{
			bool flag = this.roleData == null;
			int result;
			if (flag)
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
			bool flag = this.roleData != null;
			if (flag)
			{
				this.roleData.houseID = value;
			}
		}
	}

	public List<int> houseIDList = new List<int>();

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
	/// Applies one tick of a buff's damage, letting worn armour soak part of it, then either
	/// refreshes HP or reports death. Returns true only when this call killed the role.
	/// </summary>
	public virtual bool BufferHurtLogic(int bufferID, int usePlayerID = 0, int useSkillID = 0, string useNickName = "")
	{
		this.isShowRoleInfo = true;
		this.showRoleInfoTime = 0f;
		this.roleInfo.gameObject.SetActive(true);
		bool result = false;
		// num is the buff's raw damage and num2 the damage that reaches HP; they stay equal unless
		// armour is worn.
		int num = Singleton<DataManager>.Instance.skillBuffDataList.GetData(bufferID).varInt;
		int num2 = num;
		// Armour only counts while it has durability left and an armour icon is set for its slot.
		bool flag = (int)this.roleData.Durability > 0 && this.roleData.weaponIconStateDict[WeaponPos.WEAPON_ARMOR] != string.Empty;
		if (flag)
		{
			string text = this.roleData.weaponIconStateDict[WeaponPos.WEAPON_ARMOR];
			// var2 is the armour's absorb fraction. For example, 0.3 lets 70% of the damage
			// through to HP.
			float @var = float.Parse(Singleton<DataManager>.Instance.itemDataList.itemDict[text].var2);
			int itemPos = this.roleData.GetItemPos(text);
			// Checks whether the armour breaks on this hit, meaning its durability is below the
			// part of the damage that it absorbs.
			bool flag2 = (float)(int)this.roleData.Durability - (float)num * @var < 0f;
			if (flag2)
			{
				// On breaking, the armour only soaks up to its remaining durability. Example:
				// num=50, Durability=10, var=0.3 gives 50-10+7 = 47 damage, and the armour is set
				// to 0.
				num2 = num - (int)this.roleData.Durability + (int)((float)((int)this.roleData.Durability) * (1f - @var));
				GameMain.Instance.RefreshItem(this.roleData.id, text, 0, itemPos, false);
			}
			else
			{
				// The armour survives. HP takes num*(1-var) and durability drops by num*var.
				// Example: num=50, var=0.3 gives 35 to HP and 15 off durability.
				num2 = (int)((float)num * (1f - @var));
				GameMain.Instance.RefreshItem(this.roleData.id, text, (int)this.roleData.Durability - (int)((float)num * @var), itemPos, false);
			}
		}
		// A dead role still wears its armour down but is never killed twice.
		bool flag3 = !this.roleData.isDead;
		if (flag3)
		{
			int num3 = (int)this.roleData.propDict[RolePropKey.Hp];
			int num4 = num3 - num2;
			bool flag4 = num4 <= 0;
			if (flag4)
			{
				result = true;
				GameMain.Instance.PlayerDead(this.roleData.id, usePlayerID, useSkillID, string.Empty, useNickName);
			}
			else
			{
				GameMain.Instance.RefreshHp(this.roleData.id, useSkillID, num4, string.Empty, true);
			}
		}
		return result;
	}

	/// <summary>
	/// Runs once per frame for every active buff. It ticks bleed damage, expires timed buffs and
	/// stops itself when none are left.
	/// </summary>
	public virtual void BufferLogic()
	{
		bool flag = !this.isUpdateBuff;
		if (!flag)
		{
			// Iterates over a snapshot of the keys because RemoveSkillBuffer removes entries from
			// skillBufDict during the loop.
			List<int> list = new List<int>(this.skillBufDict.Keys);
			for (int i = 0; i < list.Count; i++)
			{
				int key = list[i];
				BuffData buffData = this.skillBufDict[key];
				bool flag2 = buffData.isBuffering;
				if (flag2)
				{
					bool flag3 = buffData.type == EnumBufferType.Blood;
					if (flag3)
					{
						buffData.durativeTime += Time.deltaTime;
						bool flag4 = buffData.durativeTime >= buffData.durativeInterval;
						if (flag4)
						{
							// Subtracting the interval instead of resetting to zero keeps the
							// leftover time, so ticks do not drift with the frame rate.
							buffData.durativeTime -= buffData.durativeInterval;
							this.BufferHurtLogic(buffData.id, buffData.senderID, buffData.skillID, buffData.senderNickName);
						}
					}
					// A buff with isDurativeHit never expires on its own; it only ends through
					// RemoveDurativeHit.
					bool isDurativeHit = buffData.isDurativeHit;
					if (isDurativeHit)
					{
						bool flag5 = buffData.type == EnumBufferType.Blood;
						if (flag5)
						{
							buffData.durativeHitTime += Time.deltaTime;
							bool flag6 = buffData.durativeHitTime >= buffData.durativeHitInterval;
							if (flag6)
							{
								buffData.durativeHitTime -= buffData.durativeHitInterval;
								this.HurtLogic(buffData.senderID, buffData.senderNickName, buffData.skillID, 0f, false);
							}
						}
					}
					else
					{
						bool flag7 = Time.time - buffData.createTime >= buffData.takeEffectTime;
						if (flag7)
						{
							buffData.isBuffering = false;
							// In AI mode the buff is removed locally; otherwise the removal goes
							// through GameMain.
							bool isAIModel = PlayerData.Instance.isAIModel;
							if (isAIModel)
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
					bool isAIModel2 = PlayerData.Instance.isAIModel;
					if (isAIModel2)
					{
						this.RemoveSkillBuffer(buffData.id);
					}
					else
					{
						GameMain.Instance.RemoveSkillBuffer(this.roleData.id, buffData.id);
					}
				}
			}
			bool flag8 = this.skillBufDict.Count == 0;
			if (flag8)
			{
				this.isUpdateBuff = false;
			}
		}
	}

	public virtual void InitData(int id, string nickName, RoleSex sex, int masterID = -1)
	{
	}

	public virtual void RefreshItem(string itemId, int count, int pos, bool isReplace = false)
	{
		bool flag = Singleton<DataManager>.Instance.itemDataList.itemDict[itemId].type == EnumItemType.Armor;
		if (flag)
		{
			this.roleData.Durability = (InJoy.RuntimeDataProtection.EncryptInt)count;
		}
	}

	public virtual void RefreshHp(int skillID, int hp, string hitSTR, bool isHit)
	{
		this.roleData.propDict[RolePropKey.Hp] = (InJoy.RuntimeDataProtection.EncryptInt)hp;
		this.roleInfo.RefeshHp(this.roleData.propDict[RolePropKey.Hp]);
	}

	/// <summary>
	/// Adds a new buff, or handles the same buff again by its superPos rule. Cover restarts its
	/// timer; Replace swaps it for the buff with id superPosVar, for example a slow turning into a
	/// freeze.
	/// </summary>
	public virtual void GenerateSkillBuffer(int buffID, int senderID = 0, int skillID = 0, string senderName = "")
	{
		bool flag = !this.skillBufDict.ContainsKey(buffID);
		if (flag)
		{
			BuffData buffData = new BuffData();
			buffData.InitData(buffID, skillID);
			buffData.senderID = senderID;
			buffData.senderNickName = senderName;
			this.skillBufDict.Add(buffData.id, buffData);
			bool flag2 = Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffData.id).type == (int)EnumBufferType.Decele;
			if (flag2)
			{
				this.roleData.skillBufferPropDict[EnumSkillBufferPropKey.Deceleration] = (InJoy.RuntimeDataProtection.EncryptInt)1;
				// varFloat is the slow fraction. For example, 0.4 leaves 0.6 of normal speed.
				this.roleData.DecelerationPercent = 1f - Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).varFloat;
			}
			else
			{
				bool flag3 = Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffData.id).type == (int)EnumBufferType.Blood;
				if (flag3)
				{
					this.roleData.skillBufferPropDict[EnumSkillBufferPropKey.Blood] = (InJoy.RuntimeDataProtection.EncryptInt)1;
				}
			}
			this.ShowSkillBufferEffect(buffData.id);
		}
		else
		{
			bool flag4 = Singleton<DataManager>.Instance.skillBuffDataList.GetData(this.skillBufDict[buffID].id).superPos == (int)EnumSuperPos.Cover;
			if (flag4)
			{
				this.skillBufDict[buffID].createTime = Time.time;
				// A configured time of -1 or less makes the buff last until RemoveDurativeHit is
				// called.
				bool flag5 = Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).time <= -1f;
				if (flag5)
				{
					this.skillBufDict[buffID].isDurativeHit = true;
				}
			}
			else
			{
				bool flag6 = Singleton<DataManager>.Instance.skillBuffDataList.GetData(this.skillBufDict[buffID].id).superPos == (int)EnumSuperPos.Replace;
				if (flag6)
				{
					bool flag7 = Singleton<DataManager>.Instance.skillBuffDataList.GetData(this.skillBufDict[buffID].id).superPosVar == 0;
					if (flag7)
					{
						UnityEngine.Debug.Log("[Role] GenerateSkillBuffer superPosVar = 0");
					}
					else
					{
						// Marks the old buff as not buffering so BufferLogic removes it through
						// the normal path.
						this.skillBufDict[buffID].isBuffering = false;
						bool flag8 = Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).type == (int)EnumBufferType.Decele;
						if (flag8)
						{
							this.roleData.skillBufferPropDict[EnumSkillBufferPropKey.Deceleration] = (InJoy.RuntimeDataProtection.EncryptInt)0;
							this.roleData.DecelerationPercent = 1f;
						}
						BuffData buffData2 = new BuffData();
						buffData2.InitData(Singleton<DataManager>.Instance.skillBuffDataList.GetData(this.skillBufDict[buffID].id).superPosVar, skillID);
						buffData2.senderID = senderID;
						buffData2.senderNickName = senderName;
						bool flag9 = Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffData2.id).type == (int)EnumBufferType.Freezing;
						if (flag9)
						{
							this.roleData.skillBufferPropDict[EnumSkillBufferPropKey.Freezing] = (InJoy.RuntimeDataProtection.EncryptInt)1;
						}
						// A replacement still active gives way to the new one, with its effect.
						bool flag11 = this.skillBufDict.ContainsKey(buffData2.id);
						if (flag11)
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
		// Wakes BufferLogic, which turns itself off once the dictionary empties.
		bool flag10 = !this.isUpdateBuff;
		if (flag10)
		{
			this.isUpdateBuff = true;
		}
	}

	public virtual void RemoveSkillBuffer(int buffID)
	{
		// This relies on the EnumBufferType values matching EnumSkillBufferPropKey, so the buff
		// type can index the prop flags.
		bool flag = this.roleData.skillBufferPropDict.ContainsKey((EnumSkillBufferPropKey)Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).type);
		if (flag)
		{
			this.roleData.skillBufferPropDict[(EnumSkillBufferPropKey)Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).type] = (InJoy.RuntimeDataProtection.EncryptInt)0;
			bool flag2 = Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).type == (int)EnumBufferType.Decele;
			if (flag2)
			{
				this.roleData.DecelerationPercent = 1f;
			}
		}
		this.RemoveSkillBufferEffect(buffID);
		bool flag3 = this.skillBufDict.Count == 0 && this.isUpdateBuff;
		if (flag3)
		{
			this.isUpdateBuff = false;
		}
	}

	public virtual void ShowSkillBufferEffect(int buffID)
	{
		bool flag = Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).effectPath != string.Empty;
		if (flag)
		{
			int num = Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).effectPath.LastIndexOf("/");
			string a = Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).effectPath.Substring(num + 1) + "(Clone)";
			GameObject gameObject = ObjectPool.GetGameObject(Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).effectPath, this.myTransform.gameObject);
		}
	}

	/// <summary>
	/// Removes the dictionary entry as well as the effect object, so every path that ends a buff
	/// runs through here.
	/// </summary>
	public virtual void RemoveSkillBufferEffect(int buffID)
	{
		this.skillBufDict.Remove(buffID);
		int num = Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).effectPath.LastIndexOf("/");
		// The spawned effect is found by its prefab name plus Unity's "(Clone)" suffix, directly
		// under myTransform.
		string a = Singleton<DataManager>.Instance.skillBuffDataList.GetData(buffID).effectPath.Substring(num + 1) + "(Clone)";
		Transform transform = this.myTransform.Find(a);
		bool flag = transform != null;
		if (flag)
		{
			ObjectPool.RecycleGameObject(transform.gameObject);
		}
	}

	public virtual void RemoveDurativeHit(int buffID)
	{
		// Turns an open-ended buff back into a timed one that starts counting from now.
		bool flag = this.skillBufDict.ContainsKey(buffID) && this.skillBufDict[buffID].isDurativeHit;
		if (flag)
		{
			this.skillBufDict[buffID].createTime = Time.time;
			this.skillBufDict[buffID].isDurativeHit = false;
		}
	}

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

	public virtual void PlayerDisconnect()
	{
		bool flag = !this.roleData.isDead;
		if (flag)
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
