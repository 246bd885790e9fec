/*
 * Holds the box rows in the inherited dataList and indexes them by id. ConvertData turns one raw
 * row, given as a Hashtable, into a BoxData. InitData has to run before GetData, which reads only
 * the dictionary.
 */
using System.Collections.Generic;
using EldaTec;
using PureJson;
using System.Collections;
using UnityEngine;

public class BoxDataList : AssetData<BoxData>
{

	public Dictionary<int, BoxData> boxDict = new Dictionary<int, BoxData>();

	//----------

	public void InitData()
	{
		boxDict.Clear();
		for(int i = 0; i<dataList.Count; i++)
		{
			BoxData boxData = dataList[i];
			// Dictionary.Add throws on a repeated id, so every id in the data must be unique.
			boxDict.Add(boxData.id, boxData);
		}

	}

	public BoxData GetData(int id)
	{
		if(boxDict.ContainsKey(id))
		{
			return boxDict[id];
		}
		Debug.Log("dataDict not Contains"+ id + "Key");
		return null;
	}

	public override void ParseRawManual(string jsonString){
		base.ParseRawManual(jsonString);
	}

	protected override object ConvertData(object go)
	{
		Hashtable ht = go as Hashtable;
		BoxData boxInfo = new BoxData ();

		// The id has to be a boxed int, or the cast throws. The JSON keys "des" and "desHelp" fill
		// desc and tipsDesc.
		boxInfo.id =  (int)ht ["id"];
		boxInfo.name = ht ["name"] as string;
		boxInfo.desc = ht ["des"] as string;
		boxInfo.tipsDesc = ht ["desHelp"] as string;
		boxInfo.icon = ht ["icon"] as string;

		return boxInfo;
	}

}
