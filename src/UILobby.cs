/*
 * Shows a lobby wait timer that counts up once per second from the value given to InitInfoData. It
 * is subscribed to TimerManager only while enabled, and counting stops after WaiteFinish or
 * OnBackClick.
 */
using UnityEngine;
using UnityEngine.UI;


public class UILobby : UIBase {
    public Text needWaitTimeText;
    public CommonDelegate.DelegateVoid_Void CloseLobbyCallback;
    int _waitTime = 0;
    bool _isOpen = false;
    // Use this for initialization
    void Start () {
		
	}

    public void InitInfoData(int time)
    {
        // The starting value is formatted by Utils.GetTimeStr.
        _waitTime = time;
        needWaitTimeText.text = Utils.GetTimeStr(_waitTime);
        _isOpen = true;
    }

    public void OnBackClick()
    {
        _isOpen = false;
        if(CloseLobbyCallback != null)
        {
            CloseLobbyCallback();
        }
    }

    void OnEnable()
    {
        if (Singleton<TimerManager>.Instance != null)
        {
            // Paired with the removal in OnDisable so that a disabled panel does not tick.
            Singleton<TimerManager>.Instance.OnTimerBySecond += OnTimerBySecond;
        }
    }

    void OnDisable()
    {
        if (Singleton<TimerManager>.Instance != null)
        {
            Singleton<TimerManager>.Instance.OnTimerBySecond -= OnTimerBySecond;
        }
    }

    public void WaiteFinish()
    {
        _isOpen = false;
    }

    void OnTimerBySecond()
    {
        if(_isOpen == false)
        {
            return;
        }
        // The timer counts up, e.g. a start of 30 shows 35 after five ticks.
        _waitTime += 1;
        needWaitTimeText.text = Utils.GetTimeStr(_waitTime);
    }
}
