/*
 * A market window with four tab panels and a gold and diamond display. Tab index 1 shows the box,
 * 2 the store, 3 the gold shop and 4 the diamond shop; selecting the current index again does
 * nothing. While enabled, it listens for player property refreshes so the balances stay current.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using EldaTec.UIFrame;

public class UIMarket : UIBase {
    /// <summary>
    /// 商城
    /// </summary>
    public UIStore uiStore;
    /// <summary>
    /// 百宝箱
    /// </summary>
    public UIBox uiBox;
    /// <summary>
    /// 获得金币
    /// </summary>
    public UIGetGoldShop uiGetGold;
    /// <summary>
    /// 获得钻石
    /// </summary>
    public UIGetDiamond uiGetDiamond;

    /// <summary>
    /// 显示金币
    /// </summary>
    public Text goldText;
    /// <summary>
    /// 显示钻石
    /// </summary>
    public Text diamondsText;
    /// <summary>
    /// 标签
    /// </summary>
    public List<Toggle> toggleList = new List<Toggle>();

    /// <summary>
    /// 当前标签
    /// </summary>
    public int index = 0;


    // Use this for initialization
    void Start () {
	
	}

    public void OnEnable() {
        PlayerData.Instance.OnRefreshPlayerPropCallback += OnRefreshPlayerProp;
        // Refreshes at once so the texts are right when the window opens.
        OnRefreshPlayerProp();
    }

    public void OnDisable() {
        PlayerData.Instance.OnRefreshPlayerPropCallback -= OnRefreshPlayerProp;
    }

    private void OnRefreshPlayerProp() {
        goldText.text = PlayerData.Instance.gold.ToString();
        diamondsText.text = PlayerData.Instance.diamonds.ToString();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClickIndexButton(int _index) {
        if(_index != index) {
            index = _index;
            // Each panel is active only for its own index, so an index outside 1 to 4 hides them
            // all.
            uiStore.gameObject.SetActive(_index == 2);
            uiBox.gameObject.SetActive(_index == 1);
            uiGetGold.gameObject.SetActive(_index == 3);
            uiGetDiamond.gameObject.SetActive(_index == 4);
        }
    }

    // 刷新数据
    public override void Refresh(object obj) {
        if (obj != null) {

            // obj must be a boxed int from 1 to 4. The toggle list is zero-based, so open type 2
            // turns on the second toggle and shows the store.
            int openType = (int)obj;
            toggleList[(openType -1)].isOn = true;
            OnClickIndexButton(openType);
        }
    }

    public void CloseOnClick() {
        UIManagerN.Instance.CloseUI(true);
    }
}
