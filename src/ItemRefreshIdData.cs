/*
 * One refresh entry keyed by EnumRefreshID: group and weight are parallel arrays of length size,
 * pairing group ids with weights.
 */
using System;
using EldaTec;

[EditorDataDirJsonAttribute("Assets/Data/ItemRefreshId", typeof(ItemRefreshIdList), @"Assets/Data/Raw/item_refresh.json")]
[Serializable]
[DataFromJsonAttribute(typeof(ItemRefreshIdList), jsonPath = "Assets/Data/Raw/item_refresh.json", assetPath = "Assets/Data/ItemRefreshId.asset")]
public class ItemRefreshIdData
{
	public EnumRefreshID id;	//id
	public int size;
	public string[] group;
	public int[] weight;
}
