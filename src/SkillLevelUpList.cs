using System.Collections;

/// <summary>
/// Skill level-up rows looked up by string id.
/// </summary>
public class SkillLevelUpList : AssetData<SkillLevelUpData>
{
  /// <summary>
  /// Linear search; the first row with this id wins, null if none.
  /// </summary>
  public SkillLevelUpData GetSkillLevelDataById(string id)
  {
    for (int index = 0; index < this.dataList.Count; ++index)
    {
      if (this.dataList[index].id == id)
        return this.dataList[index];
    }
    return (SkillLevelUpData) null;
  }

  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  protected override object ConvertData(object go)
  {
    Hashtable hashtable = go as Hashtable;
    return (object) new SkillLevelUpData()
    {
      id = hashtable[(object) "id"] as string,
      level = (int) hashtable[(object) "level"],
      atkRange = (int) hashtable[(object) "atkRange"],
      atk = (int) hashtable[(object) "atk"],
      atkSpeed = (int) hashtable[(object) "atkSpeed"],
      atkDistance = (int) hashtable[(object) "atkDistance"]
    };
  }
}
