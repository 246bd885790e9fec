using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Portrait table, looked up by item id string after InitData.
/// </summary>
public class PortraitDataList : AssetData<PortraitData>
{
  public Dictionary<string, PortraitData> portraitDict = new Dictionary<string, PortraitData>();

  /// <summary>
  /// A repeated or null itemId throws from Add.
  /// </summary>
  public void InitData()
  {
    this.portraitDict.Clear();
    for (int index = 0; index < this.dataList.Count; ++index)
    {
      PortraitData data = this.dataList[index];
      this.portraitDict.Add(data.itemID, data);
    }
  }

  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  protected override object ConvertData(object go)
  {
    Hashtable hashtable = go as Hashtable;
    return (object) new PortraitData()
    {
      id = (int) hashtable[(object) "id"],
      itemID = hashtable[(object) "itemId"] as string,
      type = (int) hashtable[(object) "type"],
      order = (int) hashtable[(object) "order"],
      getway = (int) hashtable[(object) "getway"],
      getWayVar = hashtable[(object) "getWayVar"] as string
    };
  }
}
