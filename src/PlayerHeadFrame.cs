/*
 * Shows the player's head-frame collection as a grid of toggles, previews the picked frame and
 * asks the server to equip it. OnEnable captures the current head icon, clears the preview and
 * sends a frame-info request. The reply fills HeadFrameDictionary, and initHead rebuilds the grid
 * from it. Picking a tile runs ChooseHeadframe, which sets indexID and Enable. OnClickChangeButton
 * then sends a change request for indexID, and that reply copies indexID into role data. Each
 * request opens a loading box that its reply closes.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EvroLio.Utils;
using UnityEngine;
using UnityEngine.UI;
using EldaTec;

public class PlayerHeadFrame : MonoBehaviour
{
    public GameObject HeadframeNametext;
    public GameObject Conditiontext;
    public GameObject HeadFrameImageplane;
    public GameObject HeadImageplane;
    public GameObject HeadFrameToggleGroup;
    public GameObject ChangeHeadFrameButton;
    public GameObject ChangeHeadButton;
    public GameObject GetButton;
    public GameObject NewHeadBG;
    public bool Enable;
    /// <summary>
    /// Item ID to state, as sent in the last frame-info reply. An ID missing here is drawn gray and
    /// cannot be equipped, and state 1 marks the tile that starts switched on.
    /// </summary>
    private Dictionary<string, int> HeadFrameDictionary = new Dictionary<string, int>();
    private Dictionary<string, ItemData> SortHeadFrameDictionary = new Dictionary<string, ItemData>();
    /// <summary>
    /// Frame picked last in ChooseHeadframe. The change request sends it, and the change reply
    /// writes whatever it holds when that reply arrives.
    /// </summary>
    public string indexID = string.Empty;
    /// <summary>
    /// Head icon ID copied from role data on enable. Every tile and the preview load their head
    /// image from it.
    /// </summary>
    public string SelectHeadID = string.Empty;

    private void Awake()
    {
        // Registered in Awake and removed in OnDestroy, so replies are still handled while the
        // object is disabled.
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_GetHeadFrameInfo, CallBack_Protobuf_GetHeadFrame);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_ChangeHeadFrame, CallBack_Protobuf_ChangeHeadFrame);
    }

    private void OnEnable()
    {
        // Read before the request is sent, so initHead, which runs from the reply, draws the tiles
        // with the current head icon.
        SelectHeadID = PlayerData.Instance.role_mine.headIcon;
        ResetRight();
        GetHeadframeData();
    }

    public void GetHeadframeData()
    {
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        ProtoCode.C2SGetHeadFrameInfo _C2SGetHeadFrameInfo = new ProtoCode.C2SGetHeadFrameInfo();
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetHeadFrameInfo, _C2SGetHeadFrameInfo);
    }

    private void ChangeHeadframe(string id)
    {
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
        ProtoCode.C2SChangeHeadFrame C2SChangeHeadFrame = new ProtoCode.C2SChangeHeadFrame();
        C2SChangeHeadFrame.itemID = id;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_ChangeHeadFrame, C2SChangeHeadFrame);
    }

    private void OnDestroy()
    {
        if (Singleton<MessageCenter>.Instance != null)
        {
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_GetHeadFrameInfo, CallBack_Protobuf_GetHeadFrame);
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_ChangeHeadFrame, CallBack_Protobuf_ChangeHeadFrame);
        }
    }

    private void CallBack_Protobuf_GetHeadFrame(byte[] _msgData)
    {
        ProtoCode.S2CGetHeadFrameInfo _S2CGetHeadFrameInfo = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CGetHeadFrameInfo>(_msgData);
        // Cleared first so the dictionary holds only this reply. An itemID repeated within one
        // reply makes Add throw.
        HeadFrameDictionary.Clear();
        for (int i = 0; i < _S2CGetHeadFrameInfo.headFrameInfos.Count; i++)
        {
            HeadFrameDictionary.Add(_S2CGetHeadFrameInfo.headFrameInfos[i].itemID, _S2CGetHeadFrameInfo.headFrameInfos[i].state);
        }
        // The grid is built after the dictionary is filled because initHead uses it to sort, gray
        // and preselect tiles.
        initHead();
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
    }

    private void CallBack_Protobuf_ChangeHeadFrame(byte[] _msgData)
    {
        ProtoCode.S2CChangeHeadFrame _S2CChangeHeadFrame = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CChangeHeadFrame>(_msgData);
        // Stores indexID, the frame picked before sending, not a value read from the reply.
        PlayerData.Instance.role_mine.headFrame = indexID;
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_NAME_AlTER_SUCCESS"), MB_TYPE.MB_SCALE_TEXT, 1.3f);
    }

    public void initHead()
    {
        for (int i = 0; i < HeadFrameToggleGroup.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed during this
            // loop and every old tile is removed.
            Destroy(HeadFrameToggleGroup.transform.GetChild(i).gameObject);
        }

        // Joins the item and portrait tables on ID, left-joins the server states, keeps portrait
        // type 2, and orders listed frames before unlisted ones, then by portrait order. An
        // unmatched tt is a default pair with a null Key, which sorts as 0. For example, listed
        // frames with order 3 and 1 and an unlisted one with order 0 come out as 1, 3, 0.
        var query = from a in (from s in Singleton<DataManager>.Instance.itemDataList.itemDict
                               join t in Singleton<DataManager>.Instance.portraitDataList.portraitDict on s.Key equals t.Key
                               select new { s, t })
                    join t1 in HeadFrameDictionary on a.s.Key equals t1.Key into temp
                    from tt in temp.DefaultIfEmpty()
                    where a.t.Value.type == 2
                    orderby (string.IsNullOrEmpty(tt.Key) ? 0 : 1) descending, a.t.Value.order
                    select a.s;
        SortHeadFrameDictionary = query.ToDictionary(c => c.Key, c => c.Value);



        foreach (string key in SortHeadFrameDictionary.Keys)
        {
            // Each tile is a generic prefab holding the frame prefab and head-icon prefab named by
            // their IDs. These are linked into its PlayerHeadGray so the gray material can be
            // swapped later.
            GameObject TilePrefab = EvroLio.ResourceLoader.Load("Prefabs/UI/HeadFrame/HeadFrame") as GameObject;
            GameObject GO = Instantiate(TilePrefab, HeadFrameToggleGroup.transform);
            GO.GetComponent<PlayerHeadGray>().HeadID = key;

            GameObject FramePrefab = EvroLio.ResourceLoader.Load("Prefabs/UI/HeadFrame/" + key) as GameObject;
            GameObject Frame = Instantiate(FramePrefab, GO.GetComponent<PlayerHeadGray>().HeadFramePanel.transform);
            GO.GetComponent<PlayerHeadGray>().HeadFrame = Frame.GetComponent<Image>();

            GameObject HeadPrefab = EvroLio.ResourceLoader.Load("Prefabs/UI/HeadIcon/" + SelectHeadID) as GameObject;
            GameObject Head = Instantiate(HeadPrefab, GO.GetComponent<PlayerHeadGray>().HeadPanel.transform);
            GO.GetComponent<PlayerHeadGray>().Head = Head.GetComponent<Image>();

            GO.GetComponent<Toggle>().group = HeadFrameToggleGroup.GetComponent<ToggleGroup>();
            // Frames the server did not list are grayed. A listed frame with state 1 starts with
            // its toggle on.
            if (!HeadFrameDictionary.ContainsKey(key))
            {
                GO.GetComponent<PlayerHeadGray>().SetGrayColor();
            }
            else if (HeadFrameDictionary[key] == 1)
            {
                GO.GetComponent<Toggle>().isOn = true;
            }
            // Added after isOn is set, so the initial selection does not call ChooseHeadframe.
            // Each lambda keeps its own loop key.
            GO.GetComponent<Toggle>().onValueChanged.AddListener((bool a) => { ChooseHeadframe(key); });
        }


    }

    public void ChooseHeadframe(string id)
    {
        // The preview is rebuilt from scratch: Reset clears the old frame and head, then fresh
        // prefabs for id and SelectHeadID are added.
        indexID = id;
        if (!NewHeadBG.activeSelf)
        {
            NewHeadBG.SetActive(true);
        }
        NewHeadBG.GetComponent<PlayerHeadGray>().Reset();
        GameObject FramePrefab = EvroLio.ResourceLoader.Load("Prefabs/UI/HeadFrame/" + indexID) as GameObject;
        GameObject Frame = Instantiate(FramePrefab, NewHeadBG.GetComponent<PlayerHeadGray>().HeadFramePanel.transform);
        NewHeadBG.GetComponent<PlayerHeadGray>().HeadFrame = Frame.GetComponent<Image>();

        GameObject HeadPrefab = EvroLio.ResourceLoader.Load("Prefabs/UI/HeadIcon/" + SelectHeadID) as GameObject;
        GameObject Head = Instantiate(HeadPrefab, NewHeadBG.GetComponent<PlayerHeadGray>().HeadPanel.transform);
        NewHeadBG.GetComponent<PlayerHeadGray>().Head = Head.GetComponent<Image>();
        NewHeadBG.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        HeadframeNametext.GetComponent<Text>().text = Localization.Get(Singleton<DataManager>.Instance.itemDataList.GetData(indexID).name);
        Conditiontext.GetComponent<Text>().text = Localization.Get(Singleton<DataManager>.Instance.itemDataList.GetData(indexID).desc);
        // Enable depends only on whether the server listed the frame; its state value does not
        // change it.
        if (!HeadFrameDictionary.ContainsKey(indexID))
        {
            Enable = false;
            NewHeadBG.GetComponent<PlayerHeadGray>().SetGrayColor();
        }
        else
        {
            Enable = true;
            NewHeadBG.GetComponent<PlayerHeadGray>().RecoveryGrayColor();
            if (HeadFrameDictionary[indexID] == 0)
            {
            }
        }
    }

    public void OnClickGetButton()
    {
    }

    public void OnClickChangeButton()
    {
        // Enable comes from the last ChooseHeadframe call. A frame that is not listed shows an
        // unlock hint instead of sending a request.
        if (Enable)
        {
            ChangeHeadframe(indexID);
        }
        else
        {
            Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_DES_AVATAR_UNLOCK"), MB_TYPE.MB_SCALE_TEXT, 1.3f);
        }
    }

    public void ResetRight()
    {
        // Hides and empties the preview, and shows the frame button rather than the head button.
        NewHeadBG.GetComponent<PlayerHeadGray>().Reset();
        NewHeadBG.SetActive(false);
        HeadframeNametext.GetComponent<Text>().text = string.Empty;
        Conditiontext.GetComponent<Text>().text = Localization.Get("IDS_DES_AVATAR_PREVIEW");
        ChangeHeadFrameButton.SetActive(true);
        ChangeHeadButton.SetActive(false);
    }
}
