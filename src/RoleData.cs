/*
 * Holds one role's combat state. Base props and skill-buffer flags sit in dictionaries of
 * encrypted ints, with wrappers for speed, speed percent and durability. initData resets
 * everything for a new life and must run before the wrappers or IsFreezing are read, since they
 * index keys it creates. DevourSkill keeps at most three picked-up skills in arrival order, and
 * GetItemPos maps an item to one of eight weapon slots.
 */
using UnityEngine;
using System.Collections.Generic;
using InJoy.RuntimeDataProtection;

public class RoleData
{
    public bool isAI;
    public RoleSex sex;
    public string nickName = "noname";
    public int id;

    public Dictionary<RolePropKey, EncryptInt> propDict = new Dictionary<RolePropKey, EncryptInt>();
    public bool isDead;
    public Dictionary<EnumSkillBufferPropKey, EncryptInt> skillBufferPropDict = new Dictionary<EnumSkillBufferPropKey, EncryptInt>();

    public int skillID;
    /// <summary>
    /// -1 is the unset value that initData restores, as it does for houseID.
    /// </summary>
    public int grassID = -1;
    public int houseID = -1;
    public Queue<int> skillIDList = new Queue<int>();
    public Vector3 scopePosition;
    public Dictionary<string, UISkillButton> uiButtonDict = new Dictionary<string, UISkillButton>();
    public Dictionary<string, EncryptInt> itemNumDict = new Dictionary<string, EncryptInt>();

    /// <summary>
    /// Caches the last percent read or written. The value in propDict is what the getter actually
    /// returns.
    /// </summary>
    private EncryptFloat _moveSpeedPercent;

    /// <summary>
    /// Show items under each weapon index state
    /// </summary>
    public Dictionary<int, string> weaponIconStateDict = new Dictionary<int, string>();
    public int masterID = -1;
    public EncryptFloat sniperRange = 0f;
    /// <summary>
    /// movespeed value
    /// </summary>
    public EncryptInt MoveSpeed
    {
        get
        {
            return propDict[RolePropKey.MoveSpeed];
        }
        set
        {
            propDict[RolePropKey.MoveSpeed] = value;
        }
    }
    /// <summary>
    /// movespeed percence
    /// </summary>
    public EncryptFloat MoveSpeedPercent
    {
        get
        {
            // The percent is stored in propDict as whole hundredths. For example, a stored 85
            // reads back as 0.85.
            _moveSpeedPercent = (int)propDict[RolePropKey.MoveSpeedPercent] / 100f;
            return _moveSpeedPercent;
        }
        set
        {
            _moveSpeedPercent = value;
            // Writing 1.0 stores 100. Digits beyond two decimals are truncated, so 0.857 is stored
            // as 85.
            propDict[RolePropKey.MoveSpeedPercent] = (int)((float)(value) * 100f);
        }
    }
    /// <summary>
    /// defence value
    /// </summary> 
    public EncryptInt Durability
    {
        get
        {
            return propDict[RolePropKey.Durability];
        }
        set
        {
            propDict[RolePropKey.Durability] = value;
        }
    }
    /// <summary>
    /// frozen
    /// </summary> 
    public bool IsFreezing()
    {
        // Returns true only for a stored 1. Any other value, including 2, counts as not frozen.
        return skillBufferPropDict[EnumSkillBufferPropKey.Freezing] == 1 ? true : false;
    }

    private float _decelerationPercent = 1.0f;
    public float DecelerationPercent
    {
        get
        {
            return _decelerationPercent;
        }
        set
        {
            _decelerationPercent = value;
        }
    }
    public void initData(RoleSex _sex = RoleSex.Man)
    {
        sex = _sex;
        skillIDList.Clear();
        uiButtonDict.Clear();

        // Hp and move speed come from the global config and are truncated to int.
        propDict[RolePropKey.Hp] = (int)(Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("hp"));
        propDict[RolePropKey.MoveSpeed] = (int)(Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("moveSpeed"));
        propDict[RolePropKey.Level] = 1;
        skillBufferPropDict[EnumSkillBufferPropKey.Deceleration] = 0;
        skillBufferPropDict[EnumSkillBufferPropKey.Freezing] = 0;
        skillBufferPropDict[EnumSkillBufferPropKey.Blood] = 0;
        Durability = 0;
        MoveSpeedPercent = 1.0F;

        weaponIconStateDict.Clear();
        // Creates eight slots, keys 0 to 7, all starting empty. GetItemPos searches these keys.
        for (int i = 0; i < 8; i++)
        {
            weaponIconStateDict.Add(i, string.Empty);
        }

        grassID = -1;
        houseID = -1;
        isDead = false;
    }
    /// <summary>
    /// Eating skills. If the weapon is full, the number will be discarded
    /// </summary> 
    public bool DevourSkill(int id)
    {
        bool disUsedSkill = false;
        if (!skillIDList.Contains(id))
        {
            if (skillIDList.Count < 3)
            {
                skillIDList.Enqueue(id);
            }
            else
            {
                disUsedSkill = true;
                skillIDList.Dequeue();
                skillIDList.Enqueue(id);
            }
        }
        return disUsedSkill;
    }
    /// <summary>
    /// Which state it is in
    /// </summary> 
    public int GetItemPos(string itemId)
    {
        int pos = (int)EnumWeaponIcon.Melee;
        foreach (int key in weaponIconStateDict.Keys)
        {
            if (weaponIconStateDict[key] == itemId)
            {
                pos = key;
                break;
            }
        }
        return pos;
    }
}
