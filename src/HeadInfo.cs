/*
 * One slot in the UIChangeHead grid. InitHeadInfo loads the head sprite from the slot's item id
 * and the frame from the player's current head frame, and it greys the slot when the panel's
 * headInfoDict lacks the id.
 */
using UnityEngine;
using UnityEngine.UI;
using EldaTec;

public class HeadInfo : MonoBehaviour
{
	public Image headIcon;

	public Image headFrame;

	private string _itemID;

	private UIChangeHead _changeHead;

	public Material UGUI_GARY;

	private void Start()
	{
	}

	/// <summary>
	/// Greys this slot's own Image and both of its child images with the same material.
	/// </summary>
	public void SetGrayColor()
	{
		this.GetComponent<Image>().material = this.UGUI_GARY;
		this.headIcon.material = this.UGUI_GARY;
		this.headFrame.material = this.UGUI_GARY;
	}

	public void InitHeadInfo(UIChangeHead changeHead, string id)
	{
		this._changeHead = changeHead;
		this._itemID = id;
		// "none" is the placeholder slot that ends the grid: no sprites load for it, and clicking
		// it shows the developing message.
		if (this._itemID != "none")
		{
			this.headFrame.gameObject.SetActive(true);
			this.headFrame.sprite = (Resources.Load(Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headFrame).icon, typeof(Sprite)) as Sprite);
			this.headIcon.sprite = (Resources.Load(Singleton<DataManager>.Instance.itemDataList.GetData(this._itemID).icon, typeof(Sprite)) as Sprite);
			if (!this._changeHead.headInfoDict.ContainsKey(id))
			{
				this.SetGrayColor();
			}
		}
	}

	private void Update()
	{
	}

	public void OnClickHead()
	{
		if (this._itemID != "none")
		{
			this._changeHead.SetCurChooseHeadInfo(this._itemID);
		}
		else
		{
			Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_DES_DEVELOPING"), MB_TYPE.MB_SCALE_TEXT, 1.3f);
		}
	}
}
