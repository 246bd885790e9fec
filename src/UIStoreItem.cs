/*
 * Shows one shop entry in the store list with its icon, name, hero material progress and equip
 * state, and forwards taps to the owning UIStore for detail, use or compose. InitItem must run
 * first, because the handlers and SetItemState read the store, id and shop data it keeps.
 */
using EldaTec;
using UnityEngine;
using UnityEngine.UI;

public class UIStoreItem : MonoBehaviour
{
    public Image icon;
    public Text nameText;

    public GameObject btnYes;
    public GameObject btnNo;
    public GameObject itemInfo;
    public GameObject btnCompose;

    public Image costValueIcon;
    public Text costValueText;
    public Image barImg;

    public ShopInfoData shopInfoData;
    private UIStore _uiStore;
    /// <summary>
    /// An id of -1 marks an empty slot: no shop data is kept, the name is hidden, and a tap only
    /// shows a notice.
    /// </summary>
    public int id;

	void Start ()
    {
    }
	
    public void YesOnClick()
    {
    }

    public void NoOnClick()
    {
        // The store performs the use; this cell only passes itself.
        _uiStore.UseItem(this);
    }

    public void ComposeOnClick()
    {
        _uiStore.ComposeItem(this);
    }

    public void ItemOnClick()
    {
        if (id != -1)
        {
            _uiStore.ShowStoreDialog(this, id, shopInfoData);
        }
        else
        {
            Singleton<UIMessageBox>.Instance.ShowMessageContent(EldaTec.Localization.Get("IDS_DES_DEVELOPING"), MB_TYPE.MB_SCALE_TEXT, 1.3f);
        }
    }

    public void InitItem(UIStore target, int id, ShopInfoData data)
    {
        _uiStore = target;

        this.id = id;
        if (id != -1)
        {
            shopInfoData = data;
            icon.sprite = Resources.Load(Singleton<DataManager>.Instance.itemDataList.GetData(data.itemID).icon, typeof(Sprite)) as Sprite;
            nameText.text = EldaTec.Localization.Get(Singleton<DataManager>.Instance.itemDataList.GetData(shopInfoData.itemID).name);
            icon.SetNativeSize();
            if (Singleton<DataManager>.Instance.itemDataList.GetData(data.itemID).type == EnumItemType.Hero)
            {
                HeroData hd = Singleton<DataManager>.Instance.heroDataList.GetData(data.itemID);

                if (PlayerData.Instance.itemDict.ContainsKey(hd.needMaterial))
                {
                    costValueText.text = PlayerData.Instance.itemDict[hd.needMaterial].itemCount + "/" + hd.needMaterialCount;
                    // Bar fill is owned material over needed material; for example, 3 of 12 gives
                    // 0.25.
                    barImg.fillAmount = PlayerData.Instance.itemDict[hd.needMaterial].itemCount * 1f / hd.needMaterialCount;
                    // With enough material, the compose button replaces the info block.
                    if (PlayerData.Instance.itemDict[hd.needMaterial].itemCount >= hd.needMaterialCount)
                    {
                        btnCompose.gameObject.SetActive(true);
                        itemInfo.SetActive(false);
                    }
                    else
                    {
                        btnCompose.gameObject.SetActive(false);
                        itemInfo.SetActive(true);
                    }
                }
                else
                {
                    costValueText.text = "0/" + hd.needMaterialCount;
                    barImg.fillAmount = 0f;
                    itemInfo.SetActive(true);
                }
            }
            // Runs after the hero setup, so for an owned item it overrides the compose and info
            // visibility chosen above.
            SetItemState();
        }
        else
        {
            nameText.gameObject.SetActive(false);
        }
    }

    public void SetItemState()
    {
        if (PlayerData.Instance.itemDict.ContainsKey(shopInfoData.itemID))// 存在已拥有的物品
        {
            btnCompose.SetActive(false);
            // Equipped means itemType 1 and matching the player's current model; if either is
            // missing, the use button shows instead.
            if (PlayerData.Instance.itemDict[shopInfoData.itemID].itemType == 1 && PlayerData.Instance.role_mine.modelID == shopInfoData.itemID)
            {
                itemInfo.SetActive(false);
                btnYes.SetActive(true);
                btnNo.SetActive(false);
            }
            else
            {
                itemInfo.SetActive(false);
                btnYes.SetActive(false);
                btnNo.SetActive(true);
            }
        }
        else
        {
            // Unowned items keep the compose and info state that InitItem chose.
            btnYes.SetActive(false);
            btnNo.SetActive(false);
        }
    }
}
