/*
 * Holds product records, with prices kept as strings, and builds a lookup by product ID from the
 * inherited data list when InitData runs.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Item
{
    public string productId;
    public string type;
    public string price;
    public string price_amount_micros;
    public string price_currency_code;
    public string title;
    public string description;
}

public class QueryItemData : AssetData<Item>
{

    public Dictionary<string, Item> itemDict = new Dictionary<string, Item>();

    public QueryItemData()
    {
    }
    public void InitData()
    {
        itemDict.Clear();
        for (int i = 0; i < dataList.Count; i++)
        {
            Item item =  dataList[i];
            // Dictionary.Add throws on a duplicate or null productId, so each ID in the list must
            // be unique and set.
            itemDict.Add(item.productId, item);
        }
    }
}
