/*
 * Keeps the buff rows plus a dictionary by buff id. InitData must run after loading to fill it,
 * and GetData logs and returns null for ids the dictionary lacks.
 */
using System.Collections;
using System.Collections.Generic;

public class SkillBuffDataList : AssetData<SkillBuffData>
{
  public Dictionary<int, SkillBuffData> dataDict = new Dictionary<int, SkillBuffData>();

  public void InitData()
  {
    this.dataDict.Clear();
    for (int index = 0; index < this.dataList.Count; ++index)
    {
      SkillBuffData data = this.dataList[index];
      // A repeated buff id makes Add throw.
      this.dataDict.Add(data.id, data);
    }
  }

  public SkillBuffData GetData(int id)
  {
    if (this.dataDict.ContainsKey(id))
      return this.dataDict[id];
    UnityEngine.Debug.Log("dataDict not Contains" + id + "Key");
    return null;
  }

  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  protected override object ConvertData(object go)
  {
    // The JSON keys buffID, buffType, buffTime, buffSuperposition and buffSuperpositionVar fill
    // fields with shorter names. The float values go through ToString and float.Parse, so any
    // boxed numeric type parses.
    Hashtable hashtable = go as Hashtable;
    return new SkillBuffData()
    {
      id = (int) hashtable["buffID"],
      type = (int) hashtable["buffType"],
      varInt = (int) hashtable["varInt"],
      varFloat = float.Parse(hashtable["varFloat"].ToString()),
      time = float.Parse(hashtable["buffTime"].ToString()),
      superPos = (int) hashtable["buffSuperposition"],
      superPosVar = (int) hashtable["buffSuperpositionVar"],
      effectPath = hashtable["effectPath"] as string
    };
  }
}
