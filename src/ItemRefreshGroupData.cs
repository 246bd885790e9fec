/*
 * One item group: item and weight are parallel arrays of length size, so item[i] pairs with
 * weight[i].
 */
using System;
using EldaTec;

[EditorDataDirJsonAttribute("Assets/Data/ItemRefreshGroup", typeof(ItemRefreshGroupList), @"Assets/Data/Raw/item_refresh_group.json")]
[Serializable]
[DataFromJsonAttribute(typeof(ItemRefreshGroupList), jsonPath = "Assets/Data/Raw/item_refresh_group.json", assetPath = "Assets/Data/ItemRefreshGroup.asset")]
public class ItemRefreshGroupData
{
	public string groupId;	//道具组id
	public int size;
	public string[] item;
	public int[] weight;
}
