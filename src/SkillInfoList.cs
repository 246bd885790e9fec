/*
 * Loads skill rows and indexes them by id. InitData must run after loading, and GetData logs and
 * returns null for unknown ids. ConvertData maps each parsed JSON row to a SkillInfoData.
 */
using System.Collections;
using System.Collections.Generic;

public class SkillInfoList : AssetData<SkillInfoData>
{
  public Dictionary<int, SkillInfoData> dataDict = new Dictionary<int, SkillInfoData>();

  public void InitData()
  {
    this.dataDict.Clear();
    for (int index = 0; index < this.dataList.Count; ++index)
    {
      SkillInfoData data = this.dataList[index];
      // Two rows with the same id make Add throw, which stops the rest of the build.
      this.dataDict.Add(data.id, data);
    }
  }

  public SkillInfoData GetData(int id)
  {
    // A missing id never throws here; it falls through to the log and a null result.
    if (this.dataDict.ContainsKey(id))
      return this.dataDict[id];
    UnityEngine.Debug.Log("dataDict not Contains" + id + "Key");
    return null;
  }

  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  protected override object ConvertData(object go)
  {
    // Most fields keep their JSON key names, except speed, which is read from bulletSpeed. Float
    // fields parse the value's text, so both whole and decimal JSON numbers work. Int fields must
    // be boxed ints, action is unboxed straight to the enum, and string fields become null when
    // missing.
    Hashtable hashtable = go as Hashtable;
    return new SkillInfoData()
    {
      id = (int) hashtable["id"],
      itemId = hashtable["itemId"] as string,
      name = hashtable["name"] as string,
      modelDesaparecerTime = float.Parse(hashtable["modelDesaparecerTime"].ToString()),
      action = (EnumRoleAction) hashtable["action"],
      effect_openfire = hashtable["effect_openfire"] as string,
      effect_bullet = hashtable["effect_bullet"] as string,
      effect_behit = hashtable["effect_behit"] as string,
      muzzle_tx001 = hashtable["muzzle_tx001"] as string,
      coolDown = float.Parse(hashtable["coolDown"].ToString()),
      atkRange = (int) hashtable["atkRange"],
      atkRangeVar = (int) hashtable["atkRangeVar"],
      count = (int) hashtable["count"],
      cdTime = float.Parse(hashtable["cdTime"].ToString()),
      atkDistance = (int) hashtable["atkDistance"],
      isCombo = (int) hashtable["isCombo"],
      atk = hashtable["atk"] as string,
      speed = float.Parse(hashtable["bulletSpeed"].ToString()),
      bulletAccelerate = float.Parse(hashtable["bulletAccelerate"].ToString()),
      bulletFinalSpeed = float.Parse(hashtable["bulletFinalSpeed"].ToString()),
      bulletSfx = hashtable["bulletSfx"] as string,
      bulletHitSfx = hashtable["bulletHitSfx"] as string,
      bulletTrajectorySfx = hashtable["bulletTrajectorySfx"] as string,
      buffID = hashtable["buffID"] as string,
      buffTakeEffect = hashtable["buffTakeEffect"] as string
    };
  }
}
