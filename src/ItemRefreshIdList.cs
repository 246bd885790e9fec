/*
 * Builds ItemRefreshIdData rows from flat Hashtable rows and indexes them by EnumRefreshID.
 * InitData has to run before itemRefreshIdDict is read.
 */
using System.Collections.Generic;
using EldaTec;
using PureJson;
using System.Collections;
using UnityEngine;

public class ItemRefreshIdList : AssetData<ItemRefreshIdData>
{
	public Dictionary<EnumRefreshID, ItemRefreshIdData> itemRefreshIdDict = new Dictionary<EnumRefreshID, ItemRefreshIdData>();

	//----------
	public void InitData()
	{
		itemRefreshIdDict.Clear();
		for(int i = 0; i<dataList.Count; i++)
		{
			ItemRefreshIdData itemRefreshIdData = dataList[i];
			// A repeated id throws here, unlike ItemRefreshGroupList, which keeps the first row.
			itemRefreshIdDict.Add(itemRefreshIdData.id, itemRefreshIdData);
		}
	}

	public override void ParseRawManual(string jsonString){
		base.ParseRawManual(jsonString);
	}

	protected override object ConvertData(object go)
	{
		Hashtable ht = go as Hashtable;
		ItemRefreshIdData itemInfo = new ItemRefreshIdData ();

		// The boxed id has to match the enum's underlying type, or the unboxing cast throws.
		itemInfo.id = (EnumRefreshID)ht ["id"];
		itemInfo.size = (int)ht ["size"];

		itemInfo.group = new string[itemInfo.size];
		itemInfo.weight = new int[itemInfo.size];
		// Keys run from group1 and weight1 up to the group and weight keys numbered size.
		for (int i = 0; i < itemInfo.size; ++i) {
			itemInfo.group[i] = ht ["group" + (i + 1)] as string;
			itemInfo.weight [i] = (int)ht ["weight" + (i + 1)];
		}

		return itemInfo;
	}
}
