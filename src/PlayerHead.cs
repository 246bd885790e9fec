/*
 * Drives an avatar picker panel. On enable it clears the preview side and asks the server for the
 * player's head icon states. The reply fills a toggle list built from local item and portrait
 * tables. Picking a toggle shows that icon in a preview under the current frame and records
 * whether the server listed it; the change button then sends a change request. indexID carries the
 * picked icon from selection to the change reply, which stores it on the local player record.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ProtoCode;
using EldaTec;

public class PlayerHead : MonoBehaviour {

	public GameObject HeadNametext;
	public GameObject Conditiontext;
	public GameObject HeadFrameImageplane;
	public GameObject HeadImageplane;
	public GameObject ChangeHeadFrameButton;
	public GameObject ChangeHeadButton;
	public GameObject GetButton;
	public GameObject HeadToggleGroup;
	public GameObject PlayerHeadFrame;
	public GameObject NewHeadBG;
	public bool Enable = false;

	/// <summary>
	/// Item ID to state from the server reply. IDs missing from it are shown gray and cannot be
	/// applied; state 1 marks the toggle that starts switched on.
	/// </summary>
	private Dictionary<string, int> HeadDictionary = new Dictionary<string, int>();
	/// <summary>
	/// Rebuilt from the query in every initHead call.
	/// </summary>
	private Dictionary<string, ItemData> SortHeadDictionary = new Dictionary<string, ItemData>();
	/// <summary>
	/// ID of the last picked icon. The change reply writes this value into the player record;
	/// nothing is read from the reply message itself.
	/// </summary>
	public string indexID = string.Empty;
	public string SelectHeadFrameID = string.Empty;

	void Awake() {
		Singleton<MessageCenter>.Instance.addObsever (ProtocolCommand.protobuf_GetHeadIconInfo, new Callback_NetMessage_Handle (CallBack_Protobuf_GetHeadInfo));
		Singleton<MessageCenter>.Instance.addObsever (ProtocolCommand.protobuf_ChangeHeadIcon, new Callback_NetMessage_Handle (CallBack_Protobuf_ChangeHeadInfo));
	}

	void OnEnable() {
		// Captured before the list is built, because every row and the preview load their frame
		// prefab from this ID.
		SelectHeadFrameID = PlayerData.Instance.role_mine.headFrame;
		ResetRight ();
		GetHeadData ();
	}

	public void GetHeadData() {
		Singleton<UIMessageBox>.Instance.ShowLoadingMessage ();
		ProtoCode.C2SGetHeadIconInfo msg = new ProtoCode.C2SGetHeadIconInfo ();
		SocketManager.Instance.SendMessage (ProtocolCommand.protobuf_GetHeadIconInfo, msg);
	}

	private void ChangeHead(string id) {
		Singleton<UIMessageBox>.Instance.ShowLoadingMessage ();
		ProtoCode.C2SChangeHeadIcon msg = new ProtoCode.C2SChangeHeadIcon ();
		msg.itemID = id;
		SocketManager.Instance.SendMessage (ProtocolCommand.protobuf_ChangeHeadIcon, msg);
	}

	void Update () {
	}

	void OnDestroy() {
		if (Singleton<MessageCenter>.Instance != null) {
			// A new delegate is built from the same method and instance that Awake registered.
			Singleton<MessageCenter>.Instance.removeObserver (ProtocolCommand.protobuf_GetHeadIconInfo, new Callback_NetMessage_Handle (CallBack_Protobuf_GetHeadInfo));
			Singleton<MessageCenter>.Instance.removeObserver (ProtocolCommand.protobuf_ChangeHeadIcon, new Callback_NetMessage_Handle (CallBack_Protobuf_ChangeHeadInfo));
		}
	}

	#region protobuff proto
	private void CallBack_Protobuf_GetHeadInfo(byte[]_msgData) {
		ProtoCode.S2CGetHeadIconInfo msg = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CGetHeadIconInfo>(_msgData);
		HeadDictionary.Clear ();
		// Dictionary.Add throws if the reply repeats an item ID.
		for(int i = 0; i < msg.headIconInfos.Count; i++) {
			HeadDictionary.Add (msg.headIconInfos [i].itemID, msg.headIconInfos [i].state);
		}
		initHead ();
		Singleton<UIMessageBox>.Instance.StopLoadingMessage ();
	}

	private void CallBack_Protobuf_ChangeHeadInfo(byte[]_msgData) {
		ProtoCode.S2CChangeHeadIcon msg = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CChangeHeadIcon>(_msgData);
		PlayerData.Instance.role_mine.headIcon = indexID;
		Singleton<UIMessageBox> .Instance.StopLoadingMessage();
		Singleton<UIMessageBox> .Instance.ShowMessageContent (Localization.Get("IDS_DES_AVATAR_CONFIRM"), MB_TYPE.MB_SCALE_TEXT, 1.3f);
	}
	#endregion

	public void initHead() {
		// Destroy is deferred to the end of the frame, so childCount stays the same while the loop
		// indexes the children.
		for (int i = 0; i < HeadToggleGroup.transform.childCount; i++) {
			var childTrans = HeadToggleGroup.transform.GetChild (i);
			GameObject.Destroy (childTrans.gameObject);
		}

		// Items are inner-joined with portraits of type 1, then left-joined against the server
		// states, so unlisted items get a default pair with a null key. Listed items sort first,
		// then by portrait order. Example: a listed icon with order 5 comes before an unlisted one
		// with order 1.
		var data = from s in Singleton<DataManager>.Instance.itemDataList.itemDict
		           join t in Singleton<DataManager>.Instance.portraitDataList.portraitDict on s.Key equals t.Key
		           join t1 in HeadDictionary.DefaultIfEmpty() on s.Key equals t1.Key into temp
		           from tt in temp.DefaultIfEmpty()
		           where t.Value.type == 1
		           orderby (string.IsNullOrEmpty(tt.Key) ? 0 : 1) descending, t.Value.order
		           select s;

		SortHeadDictionary = data.ToDictionary (s => s.Key, s => s.Value);
		
		foreach (var key in SortHeadDictionary.Keys) {
			GameObject rowPrefab = EvroLio.ResourceLoader.Load ("Prefabs/UI/HeadIcon/HeadIcon") as GameObject;
			GameObject row = GameObject.Instantiate (rowPrefab, HeadToggleGroup.transform);
			row.GetComponent<PlayerHeadGray> ().HeadID = key;
			// The frame is loaded from the frame ID captured in OnEnable, not from each icon.
			GameObject framePrefab = EvroLio.ResourceLoader.Load ("Prefabs/UI/HeadFrame/" + SelectHeadFrameID) as GameObject;
			GameObject frame = GameObject.Instantiate (framePrefab, row.GetComponent<PlayerHeadGray> ().HeadFramePanel.transform);
			row.GetComponent<PlayerHeadGray> ().HeadFrame = frame.GetComponent<Image> ();
			GameObject iconPrefab = EvroLio.ResourceLoader.Load ("Prefabs/UI/HeadIcon/" + key) as GameObject;
			GameObject icon = GameObject.Instantiate (iconPrefab, row.GetComponent<PlayerHeadGray> ().HeadPanel.transform);
			row.GetComponent<PlayerHeadGray> ().Head = icon.GetComponent<Image> ();

			row.GetComponent<Toggle> ().group = HeadToggleGroup.GetComponent<ToggleGroup> ();
			// Unlisted icons are grayed, state 1 starts on, and any other state is shown normally
			// but off.
			if (!HeadDictionary.ContainsKey (key)) {
				row.GetComponent<PlayerHeadGray> ().SetGrayColor ();
			} else if (HeadDictionary [key] == 1) {
				row.GetComponent<Toggle> ().isOn = true;
			}

			// The listener is added after isOn is set, so the initial selection does not open the
			// preview. It runs on both on and off changes, with this iteration's key.
			row.GetComponent<Toggle> ().onValueChanged.AddListener ((bool a) => {
				ChooseHeadIcon (key);
			});
		}
	}

	public void ChooseHeadIcon(string id) {
		indexID = id;
		if (!NewHeadBG.activeSelf) {
			NewHeadBG.SetActive (true);
		}
		// Reset runs before a new frame and icon are instantiated into the preview panels on each
		// pick.
		NewHeadBG.GetComponent<PlayerHeadGray> ().Reset ();

		GameObject framePrefab = EvroLio.ResourceLoader.Load ("Prefabs/UI/HeadFrame/" + SelectHeadFrameID) as GameObject;
		GameObject frame = GameObject.Instantiate (framePrefab, NewHeadBG.GetComponent<PlayerHeadGray> ().HeadFramePanel.transform);
		NewHeadBG.GetComponent<PlayerHeadGray> ().HeadFrame = frame.GetComponent<Image> ();
		GameObject iconPrefab = EvroLio.ResourceLoader.Load ("Prefabs/UI/HeadIcon/" + indexID) as GameObject;
		GameObject icon = GameObject.Instantiate (iconPrefab, NewHeadBG.GetComponent<PlayerHeadGray> ().HeadPanel.transform);
		NewHeadBG.GetComponent<PlayerHeadGray> ().Head = icon.GetComponent<Image> ();

		RectTransform rect = NewHeadBG.GetComponent<RectTransform> ();
		rect.anchoredPosition = new Vector2 (0, 0);

		// Name and description keys come from the item table entry for the picked ID.
		HeadNametext.GetComponent<Text> ().text = Localization.Get (Singleton<DataManager>.Instance.itemDataList.GetData (indexID).name);
		Conditiontext.GetComponent<Text> ().text = Localization.Get (Singleton<DataManager>.Instance.itemDataList.GetData (indexID).desc);

		// Enable gates OnClickChangeButton. Only IDs the server listed can be sent.
		if (!HeadDictionary.ContainsKey (indexID)) {
			Enable = false;
			NewHeadBG.GetComponent<PlayerHeadGray> ().SetGrayColor ();
		} else {
			Enable = true;
			NewHeadBG.GetComponent<PlayerHeadGray> ().RecoveryGrayColor ();
		}
	}

	public void OnClickChangeButton() {
		// Sends the request when allowed; for a locked icon it only shows the unlock message.
		if (Enable) {
			ChangeHead (indexID);
		} else {
			Singleton<UIMessageBox> .Instance.ShowMessageContent (Localization.Get("IDS_DES_AVATAR_UNLOCK"), MB_TYPE.MB_SCALE_TEXT, 1.3f);
		}
	}

	/// <summary>
	/// Hides the preview, restores the placeholder text, and shows the head button in place of the
	/// frame button.
	/// </summary>
	public void ResetRight() {
		NewHeadBG.GetComponent<PlayerHeadGray> ().Reset ();
		NewHeadBG.SetActive (false);
		HeadNametext.GetComponent<Text> ().text = string.Empty;
		Conditiontext.GetComponent<Text> ().text = Localization.Get("IDS_DES_AVATAR_PREVIEW");
		ChangeHeadFrameButton.SetActive (false);
		ChangeHeadButton.SetActive (true);
	}
}
