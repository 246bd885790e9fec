/*
 * Turns one parsed JSON record, held in a Hashtable, into a SignData entry for the AssetData base.
 */
using System.Collections;
using UnityEngine;

public class SignDataList : AssetData<SignData>
{
    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

    protected override object ConvertData(object go)
    {
        Hashtable json = go as Hashtable;
        // The "Type" key is capitalized, unlike the others, and each int cast throws if its key is
        // missing or holds a non-int value.
        SignData data = new SignData
        {
            id = (int)json["id"],
            type = (int)json["Type"],
            icon = json["icon"] as string,
            name = json["name"] as string,
            count = (int)json["count"],
            moneyType = (int)json["moneyType"],
        };
        return data;
    }
}
