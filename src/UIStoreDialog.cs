/*
 * Drives the store detail dialog for one shop entry: it shows a rotatable preview model, the item
 * name, hero material progress and price, and switches between buy, equipped and use buttons
 * according to what the player owns. Buy, compose and use requests go out through SocketManager.
 * Their replies arrive through MessageCenter observers registered in OnEnable, which update
 * PlayerData's items and equipped model and ask the owning UIStore to refresh the entry. A
 * rewarded-video gold offer runs alongside, with a cooldown saved in PlayerPrefs and counted down
 * by a per-second TimerManager event. InitDialogInfo must run before any button or reply handler,
 * because they read the shop data and store it keeps.
 */
using System.Collections.Generic;
using EnumPlayerDataKey;
using EvroLio;
using UnityEngine;
using EldaTec;
using EldaTec.UIFrame;

public class UIStoreDialog : UIBase
{
    public GameObject modelPreview;

    public GameObject btnYes;
    public GameObject btnNo;
    public GameObject btnBuy;
    public UnityEngine.UI.Button btnAd;
    public GameObject adPlay;
    public UnityEngine.UI.Text adTimeText;
    public UnityEngine.UI.Text adGoldText;
    public GameObject costGoldInfo;
    public GameObject composeInfo;

    public UnityEngine.UI.Text nameText;
    public UnityEngine.UI.Text propText;

    public GameObject materialObj;
    public UnityEngine.UI.Text materialText;

    public UnityEngine.UI.Text costValueText;
    public UnityEngine.UI.Image costValueIcon;

    /// <summary>
    /// Seconds left on the ad cooldown; -1 means no countdown is running and the timer tick does
    /// nothing.
    /// </summary>
    private int _waitADTime;

    /// <summary>
    /// Item sent in the last use request, read back when the use reply arrives.
    /// </summary>
    private string _curItemID;

    private UIStore _uiStore;

    /// <summary>
    /// Entry index passed back to UIStore.RefreshChooseItem after a successful buy, compose or use.
    /// </summary>
    private int _id;
    private ShopInfoData _shopInfoData;

    public UIDraggableRotate draggableRotateTarget;

    /// <summary>
    /// The gold icon set on the prefab, shown again for gold prices after a diamond one.
    /// </summary>
    private Sprite _goldIcon;

    void Awake()
    {
        // Read in Awake, before InitDialogInfo can swap in the diamond sprite.
        _goldIcon = costValueIcon.sprite;
    }

    void Start()
    {
    }

    /// <summary>
    /// Player's count of the hero's required material. InitDialogInfo sets it and buyOnClick reuses
    /// it to choose between compose and buy. It is reset only for hero items.
    /// </summary>
    private int _curMaterialCount;

