/*
 * Base for the singleton sync proxies, giving them one on/off switch and thin wrappers over the
 * networking singletons. The Send overloads use TCP for ProtocolCommand and UDP for
 * UdpProtocolCommand. Each one returns without sending while the switch is off, and it stays off
 * until On is called. The observer helpers register and remove handlers with the TCP or UDP
 * message centre and do nothing when that centre's instance is null. The Deserialize helpers pass
 * payloads to the matching manager's protobuf decoder.
 */
using ProtoBuf;
using MELMEMEX.Conflict.NET;
using UnityEngine;

namespace MELMEMEX.Conflict.Model {
    /// <summary>
    /// 同步帧游戏数据的基类
    /// </summary>
    public class SynBaseProxy <T> : Singleton<T> where T : SynBaseProxy<T> {
        /// <summary>是否生效</summary>
        private bool _isOn;

        /// <summary>开启帧同步功能</summary>
        public void On() {
            // Must be called before any Send has an effect; _isOn starts false.
            _isOn = true;
        }
        /// <summary>关闭帧同步功能</summary>
        public void Off() {
            _isOn = false;
        }
        /// <summary>发送数据</summary>
        protected void Send(ProtocolCommand protocalType, IExtensible data) {
            //未开启时不发送
            if (!_isOn) {
                return;
            }
            TcpManager.Instance.SendMessage(protocalType, data);
        }
        /// <summary>发送数据</summary>
        protected void Send(UdpProtocolCommand protocalType, IExtensible data) {
            //未开启时不发送
            if (!_isOn) {
                return;
            }
            UdpManager.Instance.Send(protocalType, data);
        }
        /// <summary>发送数据</summary>
        protected void Send(UdpProtocolCommand protocalType, IExtensible data, out uint number) {
            // number is cleared first, so callers get 0 whenever the proxy is off.
            number = 0;
            //未开启时不发送
            if (!_isOn) {
                return;
            }
            UdpManager.Instance.Send(protocalType, data, out number);
        }
        /// <summary>事件绑定</summary>
        protected void AddObsever(ProtocolCommand protocalType, Callback_NetMessage_Handle callback) {
            // Registration is skipped when no message centre exists, and nothing is kept to retry
            // later.
            if (MessageCenter.Instance == null) {
                return;
            }
            MessageCenter.Instance.addObsever(protocalType, callback);
        }
        /// <summary>事件绑定</summary>
        protected void AddObsever(UdpProtocolCommand protocalType, Callback_UdpMessage_Handle callback) {
            if (UdpMessageCenter.Instance == null) {
                return;
            }
            UdpMessageCenter.Instance.AddObsever(protocalType, callback);
        }
        /// <summary>事件移除</summary>
        protected void RemoveObserver(ProtocolCommand protocalType, Callback_NetMessage_Handle callback) {
            if (MessageCenter.Instance == null) {
                return;
            }
            MessageCenter.Instance.removeObserver(protocalType, callback);
        }
        /// <summary>事件移除</summary>
        protected void RemoveObserver(UdpProtocolCommand protocalType, Callback_UdpMessage_Handle callback) {
            if (UdpMessageCenter.Instance == null) {
                return;
            }
            UdpMessageCenter.Instance.RemoveObserver(protocalType, callback);
        }
        /// <summary>反序列化</summary>
        protected TExtensible Deserialize<TExtensible>(byte[] data) where TExtensible : IExtensible {
            // For raw bytes from the TCP path.
            return TcpManager.ProtoBuf_Deserialize<TExtensible>(data);
        }
        /// <summary>反序列化</summary>
        protected TExtensible Deserialize<TExtensible>(Event_UdpMessageData data) where TExtensible : IExtensible {
            // The UDP variant takes its payload from the event's eventData.
            return UdpManager.ProtoBuf_Deserialize<TExtensible>(data.eventData);
        }
    }
}
