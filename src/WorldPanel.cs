/*
 * Sends world chat messages with a send cooldown that survives reopening the panel. Each send
 * saves a timestamp in PlayerPrefs, OnEnable rebuilds the remaining wait from it, and the
 * per-second timer counts it down. isEnable is the gate that SendChatMessage checks, and
 * _waitChatTime is -1 whenever no wait is running.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ProtoCode;
using Object = UnityEngine.Object;

public class WorldPanel : MonoBehaviour
{
    public WorldChatPanel worldChatPanel;
    public InputField input;
    public Button sendBtn;

    int _waitChatTime = 0;
    public bool isEnable = true;

    void OnEnable()
    {      
        worldChatPanel.gameObject.SetActive(true);
        // Subscribed here and removed in OnDisable, so the countdown only runs while the panel is
        // active.
        Singleton<TimerManager>.Instance.OnTimerBySecond += OnTimerBySecond;
        SetChatWaitTime();
    }

    void OnDisable()
    {  
        worldChatPanel.gameObject.SetActive(false);
        Singleton<TimerManager>.Instance.OnTimerBySecond -= OnTimerBySecond;
    }

    public void OnButtonClick()
    {
        // Empty input only shows a localized hint: nothing is sent and the cooldown is left as it
        // is.
        if (String.IsNullOrEmpty(input.text))
        {
            string txt = EldaTec.Localization.Get("IDS_DES_CHAT_EMPTY");
            Singleton<UIMessageBox>.Instance.ShowMessageContent(txt, MB_TYPE.MB_SCALE_TEXT, 1.3f);
        }
        else
        {
            SendChatMessage(input.text);
        }
    }

    void SendChatMessage(string message)
    {
        if (isEnable)
        { 
            // The stamp is saved before the message is sent, so the cooldown starts whether or not
            // the send goes through.
            int ts = int.Parse(Utils.GetTimeStamp(true));
            PlayerPrefs.SetInt("chat_time", ts);
            _waitChatTime = ServerManager.s_chat_gap_time;
            isEnable = false;
            C2SChat req = new C2SChat();
            req.channel = (int)E_CHAT_CHANNEL.World;
            req.str = message;
            Debug.Log("[WorldChatPanel] protobuf_Chat");
            SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_Chat, req);
            input.text = string.Empty;
        }
        else
        {
            Debug.Log("[worldPanel] ");
            // _waitChatTime is the remaining seconds shown in the wait message.
            string txt = String.Format(EldaTec.Localization.Get("IDS_DES_CHAT_AWAIT"), _waitChatTime);
            Singleton<UIMessageBox>.Instance.ShowMessageContent(txt, MB_TYPE.MB_SCALE_TEXT, 1.3f);
        }
    }

    void SetChatWaitTime()
    {
        _waitChatTime = -1;
        int ts = int.Parse(Utils.GetTimeStamp(true));
        // A missing stamp defaults to "now minus the gap", which allows sending at once. Example:
        // with a 10s gap and the last send 4s ago, 6s remain and sending stays disabled.
        int prv_ts = PlayerPrefs.GetInt("chat_time", ts - ServerManager.s_chat_gap_time);
        if (ts - prv_ts >= ServerManager.s_chat_gap_time)
        {
            isEnable = true;
        }
        else
        {
            _waitChatTime = ServerManager.s_chat_gap_time - (ts - prv_ts);
            isEnable = false;
        }
    }

    void OnTimerBySecond()
    {
        if (_waitChatTime == -1) { return; }
        --_waitChatTime;
        // At zero the wait resets to -1 and sending is allowed again. For example, a wait of 6
        // takes six ticks.
        if (_waitChatTime <= 0)
        { 
            _waitChatTime = -1;
            isEnable = true;
        }else
        {
            isEnable = false;
        }
    }
}
