/*
 * Runs a panel that refills vitality in two ways: buying it with gold from the server, or watching
 * a rewarded video once a cooldown has passed. OnEnable subscribes to the server replies and to a
 * one-second timer, then InitData fills the labels from PlayerData and ServerManager settings. It
 * also checks the ad cooldown, whose start time is kept in PlayerPrefs. Each server reply updates
 * PlayerData, refreshes the text with InitData(false) and notifies listeners. OnTimerBySecond
 * counts the cooldown down and turns the ad button back on at zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ProtoCode;
using EldaTec;

public class UIGetVitality : MonoBehaviour
{
	public Text needCoins;
	public Text getVitality;
	public Text leavingNum;
	public Text remAdTime;
	public Button vitalityTextBtn;
	public Text remAdCount;//剩余次数

	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Seconds left on the ad cooldown; -1 means no countdown, and OnTimerBySecond does nothing
	/// then.
	/// </summary>
	private int _waitADTime = -1;
	/// <summary>
	/// With isInitData false only the text is refreshed, and the cooldown display stays as the
	/// caller set it.
	/// </summary>
	public void InitData(bool isInitData = true)
	{
		needCoins.text = PlayerData.Instance.nextCostSc.ToString(); 
		// With a maximum of 5 and 2 bought, the label is formatted with 3 and 5.
		int leftBuyCount = PlayerData.Instance.maxCanBuyCount - PlayerData.Instance.hasBuyCount;
		string buyTimesContent = string.Format(Localization.Get("IDS_DES_VIT_DAY_TIMES"), leftBuyCount, PlayerData.Instance.maxCanBuyCount);
		leavingNum.text = buyTimesContent;
		getVitality.text = PlayerData.Instance.nextGotVit.ToString();
		//设置看广告次数
		int leftSeeCount = ServerManager.s_videoADCountVitality - PlayerData.Instance.canSeeAdCount;
		string canSeeCountContent = string.Format(Localization.Get("IDS_DES_VIT_DAY_TIMES"), leftSeeCount, ServerManager.s_videoADCountVitality);
		remAdCount.text = canSeeCountContent;
		
		if(isInitData)
		{
			int _curTimestamp = int.Parse(Utils.GetTimeStamp(true));
			// With no stored time, the default is exactly one cooldown ago, so the check below
			// passes. For a 300-second cooldown at time 1000, the default is 700 and 1000 - 700 =
			// 300 >= 300.
			int _recordTimestamp = PlayerPrefs.GetInt("showADTimestampGetVit", _curTimestamp - ServerManager.s_videoADtimeVitality);
			if (_curTimestamp - _recordTimestamp >= ServerManager.s_videoADtimeVitality)
			{
				remAdTime.gameObject.SetActive(false);
				remAdCount.gameObject.SetActive(true);
				vitalityTextBtn.enabled = true;
			}
			else
			{
				// A 300-second cooldown recorded at 900, read at 1000, leaves 200 seconds; the
				// label is written on the next timer tick.
				_waitADTime = ServerManager.s_videoADtimeVitality - (_curTimestamp - _recordTimestamp);
				remAdTime.gameObject.SetActive(true);
				remAdCount.gameObject.SetActive(false);
				vitalityTextBtn.enabled = false;
			}
		}
	}

	void OnEnable()
	{
		Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_GetVitality, CallBack_protobuf_GetVitality);
		Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UnityAD, CallBack_protobuf_UnityAD);
		Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UpdateVitality, CallBack_protobuf_UpdateVitality);
		Singleton<TimerManager>.Instance.OnTimerBySecond += OnTimerBySecond;
		// Runs after subscribing, so reopening the panel works out the cooldown again from
		// PlayerPrefs.
		InitData();
	}

	void OnDisable()
	{
		if(null != Singleton<MessageCenter>.Instance)
		{
			Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_GetVitality, CallBack_protobuf_GetVitality);
			Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UnityAD, CallBack_protobuf_UnityAD);
			Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UpdateVitality, CallBack_protobuf_UpdateVitality);
		}
		Singleton<TimerManager>.Instance.OnTimerBySecond -= OnTimerBySecond;
	}

	private void CallBack_protobuf_GetVitality(byte[] _msgData)
	{
		Singleton<UIMessageBox>.Instance.StopLoadingMessage();
		S2CBuyVitality re = SocketManager.ProtoBuf_Deserialize<S2CBuyVitality>(_msgData);

		int addValue = PlayerData.Instance.vitality;
		PlayerData.Instance.vitality = re.vitality;
		PlayerData.Instance.hasBuyCount = re.hasBuyCount;
		PlayerData.Instance.nextCostSc = re.nextCostSc;
		PlayerData.Instance.nextGotVit = re.nextGotVit;
		// The price is read from needCoins before InitData(false) rewrites it with the next cost,
		// so this step must come first.
		PlayerData.Instance.gold -= int.Parse(needCoins.text);
		addValue = PlayerData.Instance.vitality - addValue;
		string content =string.Format(Localization.Get("IDS_DES_VIT_BUY_SUC"), addValue);
		Singleton<UIMessageBox>.Instance.ShowMessageContent(content, MB_TYPE.MB_SCALE_TEXT, 1.3f);

		InitData(false);
		if(PlayerData.Instance.OnRefreshPlayerPropCallback != null)
			PlayerData.Instance.OnRefreshPlayerPropCallback();
	}

	// Update is called once per frame
	void Update () 
	{
	}

	public void CloseBtnClick()
	{
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// 点击立即购买
	/// </summary>
	public void BuyBtnClick()
	{
		int leftBuyCount = PlayerData.Instance.maxCanBuyCount - PlayerData.Instance.hasBuyCount;
		// The request is sent only when buys remain and gold covers the cost. Otherwise the
		// remaining buy count is checked before gold to choose the message.
		if (leftBuyCount > 0 && PlayerData.Instance.nextCostSc <= PlayerData.Instance.gold)
		{
			S2CBuyVitality re = new S2CBuyVitality();
			SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetVitality, re);
		}
		else if (leftBuyCount <= 0)
		{
			string content = Localization.Get("IDS_DES_VIT_BUY_MAX");
			Singleton<UIMessageBox>.Instance.ShowMessageContent(content, MB_TYPE.MB_SCALE_TEXT, 1.3f);
		}
		else if (PlayerData.Instance.nextCostSc > PlayerData.Instance.gold)
		{
			string content = Localization.Get("IDS_MESSAGE_SC_NOT_ENOUGH");
			Singleton<UIMessageBox>.Instance.ShowMessageContent(content, MB_TYPE.MB_SCALE_TEXT, 1.3f);
		}
		else
		{
			string content = Localization.Get("IDS_DES_VIT_BUY_MAXD");
			Singleton<UIMessageBox>.Instance.ShowMessageContent(content, MB_TYPE.MB_SCALE_TEXT, 1.3f);
		}
	}

	public void SeeADBtnClick()
	{
		int leftSeeCount = ServerManager.s_videoADCountVitality - PlayerData.Instance.canSeeAdCount;
		if (leftSeeCount <= 0)
		{
			string content = Localization.Get("IDS_DES_VIT_ADS_COUNT_NOT_ENOUGH");
			Singleton<UIMessageBox>.Instance.ShowMessageContent(content, MB_TYPE.MB_SCALE_TEXT, 1.3f);
		}
		else
		{
			// The loading message is stopped in CallBack_protobuf_UpdateVitality.
			Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
			C2SSeeUnityAd re = new C2SSeeUnityAd();
			re.type = 3;
			SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UnityAD, re);
		}
	}

	private void CallBack_protobuf_UpdateVitality(byte[] _msgData)
	{
		Singleton<UIMessageBox>.Instance.StopLoadingMessage();
		S2CUpVit re = SocketManager.ProtoBuf_Deserialize<S2CUpVit>(_msgData);

		PlayerData.Instance.vitality = re.vit;
		// Counted locally; InitData uses it for the remaining-ads label.
		PlayerData.Instance.canSeeAdCount ++;

		string content = string.Format(Localization.Get("IDS_DES_VIT_ADS_COMPLETE"), ServerManager.s_videoADPointVitality);
		Singleton<UIMessageBox>.Instance.ShowMessageContent(content, MB_TYPE.MB_SCALE_TEXT, 1.3f);
		if (PlayerData.Instance.OnRefreshPlayerPropCallback != null)
			PlayerData.Instance.OnRefreshPlayerPropCallback();
		
		InitData(false);
		remAdTime.gameObject.SetActive(true);
		remAdCount.gameObject.SetActive(false);
		int _curTimestamp = int.Parse(Utils.GetTimeStamp(true));
		// The start time is stored so InitData resumes the cooldown when the panel is reopened.
		PlayerPrefs.SetInt("showADTimestampGetVit", _curTimestamp);
		_waitADTime = ServerManager.s_videoADtimeVitality;
		// The label is set now because OnTimerBySecond only writes it after its next decrement.
		remAdTime.text = Utils.GetTimeStr(_waitADTime);
		vitalityTextBtn.enabled = false;

		StartCoroutine(ShowAD());
	}
	
	/// <summary>
	/// Waits 0.5 seconds of scaled game time, then shows the rewarded video with no callback.
	/// </summary>
	private System.Collections.IEnumerator ShowAD()
	{
		yield return new WaitForSeconds(0.5f);
		Singleton<MopubADManager>.Instance.ShowRewardedVideo(null);
	}


	private void CallBack_protobuf_UnityAD(byte[] _msgData)
	{
	}

	/// <summary>
	/// From 2, a tick shows 1. From 1, it reaches 0, resets to -1, swaps the timer label back to
	/// the count and turns the ad button on again.
	/// </summary>
	private void OnTimerBySecond()
	{
		if (_waitADTime == -1)
			return;
		_waitADTime --;
		if (_waitADTime <= 0)
		{
			_waitADTime = -1;
			remAdTime.gameObject.SetActive(false);
			remAdCount.gameObject.SetActive(true);
			vitalityTextBtn.enabled = true;
			return;
		}

		remAdTime.text = Utils.GetTimeStr(_waitADTime);
	}
}
