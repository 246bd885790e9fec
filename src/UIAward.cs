using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EldaTec;

/// <summary>
/// Reward pop-up: one row per item gained, with the item's icon and "X" count. UIMessageBox keeps
/// one and reuses it.
/// </summary>
public class UIAward : MonoBehaviour
{
    /// <summary>
    /// A row with an Image (icon) and a Text (count) among its children.
    /// </summary>
    public GameObject itemPrefab;
    public GameObject grid;

    /// <summary>
    /// Replaces the rows; an item id missing from item.json keeps the row's own icon.
    /// </summary>
    public void InitData(List<AwardItemData> list)
    {
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            Destroy(grid.transform.GetChild(i).gameObject);
        }
        foreach (AwardItemData data in list)
        {
            GameObject item = UITools.AddChild(grid, itemPrefab);
            item.SetActive(true);
            ItemData itemData = Singleton<DataManager>.Instance.itemDataList.GetData(data.itemID);
            if (itemData != null)
            {
                item.GetComponentInChildren<Image>().sprite = Resources.Load(itemData.icon, typeof(Sprite)) as Sprite;
            }
            item.GetComponentInChildren<Text>().text = "X" + data.num.ToString();
        }
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}
