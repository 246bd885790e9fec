/*
 * Row type for countries: a name, a country code and an integer continent that CountryDataList
 * casts to EnumPhotonRegion.
 */
using System;
using EldaTec;

[EditorDataDirJsonAttribute("Assets/Data/Country", typeof(CountryDataList), @"Assets/Data/Raw/country.json")]
[Serializable]
[DataFromJsonAttribute(typeof(CountryDataList), jsonPath = "Assets/Data/Raw/country.json", assetPath = "Assets/Data/Country.asset")]
public class CountryData
{
	public int id;
	public string country;
	public string countryCode;
	public int continent;
}
