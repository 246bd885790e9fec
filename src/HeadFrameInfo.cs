/*
 * One slot in the head-frame grid of UIChangeHeadFrame. InitHeadInfo loads the frame sprite from
 * the slot's item id and the head sprite from the player's current head icon, and it greys the
 * slot when the panel's headInfoDict lacks that id. The id "none" marks a placeholder: its frame
 * stays hidden and a click shows the developing message, while a click on any other slot passes
 * its id to SetCurChooseHeadInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using EldaTec;

public class HeadFrameInfo : MonoBehaviour
{
	public Image headIcon;

	public Image headFrame;

	private string _itemID;

	private UIChangeHeadFrame _changeHeadFrame;

	public Material UGUI_GARY;

	private void Start()
	{
	}

	public void SetGrayColor()
	{
		this.GetComponent<Image>().material = this.UGUI_GARY;
		this.headIcon.material = this.UGUI_GARY;
		this.headFrame.material = this.UGUI_GARY;
	}

	public void InitHeadInfo(UIChangeHeadFrame changeHeadFrame, string id)
	{
		this._changeHeadFrame = changeHeadFrame;
		this._itemID = id;
		if (this._itemID != "none")
		{
			this.headFrame.gameObject.SetActive(true);
			this.headFrame.sprite = (Resources.Load(Singleton<DataManager>.Instance.itemDataList.GetData(id).icon, typeof(Sprite)) as Sprite);
			this.headIcon.sprite = (Resources.Load(Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headIcon).icon, typeof(Sprite)) as Sprite);
			if (!this._changeHeadFrame.headInfoDict.ContainsKey(id))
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
			this._changeHeadFrame.SetCurChooseHeadInfo(this._itemID);
		}
		else
		{
			Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_DES_DEVELOPING"), MB_TYPE.MB_SCALE_TEXT, 1.3f);
		}
	}
}
