/*
 * Holds hero rows, indexes them by itemID in heroDict, and builds HeroData from raw Hashtable
 * rows. InitData has to run before GetData; a missing id logs a message and returns null.
 */
using System.Collections.Generic;
using EldaTec;
using PureJson;
using System.Collections;
using UnityEngine;

public class HeroDataList : AssetData<HeroData>
{
	public Dictionary<string, HeroData> heroDict = new Dictionary<string, HeroData>();

	//----------
	public void InitData()
	{
		heroDict.Clear();
		for(int i = 0; i<dataList.Count; i++)
		{
			HeroData heroItem = dataList[i];
			// Add throws on a repeated or null itemID.
			heroDict.Add(heroItem.itemID, heroItem);
		}
	}

	public HeroData GetData(string id)
	{
		if(heroDict.ContainsKey(id))
		{
			return heroDict[id];
		}
		Debug.Log("[HeroDataList] GetData dataDict not Contains"+ id + "Key");
		return null;
	}

	public override void ParseRawManual(string jsonString){
		base.ParseRawManual(jsonString);
	}

	protected override object ConvertData(object go)
	{
		Hashtable ht = go as Hashtable;
		HeroData heroData = new HeroData ();

		heroData.itemID =  ht ["itemID"] as string;
		// quality and needMaterialCount have to be boxed ints; any other numeric type throws
		// InvalidCastException.
		heroData.quality = (int)ht ["quality"];
		heroData.needMaterial = ht ["needMaterial"] as string;
		heroData.needMaterialCount = (int)ht ["needMaterialCount"];


		return heroData;
	}
}
