/*
 * Row type for heroes, keyed by a string itemID, with a quality and the material id and count it
 * needs.
 */
using System;
using EldaTec;


[EditorDataDirJsonAttribute("Assets/Data/Hero", typeof(HeroDataList), @"Assets/Data/Raw/hero.json")]
[Serializable]
[DataFromJsonAttribute(typeof(HeroDataList), jsonPath = "Assets/Data/Raw/hero.json", assetPath = "Assets/Data/Hero.asset")]
public class HeroData
{
	public string itemID;
	public int quality;
	public string needMaterial;
	public int needMaterialCount;
}
