using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Routes each incoming TCP message to the handlers registered for its command, one multicast
/// delegate per command. The lobby link (SocketManager) and the map link (TcpManager) share it.
/// </summary>
public class MessageCenter : Singleton<MessageCenter>
{
    private Dictionary<ProtocolCommand, Callback_NetMessage_Handle> _netMessage_EventList = new Dictionary<ProtocolCommand, Callback_NetMessage_Handle>();

    public void addObsever(ProtocolCommand protocalType, Callback_NetMessage_Handle callback)
    {
        if (_netMessage_EventList.ContainsKey(protocalType))
        {
            _netMessage_EventList[protocalType] += callback;
        }
        else
        {
            _netMessage_EventList.Add(protocalType, callback);
        }
    }

    public void removeObserver(ProtocolCommand protocalType, Callback_NetMessage_Handle callback)
    {
        if (_netMessage_EventList.ContainsKey(protocalType))
        {
            _netMessage_EventList[protocalType] -= callback;
            if (_netMessage_EventList[protocalType] == null)
            {
                _netMessage_EventList.Remove(protocalType);
            }
        }
    }

    /// <summary>
    /// The receive threads fill the links' queues; they are drained here once per frame, so the
    /// handlers run on the main thread.
    /// </summary>
    void Update()
    {
        DispatchQueue(SocketManager.Instance.netMessageDataQueue);
        DispatchQueue(TcpManager.Instance.netMessageDataQueue);
    }

    private void DispatchQueue(Queue<Event_NetMessageData> queue)
    {
        while (true)
        {
            Event_NetMessageData data;
            // The lock is held only to take one message, so a handler may send, close the link or
            // clear the queue.
            lock (queue)
            {
                if (queue.Count == 0)
                {
                    return;
                }
                data = queue.Dequeue();
            }
            MessageArrive(data);
        }
    }

    private void MessageArrive(Event_NetMessageData data)
    {
        Callback_NetMessage_Handle callback;
        if (_netMessage_EventList.TryGetValue(data._eventType, out callback))
        {
            callback(data._eventData);
        }
        else
        {
            Debug.Log("[MessageCenter] No handler for " + data._eventType);
        }
    }
}
