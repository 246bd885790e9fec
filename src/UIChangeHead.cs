/*
 * Head-icon picker panel. Each time it is enabled it shows its hint, hides the detail view and
 * asks the server for the player's head icons. The reply fills headInfoDict with item id to state
 * and rebuilds the grid in rows of four HeadItem slots, whose clicks call back into
 * SetCurChooseHeadInfo. OnClickOK sends the chosen curItemID, and the reply stores it as the
 * player's head icon. Both reply handlers are registered in Awake and removed in OnDestroy, so
 * they stay attached while the panel is hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EldaTec;

public class UIChangeHead : MonoBehaviour
{
	public GameObject headInfo;

	public Text hintText;

	public GameObject grid;

	public Material UGUI_GARY;

	public Image headIcon;

	public Image headFrame;

	public Text nameText;

	public Text descText;

	/// <summary>
	/// Head icons the server reported, as item id to state. Ids missing here are drawn grey, and
	/// only state 1 counts as unlocked when the grid is sorted.
	/// </summary>
	public Dictionary<string, int> headInfoDict = new Dictionary<string, int>();

	public GameObject headItemPrefab;

	public string curItemID;

	private void Awake()
	{
		Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_GetHeadIconInfo, new Callback_NetMessage_Handle(this.CallBack_Protobuf_GetHeadInfo));
		Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_ChangeHeadIcon, new Callback_NetMessage_Handle(this.CallBack_Protobuf_ChangeHeadInfo));
	}

	private void Start()
	{
	}

	private void OnEnable()
	{
		this.hintText.gameObject.SetActive(true);
		this.headInfo.gameObject.SetActive(false);
		this.GetHeadData();
	}

	private void OnDestroy()
	{
		if (Singleton<MessageCenter>.Instance != null)
		{
			Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_GetHeadIconInfo, new Callback_NetMessage_Handle(this.CallBack_Protobuf_GetHeadInfo));
			Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_ChangeHeadIcon, new Callback_NetMessage_Handle(this.CallBack_Protobuf_ChangeHeadInfo));
		}
	}

	/// <summary>
	/// Fills the detail view from the item data; the frame shown is the player's current head
	/// frame, not the chosen item.
	/// </summary>
	private void SetCurHeadInfo(string id)
	{
		ItemData data = Singleton<DataManager>.Instance.itemDataList.GetData(id);
		this.nameText.text = Localization.Get(data.name);
		this.descText.text = Localization.Get(data.desc);
		this.headIcon.sprite = (Resources.Load(data.icon, typeof(Sprite)) as Sprite);
		this.headFrame.sprite = (Resources.Load(Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headFrame).icon, typeof(Sprite)) as Sprite);
		if (!this.headInfoDict.ContainsKey(id))
		{
			this.SetGrayColor();
		}
		else
		{
			this.RecoveryGrayColor();
		}
	}

	public void SetGrayColor()
	{
		this.headIcon.material = this.UGUI_GARY;
		this.headFrame.material = this.UGUI_GARY;
	}

	public void RecoveryGrayColor()
	{
		// A null material makes the Image use its default UI material, which undoes SetGrayColor.
		this.headIcon.material = null;
		this.headFrame.material = null;
	}

	private void GetHeadData()
	{
		Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
		ProtoCode.C2SGetHeadIconInfo tMsg = new ProtoCode.C2SGetHeadIconInfo();
		SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetHeadIconInfo, tMsg);
	}

	/// <summary>
	/// Rebuilds headInfoDict from scratch; Add throws on a repeated itemID in the reply.
	/// </summary>
	private void CallBack_Protobuf_GetHeadInfo(byte[] _msgData)
	{
		ProtoCode.S2CGetHeadIconInfo protoMsg = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CGetHeadIconInfo>(_msgData);
		this.headInfoDict.Clear();
		for (int i = 0; i < protoMsg.headIconInfos.Count; i++)
		{
			this.headInfoDict.Add(protoMsg.headIconInfos[i].itemID, protoMsg.headIconInfos[i].state);
		}
		this.InitData();
		Singleton<UIMessageBox>.Instance.StopLoadingMessage();
	}

	private void CallBack_Protobuf_ChangeHeadInfo(byte[] _msgData)
	{
		ProtoCode.S2CChangeHeadIcon protoMsg = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CChangeHeadIcon>(_msgData);
		// Takes curItemID as the new head icon once the reply arrives.
		PlayerData.Instance.role_mine.headIcon = this.curItemID;
		Singleton<UIMessageBox>.Instance.StopLoadingMessage();
		Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_NAME_AlTER_SUCCESS"), MB_TYPE.MB_SCALE_TEXT, 1.3f);
	}

	private void ClearAllGridElements()
	{
		// Destroy runs at the end of the frame, so childCount stays fixed during the loop and each
		// old row is reached.
		for (int i = 0; i < this.grid.transform.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.grid.transform.GetChild(i).gameObject);
		}
	}

	private void InitData()
	{
		this.ClearAllGridElements();
		// Sorts ascending by order: orders 3 and 1 compare as 1, which places 1 first.
		Comparison<PortraitData> comparison = (PortraitData x, PortraitData y) => (x.order >= y.order) ? ((x.order != y.order) ? 1 : 0) : -1;
		List<PortraitData> portraits = new List<PortraitData>();
		List<PortraitData> lockedPortraits = new List<PortraitData>();
		// With an empty headInfoDict no portraits are listed, and the grid holds only the trailing
		// "none" slot.
		if (this.headInfoDict.Count > 0)
		{
			foreach (PortraitData portraitData in Singleton<DataManager>.Instance.portraitDataList.dataList)
			{
				// Only portraits of type 1 appear. Those with state 1 form the unlocked group, and
				// all others, listed or not, go to the locked group that follows it.
				if (portraitData.type == 1)
				{
					if (this.headInfoDict.ContainsKey(portraitData.itemID) && this.headInfoDict[portraitData.itemID] == 1)
					{
						portraits.Add(portraitData);
					}
					else
					{
						lockedPortraits.Add(portraitData);
					}
				}
			}
		}
		portraits.Sort(comparison);
		lockedPortraits.Sort(comparison);
		portraits.AddRange(lockedPortraits);
		int count = 0;
		HeadItem headItem = null;
		foreach (PortraitData portraitData in portraits)
		{
			// Every fourth item opens a new row, and count % 4 picks its slot; with 6 portraits
			// the rows take 4 and 2.
			if (count % 4 == 0)
			{
				headItem = UITools.AddChild(this.grid.gameObject, this.headItemPrefab).GetComponent<HeadItem>();
				headItem.gameObject.SetActive(true);
			}
			headItem.InitHeadItemData(this, count % 4, portraitData.itemID);
			count++;
		}
		// A "none" slot always ends the grid. After 6 portraits it fills slot 2 of the second row,
		// and after 8 it opens a third row at slot 0. With no portraits headItem is null here, and
		// count 0 creates its row.
		if (count % 4 == 0)
		{
			headItem = UITools.AddChild(this.grid.gameObject, this.headItemPrefab).GetComponent<HeadItem>();
			headItem.gameObject.SetActive(true);
		}
		headItem.InitHeadItemData(this, count % 4, "none");
	}

	private void Update()
	{
	}

	public void OnCloseClick()
	{
		base.gameObject.SetActive(false);
	}

	public void OnClickOK()
	{
		// Only ids present in headInfoDict, in any state, are sent; others show the unlock
		// message.
		if (!this.headInfoDict.ContainsKey(this.curItemID))
		{
			Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_DES_AVATAR_UNLOCK"), MB_TYPE.MB_SCALE_TEXT, 1.3f);
		}
		else
		{
			Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
			ProtoCode.C2SChangeHeadIcon tMsg = new ProtoCode.C2SChangeHeadIcon();
			tMsg.itemID = this.curItemID;
			SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_ChangeHeadIcon, tMsg);
		}
	}

	public void SetCurChooseHeadInfo(string id)
	{
		// The first choice replaces the hint with the detail view.
		if (this.hintText.gameObject.activeSelf)
		{
			this.hintText.gameObject.SetActive(false);
		}
		if (!this.headInfo.gameObject.activeSelf)
		{
			this.headInfo.gameObject.SetActive(true);
		}
		this.curItemID = id;
		this.SetCurHeadInfo(this.curItemID);
	}
}
