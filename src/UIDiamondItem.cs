/*
 * Drives one row of the diamond store. InitItem fills the row from its store entry. For the entry
 * whose googleId is "ad", it also subscribes to the two ad network messages and the per-second
 * timer, and OnDisable removes those subscriptions. Paid rows hand the purchase to the payment SDK
 * on click. The ad row runs a round trip: the click sends an ad request, the server reply plays a
 * rewarded video and starts a local cooldown kept in PlayerPrefs, the video's end reports
 * completion, and the completion reply shows the diamond reward.
 */
using ProtoCode;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EldaTec;
using Debug = UnityEngine.Debug;

public class UIDiamondItem : MonoBehaviour
{
    public Text nameText;
    public Text diamondNum;
    public Image icon;
    public Text costValueText;
    public Image adIcon;

    private UIGetDiamond _uiGetDiamond;
    public string itemId;
    public DiamondInfoData diamondInfoData;

    public Image noQueryImg;
    /// <summary>
    /// Seconds left before the next ad can be watched, or -1 when no countdown is running.
    /// OnTimerBySecond counts it down.
    /// </summary>
    private int _waitADTime;

    public Button btnGetGold;
    private string _currCostValueText;
    /// <summary>
    /// Set once in InitItem from whether a rewarded video has loaded. The countdown only ticks
    /// while it is true.
    /// </summary>
    private bool _isCanPlayRewardVideo;

    void Start()
    {

    }

    void OnEnable()
    {
        Debug.Log("OnEnable");
    }

    private void OnDisable()
    {
        // Must match the subscription condition in InitItem so that every observer and timer
        // handler added there is removed.
        if (diamondInfoData.googleId == "ad")
        {
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UnityAD,
            new Callback_NetMessage_Handle(CallBack_Protobuf_UnityAD));

            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UnityADFinish,
                new Callback_NetMessage_Handle(CallBack_Protobuf_UnityADFinish));

