/*
 * Dispatches UDP messages to handlers registered per protocol command. Each frame, Update passes
 * MessageArrive and ShowLog to UdpManager's retrieval calls. MessageArrive invokes the delegate
 * chain stored for the message's command, or logs an error when none exists.
 */
using System.Collections.Generic;
using UnityEngine;
namespace MELMEMEX.Conflict.NET
{
    public class UdpMessageCenter : Singleton<UdpMessageCenter> {
        Dictionary<UdpProtocolCommand, Callback_UdpMessage_Handle> _udpMessage_EventList = new Dictionary<UdpProtocolCommand, Callback_UdpMessage_Handle>();

        public void AddObsever(UdpProtocolCommand protocalType, Callback_UdpMessage_Handle callback) {
            if (_udpMessage_EventList.ContainsKey(protocalType)) {
                // A repeated registration for one command is chained onto the existing delegate,
                // so all of its handlers run for each message.
                _udpMessage_EventList[protocalType] += callback;
            }
            else {
                _udpMessage_EventList.Add(protocalType, callback);
            }
        }

        public void RemoveObserver(UdpProtocolCommand protocalType, Callback_UdpMessage_Handle callback) {
            if (_udpMessage_EventList.ContainsKey(protocalType)) {
                _udpMessage_EventList[protocalType] -= callback;

                // Dropping the emptied key stops MessageArrive from invoking a null delegate.
                if (_udpMessage_EventList[protocalType] == null) {
                    _udpMessage_EventList.Remove(protocalType);
                }
            }
        }

        public void RemoveAllObserver() {
            _udpMessage_EventList.Clear();
        }

        void Update() {
            UdpManager.Instance.GetUdpMessageData(MessageArrive);
            UdpManager.Instance.GetLog(ShowLog);
        }

        void MessageArrive(Event_UdpMessageData data) {
            if (_udpMessage_EventList.ContainsKey(data.eventType)) {
                _udpMessage_EventList[data.eventType](data);
            }
            else {
                Debug.LogError("[UdpMessageCenter] No handler for " + data.eventType);
            }
        }

        void ShowLog(string log) {
            Debug.Log(log);
        }
    }
}
