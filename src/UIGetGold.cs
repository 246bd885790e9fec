/*
 * Shows a popup for a gained amount of gold or diamonds. InitData picks the icon and localized
 * title from the key, writes the amount and keeps the callback; OkOnClick hides the shared
 * background canvas, removes the popup and reports the OK button to that callback once.
 */
using UnityEngine;
using UnityEngine.UI;
using ProtoCode;
using EldaTec;

public class UIGetGold : MonoBehaviour 
{
	/// <summary>
	///  显示金币获得的界面
	/// </summary>

	public Text goldLabel;
    public UIMessageBox.OnClickCallback buttonClicked;
    public Image icon;
	public Text titleText;
    // Use this for initialization
    void Start () {
	
	}

	public void InitData(EnumPlayerPropKey key, int gold, UIMessageBox.OnClickCallback callback)
	{
		// Keys other than Sc and Hc keep the prefab's existing icon and title.
		if (key == EnumPlayerPropKey.Sc) {
			icon.sprite = Resources.Load("UI/ugui/GetRewards/icon_get_gold", typeof(Sprite)) as Sprite;
			titleText.text = Localization.Get("IDS_DES_OBTAIN_GOLD");
		} else if (key == EnumPlayerPropKey.Hc) {
			icon.sprite = Resources.Load("UI/ugui/GetRewards/icon_get_diamond", typeof(Sprite)) as Sprite;
			icon.SetNativeSize();
			titleText.text = Localization.Get("IDS_DES_GET_DIAMOND");
		}
		// A gold value of 250 shows as X250.
		goldLabel.text = "X" + gold.ToString();
        buttonClicked = callback;
    }

    public void OkOnClick()
    {
		Singleton<UIMessageBox>.Instance.getGoldBGCanvas.SetActive(false);
        // Destroy is deferred to the end of the frame, so the callback below still runs.
        Destroy(gameObject);
        if (buttonClicked != null)
        {
            buttonClicked(ID_BUTTON.ID_OK);
        }
        buttonClicked = null;
    }
    // Update is called once per frame
    void Update () {
	
	}
}
