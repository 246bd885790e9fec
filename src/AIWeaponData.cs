/*
 * Tracks one weapon held by an AI. InitData resolves the weapon's skill from the item table.
 * IsCanShoot checks the cooldown and the remaining count, Shoot starts the cooldown and spends
 * ammo, and Update advances the cooldown timer. InitData must run first, and Update must receive
 * frame time, because nothing else clears the cooldown.
 */
using UnityEngine;

public class AIWeaponData
{
    /// <summary>
    /// Remaining count. A value of -1 means unlimited, so IsCanShoot skips the count check and
    /// Shoot never decrements it.
    /// </summary>
    private int _num;
    private bool _isCDing;
    private float _cdTime;
    private int _atkRange;

    public string itemID = string.Empty;
    public SkillInfoData skillInfo;
    private float _needCDTime = 5f;

    public void InitData(string id, int num)
    {
        itemID = id;
        _num = num;

        // Only skill-type items get a skillInfo. For any other type it stays null, and IsCanShoot
        // then always returns false.
        if (Singleton<DataManager>.Instance.itemDataList.GetData(itemID).type == EnumItemType.Skill)
        {
            int _itemVar1 = Singleton<DataManager>.Instance.itemDataList.GetData(itemID).var1;
            skillInfo = Singleton<DataManager>.Instance.skillInfoList.GetData(_itemVar1);
            _needCDTime = skillInfo.coolDown;
            _atkRange = skillInfo.atkRange;       
        }
    }

    public bool IsCanShoot()
    {
        if (skillInfo == null) { return false; }
        if (_isCDing) { return false; }
        // The count check is skipped when the attack range is 3 or the count is -1. Otherwise,
        // having 2 left against a cost of 3 blocks the shot.
        if(_atkRange != 3 &&  _num != -1 && _num < GetConsumeNum()) { return false; }
        return true;
    }

    public void Shoot()
    {
        _isCDing = true;
        _cdTime = 0f;
        if (_num != -1)
        {
            _num -= GetConsumeNum();
        }
    }

    int GetConsumeNum()
    {
        // The cost is var3 of the item entry, unless var2 parses to -1, in which case firing costs
        // nothing.
        int num = 0;
        if (float.Parse(Singleton<DataManager>.Instance.itemDataList.itemDict[itemID].var2) != -1)
        {
            num = Singleton<DataManager>.Instance.itemDataList.itemDict[itemID].var3;
        }
        return num;
    }

    public void Update(float deltaTime)
    {
        if (_isCDing)
        {
            _cdTime += deltaTime;
            // Example: a 5s cooldown with 0.02s frames clears after 250 updates. Any time past the
            // threshold is dropped by the reset to 0.
            if (_cdTime >= _needCDTime)
            {
                _cdTime = 0;
                _isCDing = false;
            }
        }
    }
}
