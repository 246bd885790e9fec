/*
 * Defines one diamond store entry and its list asset, which is filled from the JSON source named
 * in the attribute. InitData then indexes the loaded list by googleId so UI code can look entries
 * up by that key. InitData must run after the list is loaded and before any itemDict lookup.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;

[System.Serializable]
[DataFromJson(typeof(DiamondInfoDataList), jsonPath = "Assets/Data/Raw/store.json", assetPath = "Assets/Data/Store.asset")]
public class DiamondInfoData
{
    public string googleId;
    public string iconPath;
    public int diamondCount;
    public string name;
}

public class DiamondInfoDataList : AssetData<DiamondInfoData>
{
    public Dictionary<string, DiamondInfoData> itemDict = new Dictionary<string, DiamondInfoData>();

    public void InitData()
    {
        // Clearing first lets InitData run again after a reload without duplicate-key errors.
        itemDict.Clear();
        for (int i = 0; i < dataList.Count; i++)
        {
            DiamondInfoData data = dataList[i];
            // Dictionary.Add throws on a duplicate googleId, so each store entry needs a unique
            // id.
            itemDict.Add(data.googleId, data);
        }
    }

    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

    /// <summary>
    /// Maps one parsed JSON object, a Hashtable, to an entry. The diamondCount cast throws if the
    /// value is missing or is not boxed as an int.
    /// </summary>
    protected override object ConvertData(object go)
    {
        var data = go as Hashtable;
        return new DiamondInfoData
        {
            googleId = data["googleId"] as string,
            iconPath = data["iconPath"] as string,
            diamondCount = (int)(data["diamondCount"]),
            name = data["name"] as string
        };
    }
}
