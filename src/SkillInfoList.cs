using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Skill table keyed by id after InitData.
/// </summary>
public class SkillInfoList : AssetData<SkillInfoData>
{
  public Dictionary<int, SkillInfoData> dataDict = new Dictionary<int, SkillInfoData>();

  public void InitData()
  {
    this.dataDict.Clear();
    for (int index = 0; index < this.dataList.Count; ++index)
    {
      SkillInfoData data = this.dataList[index];
      this.dataDict.Add(data.id, data);
    }
  }

  /// <summary>
  /// Logs and returns null for an unknown skill.
  /// </summary>
  public SkillInfoData GetData(int id)
  {
    if (this.dataDict.ContainsKey(id))
      return this.dataDict[id];
    UnityEngine.Debug.Log((object) ("dataDict not Contains" + (object) id + "Key"));
    return (SkillInfoData) null;
  }

  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  protected override object ConvertData(object go)
  {
    Hashtable hashtable = go as Hashtable;
    return (object) new SkillInfoData()
    {
      id = (int) hashtable[(object) "id"],
      itemId = hashtable[(object) "itemId"] as string,
      name = hashtable[(object) "name"] as string,
      modelDesaparecerTime = float.Parse(hashtable[(object) "modelDesaparecerTime"].ToString()),
      action = (EnumRoleAction) hashtable[(object) "action"],
      effect_openfire = hashtable[(object) "effect_openfire"] as string,
      effect_bullet = hashtable[(object) "effect_bullet"] as string,
      effect_behit = hashtable[(object) "effect_behit"] as string,
      muzzle_tx001 = hashtable[(object) "muzzle_tx001"] as string,
      coolDown = float.Parse(hashtable[(object) "coolDown"].ToString()),
      atkRange = (int) hashtable[(object) "atkRange"],
      atkRangeVar = (int) hashtable[(object) "atkRangeVar"],
      count = (int) hashtable[(object) "count"],
      cdTime = float.Parse(hashtable[(object) "cdTime"].ToString()),
      atkDistance = (int) hashtable[(object) "atkDistance"],
      isCombo = (int) hashtable[(object) "isCombo"],
      atk = hashtable[(object) "atk"] as string,
      speed = float.Parse(hashtable[(object) "bulletSpeed"].ToString()),
      bulletAccelerate = float.Parse(hashtable[(object) "bulletAccelerate"].ToString()),
      bulletFinalSpeed = float.Parse(hashtable[(object) "bulletFinalSpeed"].ToString()),
      bulletSfx = hashtable[(object) "bulletSfx"] as string,
      bulletHitSfx = hashtable[(object) "bulletHitSfx"] as string,
      bulletTrajectorySfx = hashtable[(object) "bulletTrajectorySfx"] as string,
      buffID = hashtable[(object) "buffID"] as string,
      buffTakeEffect = hashtable[(object) "buffTakeEffect"] as string
    };
  }
}