            Singleton<TimerManager>.Instance.OnTimerBySecond -= OnTimerBySecond;
        }
    }

    void Update()
    {

    }

    public void ItemOnClick()
    {
        if (itemId != "ad")
        {
            // Records the row's diamond count on the player before payment starts. The lookup
            // throws if itemId is not in the store table.
            PlayerData.Instance.currGetDiamond = Singleton<DataManager>.Instance.diamondInfoDataList.itemDict[itemId].diamondCount;

            U8PayParams param = new U8PayParams();
            param.productId = itemId;
            param.buyNum = 1;
            U8SDKInterface.Instance.Pay(param);
        }
        else
        {
            C2SSeeUnityAd msg = new C2SSeeUnityAd();
            msg.type = 5;
            SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UnityAD, msg);
        }
    }

    public void InitItem(UIGetDiamond target, string itemId, DiamondInfoData data)
    {
        _uiGetDiamond = target;
        this.itemId = itemId;
        diamondInfoData = data;

        if (diamondInfoData.googleId == "ad")
        {
            Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UnityAD,
            new Callback_NetMessage_Handle(CallBack_Protobuf_UnityAD));

            Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UnityADFinish,
                new Callback_NetMessage_Handle(CallBack_Protobuf_UnityADFinish));

            Singleton<TimerManager>.Instance.OnTimerBySecond += OnTimerBySecond;
        }

        // Looks the icon path up again by googleId and loads it from Resources as a Sprite. A
        // missing path leaves the sprite null.
        icon.sprite = Resources.Load(Singleton<DataManager>.Instance.diamondInfoDataList.itemDict[data.googleId].iconPath, typeof(Sprite)) as Sprite;
        icon.SetNativeSize();
        nameText.text = Localization.Get(data.name);

        diamondNum.text =data.diamondCount.ToString();

        if (data.googleId == "ad")
        {
            _isCanPlayRewardVideo = Singleton<MopubADManager>.Instance.IsSuccessLoadRewardedVideoAd();
            if (_isCanPlayRewardVideo)
            {
                costValueText.text = string.Empty; //do not remove
                // SetADText may replace the cleared text with a countdown.
                SetADText();
            }
            else
            {
                // With no video loaded, the ad icon is hidden, noQueryImg is shown, and the price
                // reads as a dash. The countdown never starts in this case.
                adIcon.gameObject.SetActive(false);
                noQueryImg.gameObject.SetActive(true);
                costValueText.text = "-";
            }
        }
        else
        {
            // Prices come from BuyDiamondDic once it has entries. If an entry is missing for this
            // googleId, a KeyNotFoundException is thrown.
            if (PlayerData.Instance.BuyDiamondDic != null && PlayerData.Instance.BuyDiamondDic.Count > 0)
            {
                noQueryImg.gameObject.SetActive(false);
                Debug.Log("costValueText  =" + PlayerData.Instance.BuyDiamondDic[data.googleId]);
                costValueText.text = PlayerData.Instance.BuyDiamondDic[data.googleId];
            }               
            else
            {
                noQueryImg.gameObject.SetActive(true);
                costValueText.text = "-";
            }
            adIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Restores the ad cooldown when the row is built. With no saved stamp, the default of "now
    /// minus the gap" makes the ad available at once. Example: with a 600s gap and the last view
    /// 200s ago, the wait is 400s, shown as text with the button disabled.
    /// </summary>
    void SetADText()
    {
        _waitADTime = -1;
        int ts = int.Parse(Utils.GetTimeStamp(true));
        int prv_ts = PlayerPrefs.GetInt("showAdTimeStampDiamond", ts - ServerManager.s_videoADtimeDiamond);
        if (ts - prv_ts >= ServerManager.s_videoADtimeDiamond)
        {
            costValueText.text = string.Empty;
            btnGetGold.enabled = true;
        }
        else
        {
            _waitADTime = ServerManager.s_videoADtimeDiamond - (ts - prv_ts);
            costValueText.text = Utils.GetTimeStr(_waitADTime);
            btnGetGold.enabled = false;
        }
    }

    private void Callback_PlayGetGold(ID_BUTTON button)
    {

    }

    /// <summary>
    /// Saves the timestamp and starts the cooldown before the video plays, so rebuilding the row
    /// keeps the wait.
    /// </summary>
    private void ShowAdReward()
    {
        int ts = int.Parse(Utils.GetTimeStamp(true));
        PlayerPrefs.SetInt("showAdTimeStampDiamond", ts);
        _waitADTime = ServerManager.s_videoADtimeDiamond;
        costValueText.text = Utils.GetTimeStr(_waitADTime);
        btnGetGold.enabled = false;
        Singleton<MopubADManager>.Instance.ShowRewardedVideo(AdFinishCallback);
    }

    /// <summary>
    /// Logs an analytics step and tells the server the video finished. The server's reply then
    /// triggers CallBack_Protobuf_UnityADFinish.
    /// </summary>
    void AdFinishCallback()
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("step", "2");
        AnalyticsWrapper.Instance.LogEvent("ad_diamond", args, false, true);

        C2SSeeUnityAdFinish msg = new C2SSeeUnityAdFinish();
        msg.type = 5;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UnityADFinish, msg);
    }

    void CallBack_Protobuf_UnityAD(byte[] _msgData)
    {
        ShowAdReward();
    }

    void CallBack_Protobuf_UnityADFinish(byte[] _msgData)
    {
         // Shows a reward popup for ServerManager.s_videoADDiamondE diamonds under the Hc key.
         Singleton<UIMessageBox>.Instance.PlayGetGold(EnumPlayerPropKey.Hc, ServerManager.s_videoADDiamondE, Callback_PlayGetGold);          
    }

    /// <summary>
    /// Ticks once per second. At zero it clears the text and re-enables the button; otherwise it
    /// shows the remaining time.
    /// </summary>
    void OnTimerBySecond()
    {
        if (!_isCanPlayRewardVideo) { return; }
        if (_waitADTime == -1) { return; }
        --_waitADTime;

        if (_waitADTime <= 0)
        {
            _waitADTime = -1;
            costValueText.text = string.Empty;
            btnGetGold.enabled = true;
        }
        else
        {
            costValueText.text = Utils.GetTimeStr(_waitADTime);
        }
    }

}
