/*
 * Receives chat packets from MessageCenter and deserializes each into S2CChat. Private-channel
 * messages go to the friend chat store and all others to the world chat store. It then raises
 * ReceiveMessageEvent.
 */
using UnityEngine;
using ProtoCode;
using EldaTec;
using System;

public class ChatMessageCenter : Singleton<ChatMessageCenter>
{
    public event Action<S2CChat> ReceiveMessageEvent;
    private void OnEnable()
    {
        // The subscription lasts only while this object is enabled.
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_Chat, CallBack_Protobuf_Chat);
    }

    private void OnDisable()
    {
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_Chat, CallBack_Protobuf_Chat);
    }

    private void CallBack_Protobuf_Chat(byte[] _data)
    {
		S2CChat chat = SocketManager.ProtoBuf_Deserialize<S2CChat>(_data);
        if (chat.channel == (int)E_CHAT_CHANNEL.Private)
        {
            PlayerData.Instance.SetFriendChatDic(chat);
        }
        else
        {
            PlayerData.Instance.SetWorldChatDic(chat);
        }
        if (ReceiveMessageEvent != null)
        {
            ReceiveMessageEvent(chat);
        }
    }
}
