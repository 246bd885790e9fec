/*
 * Keeps the portrait rows and a dictionary from item id string to row. Only InitData fills that
 * dictionary, so it stays empty until InitData runs after loading.
 */
using System.Collections;
using System.Collections.Generic;

public class PortraitDataList : AssetData<PortraitData>
{
  public Dictionary<string, PortraitData> portraitDict = new Dictionary<string, PortraitData>();

  public void InitData()
  {
    this.portraitDict.Clear();
    for (int index = 0; index < this.dataList.Count; ++index)
    {
      PortraitData data = this.dataList[index];
      // Add throws on a duplicate item id, and also on a null one when a JSON row has no itemId.
      this.portraitDict.Add(data.itemID, data);
    }
  }

  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  protected override object ConvertData(object go)
  {
    // The JSON key is "itemId" while the field is itemID. String values use as, so a missing value
    // becomes null instead of throwing.
    Hashtable hashtable = go as Hashtable;
    return new PortraitData()
    {
      id = (int) hashtable["id"],
      itemID = hashtable["itemId"] as string,
      type = (int) hashtable["type"],
      order = (int) hashtable["order"],
      getway = (int) hashtable["getway"],
      getWayVar = hashtable["getWayVar"] as string
    };
  }
}
