/*
 * Describes the gold-for-diamonds offers. ConvertData turns one parsed JSON row into a
 * GoldInfoData, and InitData indexes the rows by id in itemDict, which the gold shop items read.
 */
using System.Collections.Generic;
using EldaTec;

public class GoldInfoDataList : AssetData<GoldInfoData>
{
    public Dictionary<int, GoldInfoData> itemDict = new Dictionary<int, GoldInfoData>();

    /// <summary>
    /// Clears first so a repeat call rebuilds the index; Dictionary.Add throws on a duplicate id.
    /// </summary>
    public void InitData()
    {
        itemDict.Clear();
        for (int i = 0; i < dataList.Count; i++)
        {
            GoldInfoData data1 = dataList[i];
            itemDict.Add(data1.id, data1);
        }
    }

    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

    //给基类实现
    protected override object ConvertData(object go)
    {
        // The (int) casts unbox, so each number must be boxed as int. The JSON keys icon and
        // costDiamond differ from the field names.
        var go_data = go as System.Collections.Hashtable;
        return new GoldInfoData
        {
            id = (int)go_data["id"],
            iconPath = go_data["icon"] as string,
            costDiamondCount = (int)go_data["costDiamond"],
            name = go_data["name"] as string,
            getMoney = (int)go_data["getMoney"],

        };
    }

}

[System.Serializable]
[DataFromJson(typeof(GoldInfoDataList),
     jsonPath = "Assets/Data/Raw/buyMoney.json",
     assetPath = "Assets/Data/BuyMoney.asset"
 )]
public class GoldInfoData
{
    public int id;
    public string iconPath;
    public int costDiamondCount;
    public string name;
    public int getMoney;
}
