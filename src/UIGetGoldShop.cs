/*
 * Fills the gold shop panel with one UIGoldItem per row of the gold offer table, in table order.
 * While enabled, it plays the gain animation whenever PlayerData reports a gold change.
 */
using ProtoCode;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EldaTec;

public class UIGetGoldShop : MonoBehaviour
{
    public GameObject MiddlePanelGold;
    public GameObject itemPrefabGold;
    private UIGoldItem _currGoldStoreItem;

    public List <UIGoldItem> itemGoldList =  new List<UIGoldItem> ();

    void Start()
    {
        InitDataGold();
    }

    void OnEnable()
    {
        PlayerData.Instance.OnRefreshPlayerGoldCallback += OnGoldChangeCallback;
    }

    void OnDisable()
    {
        PlayerData.Instance.OnRefreshPlayerGoldCallback -= OnGoldChangeCallback;
    }

    /// <summary>
    /// key is cast straight to EnumPlayerPropKey, so the callback's int must match that enum's
    /// values.
    /// </summary>
    void OnGoldChangeCallback(int key, int value)
    {
        Singleton<UIMessageBox>.Instance.PlayGetGold((EnumPlayerPropKey)key, value, null);
    }

    void Update()
    {
    }

    public void InitDataGold()
    {
        ClearAllGridElements(MiddlePanelGold);
        itemGoldList.Clear ();
        foreach (var data in Singleton<DataManager>.Instance.goldInfoDataList.dataList)
        {
            var storeItem = UITools.AddChild(MiddlePanelGold.gameObject, itemPrefabGold).GetComponent<UIGoldItem>();
            storeItem.gameObject.SetActive(true);
            storeItem.InitItem(this, data.id, data);
            itemGoldList.Add (storeItem);

        }
    }

    void ClearAllGridElements(GameObject gameMiddlePanel)
    {
        // Destroy takes effect at the end of the frame, so childCount stays the same during this
        // loop and every child is reached.
        for (int j = 0; j < gameMiddlePanel.transform.childCount; j++)
        {
            Destroy(gameMiddlePanel.transform.GetChild(j).gameObject);
        }
    }
}
