/*
 * Keeps the player level rows plus a dictionary keyed by level; InitData must run after the rows
 * are loaded, and GetData logs and returns null for a level that is not present.
 */
using System.Collections;
using System.Collections.Generic;

public class PlayerLevelDataList : AssetData<PlayerLevelData>
{
  public Dictionary<int, PlayerLevelData> dataDict = new Dictionary<int, PlayerLevelData>();

  public void InitData()
  {
    this.dataDict.Clear();
    for (int index = 0; index < this.dataList.Count; ++index)
    {
      PlayerLevelData data = this.dataList[index];
      // Add throws on a repeated level, so each row's level must be unique.
      this.dataDict.Add(data.level, data);
    }
  }

  public PlayerLevelData GetData(int id)
  {
    if (this.dataDict.ContainsKey(id))
      return this.dataDict[id];
    UnityEngine.Debug.Log("[PlayerLevelData] Key not found" + id);
    return null;
  }

  /// <summary>
  /// Only forwards to the base parser.
  /// </summary>
  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  protected override object ConvertData(object obj)
  {
    // The level comes from the JSON "id" key and expMax from "exp"; both must be boxed ints or the
    // cast throws.
    Hashtable hashtable = obj as Hashtable;
    return new PlayerLevelData()
    {
      level = (int) hashtable["id"],
      expMax = (int) hashtable["exp"]
    };
  }
}