    public void InitDialogInfo(UIStore target, int id, ShopInfoData data)
    {
        // The ad button appears only when the server flag is on; adGoldText shows the gold granted
        // after the video finishes.
        btnAd.gameObject.SetActive(ServerManager.s_adIsOpen);
        _uiStore = target;

        adGoldText.text = ServerManager.s_videoADGoldStoreE.ToString();

        _id = id;
        _shopInfoData = data;

        // Old preview models are removed first, so reopening the dialog for another item leaves a
        // single model to rotate.
        ClearAllPreviewModel();
        GameObject child = ResourceLoader.Load(Singleton<DataManager>.Instance.itemDataList.GetData(_shopInfoData.itemID).modelItem) as GameObject;
        PlayerPreview playerObj = UITools.AddChild(modelPreview, child).GetComponent<PlayerPreview>();
        draggableRotateTarget.target = playerObj.transform;

        int curStamp = int.Parse(Utils.GetTimeStamp(true));
        // With no saved stamp, the default places the last ad exactly one cooldown ago, so the
        // button starts available. Example: cooldown 300, now 1000, saved 900 gives 100 elapsed
        // and a wait of 200 seconds.
        int adTimeStamp = PlayerPrefs.GetInt("showAdTimeStamp", (curStamp - ServerManager.s_videoADtime));
        // Reset so an earlier countdown cannot keep ticking when the ad is already available.
        _waitADTime = -1;
        if ((curStamp - adTimeStamp) >= ServerManager.s_videoADtime)
        {
            btnAd.enabled = true;
            adTimeText.gameObject.SetActive(false);
            adPlay.SetActive(true);
        }
        else
        {
            btnAd.enabled = false;
            _waitADTime = ServerManager.s_videoADtime - (curStamp - adTimeStamp);
            adTimeText.gameObject.SetActive(true);
            adPlay.SetActive(false);
            adTimeText.text = Utils.GetTimeStr(_waitADTime);
        }

        nameText.text = EldaTec.Localization.Get(Singleton<DataManager>.Instance.itemDataList.GetData(data.itemID).name);

        if (Singleton<DataManager>.Instance.itemDataList.GetData(data.itemID).type == EnumItemType.Hero)
        {
            // Stays zero when the material is not in the player's item dictionary.
            _curMaterialCount = 0;
            if (PlayerData.Instance.itemDict.ContainsKey(Singleton<DataManager>.Instance.heroDataList.GetData(data.itemID).needMaterial))
            {
                _curMaterialCount = PlayerData.Instance.itemDict[Singleton<DataManager>.Instance.heroDataList.GetData(data.itemID).needMaterial].itemCount;
            }
            int needMaterialCount = Singleton<DataManager>.Instance.heroDataList.GetData(data.itemID).needMaterialCount;
            materialText.text = _curMaterialCount + "/" + needMaterialCount;

            // Price scales with the missing share of material. Example: need 10, have 4, price 500
            // gives 6 / 10 * 500 = 300. Having 10 or more gives 0 or less, which is clamped to 0
            // and shows the compose block instead of a price.
            int cost = Mathf.RoundToInt((needMaterialCount - _curMaterialCount) * 1f / needMaterialCount * data.price);
            cost = (cost < 0) ? 0 : cost;
            if (cost == 0)
            {
                materialObj.gameObject.SetActive(false);
                composeInfo.gameObject.SetActive(true);
                costGoldInfo.gameObject.SetActive(false);
            }
            else
            {
                materialObj.gameObject.SetActive(true);
                composeInfo.gameObject.SetActive(false);
                costGoldInfo.gameObject.SetActive(true);
            
                costValueText.text = ((cost < 0) ? 0 : cost).ToString();
                // Shop type 1 is priced in diamonds; other types show the gold icon set on the
                // prefab.
                if (_shopInfoData.type == 1)
                {
                    costValueIcon.sprite = Resources.Load("UI/ugui/GetRewards/zuanshi", typeof(Sprite)) as Sprite;
                }
                else
                {
                    costValueIcon.sprite = _goldIcon;
                }
            }
        }

        // Ownership is checked after the hero block, so an owned item hides the material line
        // whatever was set above. Equipped shows yes, owned but not equipped shows the button that
        // equips it, and unowned shows buy.
        if (PlayerData.Instance.itemDict.ContainsKey(data.itemID))
        {
            materialObj.gameObject.SetActive(false);

            if (PlayerData.Instance.role_mine.modelID == data.itemID)
            {
                btnBuy.SetActive(false);
                btnYes.SetActive(true);
                btnNo.SetActive(false);
            }
            else
            {
                btnBuy.SetActive(false);
                btnYes.SetActive(false);
                btnNo.SetActive(true);
            }
        }
        else
        {
            btnBuy.SetActive(true);
            btnYes.SetActive(false);
            btnNo.SetActive(false);
        }
    }

