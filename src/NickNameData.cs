/*
 * Row type for nickname parts: an id, a sex value and English prefix, suffix and postfix strings,
 * tied to nickname.json and NickNameDataList.asset.
 */
using System;
using PureJson;
using EldaTec;


[EditorDataDirJsonAttribute("Assets/Data/NickName", typeof(NickNameDataList), @"Assets/Data/Raw/nickname.json")]
[Serializable]
[DataFromJsonAttribute(typeof(NickNameDataList), jsonPath = "Assets/Data/Raw/nickname.json", assetPath = "Assets/Data/NickNameDataList.asset")]
public class NickNameData
{
	public int id;
	public int sex;
	public string prefixEn;
	public string suffixEn;
	public string postfixEn;
}
