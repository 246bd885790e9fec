/*
 * Finds skill level-up rows by string id with a linear scan, and builds each row from a parsed
 * JSON table.
 */
using System.Collections;

public class SkillLevelUpList : AssetData<SkillLevelUpData>
{
  public SkillLevelUpData GetSkillLevelDataById(string id)
  {
    for (int index = 0; index < this.dataList.Count; ++index)
    {
      // The id is compared as a string with ==, so the text must match exactly; the first matching
      // row is returned, or null if none matches.
      if (this.dataList[index].id == id)
        return this.dataList[index];
    }
    return null;
  }

  /// <summary>
  /// Only forwards to the base parser.
  /// </summary>
  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  protected override object ConvertData(object go)
  {
    // Only id is read as a string; the other five values must be boxed ints or the cast throws.
    Hashtable hashtable = go as Hashtable;
    return new SkillLevelUpData()
    {
      id = hashtable["id"] as string,
      level = (int) hashtable["level"],
      atkRange = (int) hashtable["atkRange"],
      atk = (int) hashtable["atk"],
      atkSpeed = (int) hashtable["atkSpeed"],
      atkDistance = (int) hashtable["atkDistance"]
    };
  }
}
