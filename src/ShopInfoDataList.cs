/*
 * Loads shop rows and adds no lookup of its own.
 */
using System.Collections;

public class ShopInfoDataList : AssetData<ShopInfoData>
{
  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  protected override object ConvertData(object go)
  {
    // The item id comes from the "item_id" key and becomes null if absent; the int fields must be
    // boxed ints.
    Hashtable hashtable = go as Hashtable;
    return new ShopInfoData()
    {
      id = (int) hashtable["id"],
      itemID = hashtable["item_id"] as string,
      type = (int) hashtable["type"],
      price = (int) hashtable["price"]
    };
  }
}
