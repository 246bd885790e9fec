/*
 * Builds ItemRefreshGroupData rows from flat Hashtable rows and indexes them by groupId. InitData
 * has to run before itemRefreshGroupDict is read.
 */
using System.Collections.Generic;
using EldaTec;
using PureJson;
using System.Collections;
using UnityEngine;

public class ItemRefreshGroupList : AssetData<ItemRefreshGroupData>
{
	public Dictionary<string, ItemRefreshGroupData> itemRefreshGroupDict = new Dictionary<string, ItemRefreshGroupData>();

	//----------
	public void InitData()
	{
		itemRefreshGroupDict.Clear();
		for(int i = 0; i<dataList.Count; i++)
		{
			ItemRefreshGroupData itemRefreshGroupData = dataList[i];
			// A repeated groupId is skipped here, so the first row with that id is kept.
			if(!itemRefreshGroupDict.ContainsKey(itemRefreshGroupData.groupId))
			{
				itemRefreshGroupDict.Add(itemRefreshGroupData.groupId, itemRefreshGroupData);
			}
		}
	}

	public override void ParseRawManual(string jsonString){
		base.ParseRawManual(jsonString);
	}

	protected override object ConvertData(object go)
	{
		Hashtable ht = go as Hashtable;
		ItemRefreshGroupData itemInfo = new ItemRefreshGroupData ();

		itemInfo.groupId = ht ["groupId"] as string;
		itemInfo.size = (int)ht ["size"];

		itemInfo.item = new string[itemInfo.size];
		itemInfo.weight = new int[itemInfo.size];
		// Keys are numbered from 1. With size 2, the row reads item1, weight1, item2 and weight2
		// into indexes 0 and 1. A missing weight key throws on the int cast.
		for (int i = 0; i < itemInfo.size; ++i) {
			itemInfo.item[i] = ht ["item" + (i + 1)] as string;
			itemInfo.weight [i] = (int)ht ["weight" + (i + 1)];
		}

		return itemInfo;
	}
}
