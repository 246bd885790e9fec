/*
 * Row type for items. It holds the item's enum type and quality, subtype, display text, icon and
 * model names, stack size, price, a UI path and the fields var1 to var3. It is tied to item.json
 * and Item.asset.
 */
using System;
using EldaTec;


[EditorDataDirJsonAttribute("Assets/Data/Item", typeof(ItemDataList), @"Assets/Data/Raw/item.json")]
[Serializable]
[DataFromJsonAttribute(typeof(ItemDataList), jsonPath = "Assets/Data/Raw/item.json", assetPath = "Assets/Data/Item.asset")]
public class ItemData
{
	public string id;
	public EnumItemType type;
	public int subType;
	public string pos;
	public string name;
	public string desc;
	public bool isShowInBag;
	public EnumItemQuality quality;
	public string icon;
	public string model;
	public string model_women;
	public string modelItem;
	public int stack;
	public int var1;
	public string var2;
	public int var3;
	public int price;
    public string uiPath;
}
