using System.Collections;

/// <summary>
/// Shop listing table.
/// </summary>
public class ShopInfoDataList : AssetData<ShopInfoData>
{
  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  protected override object ConvertData(object go)
  {
    Hashtable hashtable = go as Hashtable;
    return (object) new ShopInfoData()
    {
      id = (int) hashtable[(object) "id"],
      itemID = hashtable[(object) "item_id"] as string,
      type = (int) hashtable[(object) "type"],
      price = (int) hashtable[(object) "price"]
    };
  }
}
