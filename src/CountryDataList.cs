/*
 * Maps a country code or a country name to a Photon region by scanning the rows in order. It also
 * builds CountryData rows from raw Hashtables. No lookup table is kept, so each call is a linear
 * search.
 */
using PureJson;
using System.Collections;
using EldaTec;
using UnityEngine;
 
public class CountryDataList : AssetData<CountryData>
{

    public EnumPhotonRegion GetPhotonRegionByCountryCode(string countryCode) {
        var dataCount = dataList.Count;
        for (int i = 0; i < dataCount; ++i) {
            if (dataList[i].countryCode == countryCode) {
                // The first matching row wins. The int is cast without checking that it is a
                // defined EnumPhotonRegion value.
                return (EnumPhotonRegion)dataList[i].continent;
            }         
        }
        // A code that matches no row falls back to Eu.
        return EnumPhotonRegion.Eu;
    }

    public EnumPhotonRegion GetPhotonRegionByCcountry(string countryName) {
        var dataCount = dataList.Count;
        for (int i = 0; i < dataCount; ++i) {
            if (dataList[i].country == countryName) {
                return (EnumPhotonRegion)dataList[i].continent;
            }
        }
        return EnumPhotonRegion.Eu;
    }

    public override void ParseRawManual(string jsonString) {
        base.ParseRawManual(jsonString);
    }

	protected override object ConvertData(object go)
	{
		Hashtable ht = go as Hashtable;
		CountryData itemInfo = new CountryData ();
		itemInfo.id = (int)ht ["id"];
		itemInfo.country = ht ["country"] as string;
		itemInfo.countryCode = ht ["countryCode"] as string;
		// The JSON key "server" supplies the continent value.
		itemInfo.continent = (int)ht ["server"];

		return itemInfo;
	}
}
