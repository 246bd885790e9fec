using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Skill buff table keyed by buff id after InitData.
/// </summary>
public class SkillBuffDataList : AssetData<SkillBuffData>
{
  public Dictionary<int, SkillBuffData> dataDict = new Dictionary<int, SkillBuffData>();

  /// <summary>
  /// A repeated buffID throws from Add.
  /// </summary>
  public void InitData()
  {
    this.dataDict.Clear();
    for (int index = 0; index < this.dataList.Count; ++index)
    {
      SkillBuffData data = this.dataList[index];
      this.dataDict.Add(data.id, data);
    }
  }

  /// <summary>
  /// Logs and returns null for an unknown buff.
  /// </summary>
  public SkillBuffData GetData(int id)
  {
    if (this.dataDict.ContainsKey(id))
      return this.dataDict[id];
    UnityEngine.Debug.Log((object) ("dataDict not Contains" + (object) id + "Key"));
    return (SkillBuffData) null;
  }

  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  protected override object ConvertData(object go)
  {
    Hashtable hashtable = go as Hashtable;
    return (object) new SkillBuffData()
    {
      id = (int) hashtable[(object) "buffID"],
      type = (int) hashtable[(object) "buffType"],
      varInt = (int) hashtable[(object) "varInt"],
      varFloat = float.Parse(hashtable[(object) "varFloat"].ToString()),
      time = float.Parse(hashtable[(object) "buffTime"].ToString()),
      superPos = (int) hashtable[(object) "buffSuperposition"],
      superPosVar = (int) hashtable[(object) "buffSuperpositionVar"],
      effectPath = hashtable[(object) "effectPath"] as string
    };
  }
}
