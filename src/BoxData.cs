/*
 * Row type for box entries, tied to the raw box JSON file and the Box asset it fills.
 */
using System;
using EldaTec;

[Serializable]
[DataFromJsonAttribute(typeof(BoxDataList), jsonPath = "Assets/Data/Raw/box.json", assetPath = "Assets/Data/Box.asset")]
public class BoxData
{
	public int id;
	public string name;
	public string desc;
	public string tipsDesc;
	public string icon;
}
