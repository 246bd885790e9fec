/*
 * A map cell that also keeps an item JSON string, set by InitBoxMapCellData after the base cell
 * data.
 */
using UnityEngine;

public class BoxMapCell : MapCell
{
    public string itemJson;
    void Start()
    {
    }

    public void InitBoxMapCellData(ItemData _itemData, int _id, int _num, string _item_json)
    {
        // The base call gets no JSON, so the inherited subItemJson is null and the string lives
        // only in itemJson.
        InitCellData(_itemData, _id, _num);
        itemJson = _item_json;
    }

    void Update()
    {
    }
}
