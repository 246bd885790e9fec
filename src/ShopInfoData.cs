/*
 * Holds one shop entry: an id, an item id string, a type and a price.
 */
using System;

[DataFromJson(typeof (ShopInfoDataList), jsonPath = "Assets/Data/Raw/shop.json", assetPath = "Assets/Data/Shop.asset")]
[Serializable]
public class ShopInfoData
{
  public int id;
  public string itemID;
  public int type;
  public int price;
}
