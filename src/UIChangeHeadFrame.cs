/*
 * Runs the head-frame picker panel. Enabling the panel sends a request for frame info, and the
 * reply fills headInfoDict and rebuilds the grid in rows of four. Picking a frame previews it
 * through SetCurChooseHeadInfo, greyed out if the frame is absent from the dictionary. OK sends a
 * change request for curItemID, and the change reply saves that id as the player's frame. Both
 * replies come through MessageCenter observers that are registered in Awake and removed in
 * OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIChangeHeadFrame : MonoBehaviour
{
    public GameObject headInfo;
    public Text hintText;
    public GameObject grid;
    public Material UGUI_GARY;
    public Image headIcon;
    public Image headFrame;
    public Text nameText;
    public Text descText;
    public GameObject headItemPrefab;

    /// <summary>
    /// Set by SetCurChooseHeadInfo; the change reply uses whatever value it holds when the reply
    /// arrives.
    /// </summary>
    public string curItemID;

    /// <summary>
    /// Maps item ID to the state the server reported; an ID being present is what counts as
    /// unlocked, and state 1 sorts first.
    /// </summary>
    public Dictionary<string, int> headInfoDict = new Dictionary<string, int>();
    public Dictionary<string, ItemData> sortHeadInfoDict = new Dictionary<string, ItemData>();
    void Awake()
    {
        // The observers are registered in Awake rather than OnEnable, so they stay subscribed
        // while the panel is disabled.
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_GetHeadFrameInfo, CallBack_Protobuf_GetHeadFrameInfo);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_ChangeHeadFrame, CallBack_Protobuf_ChangeHeadFrameInfo);
    }
	// Use this for initialization
	void Start (){
		
	}

    private void OnEnable()
    {
        // The hint is shown and the preview hidden until a frame is picked.
        hintText.gameObject.SetActive(true);
        headInfo.gameObject.SetActive(false);

        GetHeadFrameData();
    }
    private void OnDestroy()
    {
        if (Singleton<MessageCenter>.Instance != null)
        {
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_GetHeadFrameInfo, CallBack_Protobuf_GetHeadFrameInfo);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_ChangeHeadFrame, CallBack_Protobuf_ChangeHeadFrameInfo);
        }
    }
    private void SetCurHeadInfo(string id)
    {
        ItemData itemData = Singleton<DataManager>.Instance.itemDataList.GetData(id);
        nameText.text = EldaTec.Localization.Get(itemData.name);
        descText.text = EldaTec.Localization.Get(itemData.desc);
        // The icon always shows the player's current head icon; only the frame sprite follows the
        // chosen item.
        headIcon.sprite = Resources.Load(Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headIcon).icon, typeof(Sprite)) as Sprite;
        headFrame.sprite = Resources.Load(itemData.icon, typeof(Sprite)) as Sprite;

        // A frame absent from headInfoDict is previewed in grey.
        if (!headInfoDict.ContainsKey(id))
        {
            SetGrayColor();
        }
        else
        {
            RecoveryGrayColor();
        }
    }
    public void SetGrayColor()
    {
        headIcon.material = UGUI_GARY;
        headFrame.material = UGUI_GARY;
    }
    public void RecoveryGrayColor()
    {
        // A null material falls back to the default UI material.
        headIcon.material = null;
        headFrame.material = null;
    }

    private void GetHeadFrameData()
    {
        // The loading message is stopped in the matching callback.
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        ProtoCode.C2SGetHeadFrameInfo quest = new ProtoCode.C2SGetHeadFrameInfo();
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetHeadFrameInfo, quest);
    }

    private void CallBack_Protobuf_GetHeadFrameInfo(byte[] _msgData)
    {
        ProtoCode.S2CGetHeadFrameInfo msg = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CGetHeadFrameInfo>(_msgData);
        // The dictionary is cleared before refilling; a reply with the same itemID twice would
        // make Add throw.
        headInfoDict.Clear();


        for (int i = 0;i < msg.headFrameInfos.Count;i++)
        {
            
            headInfoDict.Add(msg.headFrameInfos[i].itemID, msg.headFrameInfos[i].state);
        }
        
        InitData();
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
    }

    private void CallBack_Protobuf_ChangeHeadFrameInfo(byte[] _msgData)
    {
        ProtoCode.S2CGetHeadFrameInfo msg = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CGetHeadFrameInfo>(_msgData);
        // The local frame is updated from curItemID, not from the reply.
        PlayerData.Instance.role_mine.headFrame = curItemID;
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        Singleton<UIMessageBox>.Instance.ShowMessageContent(EldaTec.Localization.Get("IDS_NAME_AlTER_SUCCESS"), MB_TYPE.MB_SCALE_TEXT, 1.3f);
    }
    
    /// <summary>
    /// 删除所有的头像物体-做页面刷新用
    /// </summary>
    private void ClearAllGridElements()
    {
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            // Destroy is deferred, so the indices stay valid during the loop.
            Destroy(grid.transform.GetChild(i).gameObject);
        }
    }
    private void InitData()
    {
        ClearAllGridElements();
        // Sorts ascending by order.
        Comparison<PortraitData> comparison = (x, y) =>
        {
            if (x.order < y.order)
                return -1;
            else if (x.order == y.order)
                return 0;
            else
                return 1;
        };
        // frames holds those whose state is 1, and otherFrames holds every other type 2 frame,
        // owned or not. Each list is sorted by order, and the first is placed ahead of the second.
        List<PortraitData> frames = new List<PortraitData>();
        List<PortraitData> otherFrames = new List<PortraitData>();
        // With an empty dictionary both lists stay empty and only the "none" slot is built.
        if (headInfoDict.Count > 0)
        {
            foreach (PortraitData portraitData in Singleton<DataManager>.Instance.portraitDataList.dataList)
            {
                if (portraitData.type == 2)
                {
                    if (headInfoDict.ContainsKey(portraitData.itemID))
                    {
                        if (headInfoDict[portraitData.itemID] == 1)
                        {
                            frames.Add(portraitData);
                        }
                        else
                        {
                            otherFrames.Add(portraitData);
                        }
                    }
                    else
                    { 
                        otherFrames.Add(portraitData);
                    }
                }
            }
        }
        frames.Sort(comparison);
        otherFrames.Sort(comparison);
        frames.AddRange(otherFrames);
        // k counts frames; a new HeadFrameItem row starts when k % 4 is 0, and k % 4 is the slot
        // within it, so 6 frames fill one row and two slots of the next.
        int k = 0;
        HeadFrameItem headFrameItem = null;
        foreach (PortraitData portraitData in frames)
        {
            if (k % 4 == 0)
            {
                headFrameItem = EldaTec.UITools.AddChild(grid.gameObject, headItemPrefab).GetComponent<HeadFrameItem>();
                headFrameItem.gameObject.SetActive(true);
            }
            headFrameItem.InitHeadItemData(this, k%4, portraitData.itemID);
            k++;
        }
        // Makes sure a row exists for the trailing "none" slot: with 4 frames it opens a new row,
        // and with 0 frames it creates the first one.
        if (k % 4 == 0)
        {
            headFrameItem = EldaTec.UITools.AddChild(grid.gameObject, headItemPrefab).GetComponent<HeadFrameItem>();
            headFrameItem.gameObject.SetActive(true);
        }
        headFrameItem.InitHeadItemData(this, k % 4, "none");
    }
    // Update is called once per frame
    void Update ()
    {        
    }
    public void OnClickOK()
    {
        // Only presence is checked, so any state the server reported allows the change.
        if(!headInfoDict.ContainsKey(curItemID))
        {
            Singleton<UIMessageBox>.Instance.ShowMessageContent(EldaTec.Localization.Get("IDS_DES_AVATAR_UNLOCK"), MB_TYPE.MB_SCALE_TEXT, 1.3f);
            return;
        }
        // The loading message is stopped in CallBack_Protobuf_ChangeHeadFrameInfo.
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        ProtoCode.C2SChangeHeadFrame quest = new ProtoCode.C2SChangeHeadFrame();
        quest.itemID = curItemID;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_ChangeHeadFrame, quest);
    }
    public void SetCurChooseHeadInfo(string id)
    {
        // The first pick swaps the hint for the preview panel.
        if (hintText.gameObject.activeSelf)
            hintText.gameObject.SetActive(false);
        if (!headInfo.gameObject.activeSelf)
            headInfo.gameObject.SetActive(true);

        curItemID = id;
        SetCurHeadInfo(curItemID);
    }
}
