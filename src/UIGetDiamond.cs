/*
 * Store panel that lists diamond packs. On each enable it destroys the previous rows and builds
 * one UIDiamondItem per loaded store entry, passing itself and the entry's googleId. Start also
 * asks the payment SDK to query the inventory once.
 */
using ProtoCode;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EldaTec;
using Debug = UnityEngine.Debug;

public class UIGetDiamond : MonoBehaviour
{
    public GameObject itemPrefabDiamond;
    public GameObject MiddlePanelDiamond;

    private UIDiamondItem _currUseStoreItem;
    public List<UIDiamondItem> itemList = new List<UIDiamondItem>();

    void Start()
    {
        // Start runs once, after the first OnEnable, so the first set of rows is built before this
        // query is sent.
        U8SDKInterface.Instance.queryInventoryTable();
    }

    void OnEnable()
    {
        InitDataDiamond();
    }

    void Update()
    {

    }

    public void CloseOnClick()
    {
        Singleton<EldaTec.UIFrame.UIManagerN>.Instance.CloseUI(true);
    }

    public void InitDataDiamond()
    {
        ClearAllGridElements(MiddlePanelDiamond);
        itemList.Clear();

        foreach (DiamondInfoData data in Singleton<DataManager>.Instance.diamondInfoDataList.dataList)
        {
            UIDiamondItem diamondItem = UITools.AddChild(MiddlePanelDiamond.gameObject, itemPrefabDiamond).GetComponent<UIDiamondItem>();

            Debug.Log("itemId  =" + data.googleId);
            diamondItem.gameObject.SetActive(true);
            diamondItem.InitItem(this, data.googleId, data);
            itemList.Add(diamondItem);
        }
    }

    private void ClearAllGridElements(GameObject gameMiddlePanel)
	{
        // Destroy is deferred to the end of the frame, so childCount stays stable during this loop
        // and every old row is removed.
        for (int i = 0; i < gameMiddlePanel.transform.childCount; i++)
        {
            Destroy(gameMiddlePanel.transform.GetChild(i).gameObject);
        }
    }
}