    void ClearAllPreviewModel()
    {
        // Destroy takes effect at the end of the frame, so childCount and indices stay stable
        // during this loop; only children carrying PlayerPreview are removed.
        for (int i = 0; i < modelPreview.transform.childCount; i++)
        {
            if (modelPreview.transform.GetChild(i).GetComponent<PlayerPreview>() != null)
            {
                Destroy(modelPreview.transform.GetChild(i).gameObject);
            }
        }
    }

    public void YesOnClick()
    {
    }

    /// <summary>
    /// Reached when the item is owned but not equipped; it equips the shown item.
    /// </summary>
    public void NoOnClick()
    {
        UseItem(_shopInfoData.itemID);
    }

    public void buyOnClick()
    {
        // Only hero items are handled; for other types the button does nothing.
        if (Singleton<DataManager>.Instance.itemDataList.GetData(_shopInfoData.itemID).type == EnumItemType.Hero)
        {
            int needMaterialCount = Singleton<DataManager>.Instance.heroDataList.GetData(_shopInfoData.itemID).needMaterialCount;
            // Enough material sends a compose request by item ID, with no currency check.
            if (_curMaterialCount >= needMaterialCount)
            {
                Singleton<UIMessageBox>.Instance.ShowLoadingMessage();

                ProtoCode.C2SHeroCompund sendData = new ProtoCode.C2SHeroCompund();
                sendData.id = _shopInfoData.itemID;
                SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_HeroCompund, sendData);
			}
            else
            {
                // Same formula as in InitDialogInfo; this branch runs only when material is short,
                // so the missing share is above zero.
                int cost = Mathf.RoundToInt((needMaterialCount - _curMaterialCount) * 1f / needMaterialCount * _shopInfoData.price);
                switch (_shopInfoData.type)
                {
                    case 1:
                        if (PlayerData.Instance.diamonds < cost)
                        {
                            Singleton<UIMessageBox>.Instance.ShowMessageContent(EldaTec.Localization.Get("IDS_DES_NO_DIAMOND"), MB_TYPE.MB_SCALE_TEXT, 1.3f);
                            return;
                        }
                        break;
                    default:
                        if (PlayerData.Instance.gold < cost)
                        {
                            Singleton<UIMessageBox>.Instance.ShowMessageContent(EldaTec.Localization.Get("IDS_DES_NO_MONEY"), MB_TYPE.MB_SCALE_TEXT, 1.3f);
                            return;
                        }
                        break;
                }

                Singleton<UIMessageBox>.Instance.ShowLoadingMessage();

                Singleton<GameLogicManager>.Instance.IsShowAwardUI = false;
                ProtoCode.C2SBuyItem sendData = new ProtoCode.C2SBuyItem();
                // The buy request carries the shop entry's id, while compose and use send the item
                // ID.
                sendData.itemID = _shopInfoData.id;
                SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_BuyItem, sendData);
            }
        }
    }

    public void FreeGoldClick()
    {
        // Any open message is closed before the loading message appears while the ad request goes
        // to the server.
        Singleton<UIMessageBox>.Instance.HideMessageContent();
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();

        ProtoCode.C2SSeeUnityAd msg = new ProtoCode.C2SSeeUnityAd();
        msg.type = 0;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UnityAD, msg);
    }

    public void CloseOnClick()
    {
        Singleton<UIManagerN>.Instance.CloseUI(true);
    }

    void OnEnable()
    {
        // Each observer added here is removed in OnDisable with the same handler, so reopening the
        // dialog does not register a handler twice.
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UnityAD, CallBack_Protobuf_UnityAD);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_BuyItem, CallBack_Protobuf_BuyItem);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UseItem, CallBack_Protobuf_UseItem);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_HeroCompund, CallBack_Protobuf_HeroCompund);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UnityADFinish, CallBack_Protobuf_UnityADFinish);
        Singleton<TimerManager>.Instance.OnTimerBySecond += OnTimerBySecond;
    }

    void OnDisable()
    {
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UnityAD, CallBack_Protobuf_UnityAD);
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_BuyItem, CallBack_Protobuf_BuyItem);
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UseItem, CallBack_Protobuf_UseItem);
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_HeroCompund, CallBack_Protobuf_HeroCompund);
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UnityADFinish, CallBack_Protobuf_UnityADFinish);
        Singleton<TimerManager>.Instance.OnTimerBySecond -= OnTimerBySecond;
    }

    public void UseItem(string itemID)
    {
        // Saved because the reply handler ignores its payload and equips this ID instead.
        _curItemID = itemID;

        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();

        ProtoCode.C2SUseItem msg = new ProtoCode.C2SUseItem();
        msg.itemID = itemID;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UseItem, msg);
    }

    /// <summary>
    /// Server approved the ad: the cooldown starts now and is saved so it survives reopening the
    /// dialog. Any up-front gold is then played before the rewarded video is shown.
    /// </summary>
    private void CallBack_Protobuf_UnityAD(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();

        int curStamp = int.Parse(Utils.GetTimeStamp(true));
        PlayerPrefs.SetInt("showAdTimeStamp", curStamp);
        _waitADTime = ServerManager.s_videoADtime;
        adTimeText.gameObject.SetActive(true);
        adPlay.SetActive(false);
        adTimeText.text = Utils.GetTimeStr(_waitADTime);
        btnAd.enabled = false;

        AnalyticsWrapper.Instance.GetItem(true, ServerManager.s_videoADGoldStoreS, null, 0, 0, Umeng.GA.BonusSource.Source5);

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("step", "1");
        AnalyticsWrapper.Instance.LogEvent("ad_store_click", parameters, false, true);

        // With no up-front gold, the animation is skipped and the video starts at once through the
        // same callback.
        if (ServerManager.s_videoADGoldStoreS > 0)
            Singleton<UIMessageBox>.Instance.PlayGetGold(EnumPlayerPropKey.Sc, ServerManager.s_videoADGoldStoreS, Callback_PlayGetGold);
        else
            Callback_PlayGetGold(ID_BUTTON.ID_OK);
    }

    void Callback_PlayGetGold(ID_BUTTON button)
    {
        ShowAdReward();
    }

    private void CallBack_Protobuf_BuyItem(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();

        // itemType 1 marks the equipped item and 0 an owned but unequipped one; the old model is
        // cleared first so it does not stay marked.
        if (PlayerData.Instance.itemDict.ContainsKey(PlayerData.Instance.role_mine.modelID))
        {
            PlayerData.Instance.itemDict[PlayerData.Instance.role_mine.modelID].itemType = 0;
        }

        // A new local entry holds only the ID and the equipped mark.
        if (!PlayerData.Instance.itemDict.ContainsKey(_shopInfoData.itemID))
        {
            ProtoCode.ItemInfo itemInfo = new ProtoCode.ItemInfo();
            itemInfo.itemID = _shopInfoData.itemID;
            itemInfo.itemType = 1;
            PlayerData.Instance.itemDict.Add(itemInfo.itemID, itemInfo);
        }
        else
        {
            PlayerData.Instance.itemDict[_shopInfoData.itemID].itemType = 1;
        }

        PlayerData.Instance.role_mine.modelID = _shopInfoData.itemID;

        AnalyticsWrapper.Instance.UseItem(_shopInfoData.itemID, 1, _shopInfoData.price);

        // Tells the store list to redraw this entry with the new state.
        _uiStore.RefreshChooseItem(_id);

        btnBuy.SetActive(false);
        btnYes.SetActive(true);
        btnNo.SetActive(false);

        Singleton<UIMessageBox>.Instance.ShowMessageContent(EldaTec.Localization.Get("IDS_DES_BUY_SUCCESSFUL"), MB_TYPE.MB_POSITION_TEXT, 1.3f);
    }

    void CallBack_Protobuf_UseItem(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        
        if (PlayerData.Instance.itemDict.ContainsKey(PlayerData.Instance.role_mine.modelID))
        {
            PlayerData.Instance.itemDict[PlayerData.Instance.role_mine.modelID].itemType = 0;
        }

        // Unlike the buy and compose replies, no entry is added when the used item is missing from
        // the dictionary.
        PlayerData.Instance.role_mine.modelID = _curItemID;
        if (PlayerData.Instance.itemDict.ContainsKey(_curItemID))
        {
            PlayerData.Instance.itemDict[_curItemID].itemType = 1;
        }

        _uiStore.RefreshChooseItem(_id);

        btnBuy.SetActive(false);
        btnYes.SetActive(true);
        btnNo.SetActive(false);
    }


    void CallBack_Protobuf_UnityADFinish(byte[] _msgData)
    {
        // Shows the finish reward amount; the reply payload is not read.
        Singleton<UIMessageBox>.Instance.PlayGetGold(EnumPlayerDataKey.EnumPlayerPropKey.Sc, ServerManager.s_videoADGoldStoreE, null);

        AnalyticsWrapper.Instance.GetItem(true, ServerManager.s_videoADGoldStoreE, null, 0, 0, Umeng.GA.BonusSource.Source6);
    }

    /// <summary>
    /// Same bookkeeping as the buy reply: the composed hero becomes the equipped model, but there
    /// is no usage analytics call.
    /// </summary>
    void CallBack_Protobuf_HeroCompund(byte[] _msgData)
    {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();

        if (PlayerData.Instance.itemDict.ContainsKey(PlayerData.Instance.role_mine.modelID))
        {
            PlayerData.Instance.itemDict[PlayerData.Instance.role_mine.modelID].itemType = 0;
        }

        if (!PlayerData.Instance.itemDict.ContainsKey(_shopInfoData.itemID))
        {
            ProtoCode.ItemInfo itemInfo = new ProtoCode.ItemInfo();
            itemInfo.itemID = _shopInfoData.itemID;
            itemInfo.itemType = 1;
            PlayerData.Instance.itemDict.Add(itemInfo.itemID, itemInfo);
        }
        else
        {
            PlayerData.Instance.itemDict[_shopInfoData.itemID].itemType = 1;
        }

        PlayerData.Instance.role_mine.modelID = _shopInfoData.itemID;

        _uiStore.RefreshChooseItem(_id);

        btnBuy.SetActive(false);
        btnYes.SetActive(true);
        btnNo.SetActive(false);

        Singleton<UIMessageBox>.Instance.ShowMessageContent(EldaTec.Localization.Get("IDS_DES_BUY_SUCCESSFUL"), MB_TYPE.MB_POSITION_TEXT, 1.3f);
    }

    void ShowAdReward(int rewardGold = 0)
    {
        // The video's completion callback, not this call, reports the finish to the server.
        Singleton<MopubADManager>.Instance.ShowRewardedVideo(AdFinishCallback);
    }

    /// <summary>
    /// Runs when the rewarded video completes; the server reply lands in
    /// CallBack_Protobuf_UnityADFinish.
    /// </summary>
    void AdFinishCallback()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("step", "2");
        AnalyticsWrapper.Instance.LogEvent("ad_store", parameters, false, true);

        ProtoCode.C2SSeeUnityAdFinish msg = new ProtoCode.C2SSeeUnityAdFinish();
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UnityADFinish, msg);
    }

    private void OnTimerBySecond()
    {
        // -1 means idle; InitDialogInfo and the ad reply set a positive wait.
        if (_waitADTime == -1)
        {
            return;
        }

        _waitADTime--;

        // Example: at 1 second left the tick makes it 0, so the sentinel is restored, the button
        // is re-enabled and the play icon shows.
        if (_waitADTime <= 0)
        {
            _waitADTime = -1;
            btnAd.enabled = true;
            adTimeText.gameObject.SetActive(false);
            adPlay.SetActive(true);
        }
        else
        {
            adTimeText.text = Utils.GetTimeStr(_waitADTime);
        }
    }
}
