/*
 * Keeps named global settings as typed rows and serves them by name. InitMap or Reset indexes
 * dataList into _map by name, and both HasConfigDefine and getConfig read only _map, so indexing
 * has to follow loading. InitHotData replaces the rows with those of a GlobalConfig asset in an
 * AssetBundle, then re-indexes.
 */
using System;
using System.Collections.Generic;
using EldaTec;
using System.Collections;
using UnityEngine;

[EditorDataDirJsonAttribute("Assets/Data/Config", typeof(GlobalConfig), @"Assets/Data/Raw/global_config.json")]
[Serializable]

[DataFromJsonAttribute(typeof(GlobalConfig), jsonPath = "Assets/Data/Raw/global_config.json",assetPath = "Assets/Data/GlobalConfig.asset")]
public class GlobalConfigData
{
	public string name;
	public string type;
	public int intValue;
	public float floatValue;
	public int boolValue;
	public string stringValue;

}

//客户端更新到 Stream的cs map表；
public class GlobalConfig: AssetData<GlobalConfigData>
{
	public Dictionary<string, GlobalConfigData> _map = new Dictionary<string, GlobalConfigData>();

	public bool HasConfigDefine(string name){
		return _map.ContainsKey (name);
	}



	//----------------------
	public void InitMap()
	{
		_map.Clear ();
		foreach (var g in dataList) {
			// Add throws on a repeated name, so setting names must be unique.
			_map.Add (g.name, g);
		}
	}

	public  void InitHotData(AssetBundle assetBundle)
	{


		if (assetBundle.Contains("GlobalConfig.asset"))
		{
			UnityEngine.Object config = assetBundle.LoadAsset("GlobalConfig.asset");
			GlobalConfig globalConfiglist = config as GlobalConfig;

			// The loaded asset has to be a GlobalConfig, because the current rows are cleared
			// before its rows are read.
			dataList.Clear();

			dataList.AddRange(globalConfiglist.dataList);
			InitMap ();

		}

	}


	public void Reset()
	{
		_map.Clear();
		InitMap ();
	}

	public override void ParseRawManual(string jsonString){
		base.ParseRawManual(jsonString);
	}

	protected override object ConvertData(object go)
	{
		Hashtable ht = go as Hashtable;
		GlobalConfigData globalConfigData = new GlobalConfigData ();

		globalConfigData.name = ht ["name"] as string;
		globalConfigData.type = ht ["type"] as string;
		globalConfigData.intValue = (int)ht ["intValue"];

		// Going through ToString lets any boxed number, such as an int 2 or a double 0.5, become a
		// float.
		globalConfigData.floatValue = float.Parse( ht ["floatValue"].ToString());
		globalConfigData.boolValue = (int)ht ["boolValue"];
		globalConfigData.stringValue = ht ["stringValue"] as string;

		return globalConfigData;
	}


	
	public object getConfig(string name)
	{
		if (!_map.ContainsKey (name)) {
			Debug.LogError (name);
			return null;
		}
		GlobalConfigData data = _map [name];
		if (data.type == "int") {
			return data.intValue;
		}
		if (data.type == "string") {
			return data.stringValue;
		}
		if (data.type == "bool") {
			// Only 1 counts as true; for example, boolValue 2 returns false.
			return data.boolValue == 1;
		}

		if (data.type == "float") {
			
			return data.floatValue;
		}
			
		// A type other than int, string, bool or float returns null, the same as a missing name.
		return null;
	}
}
