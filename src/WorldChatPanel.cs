using UnityEngine;
using ProtoCode;
using EldaTec;

/// <summary>
/// World chat list: the history kept in PlayerData, then each new world message as it arrives. Rows
/// carry ChatOtherItem; tapping another player's head opens tipPanel.
/// </summary>
public class WorldChatPanel : MonoBehaviour
{
    public ChatOtherItem itemPrefab;
    public GameObject content;
    public ChatTipPanel tipPanel;

    private int _count;

    void OnEnable()
    {
        for (int i = 0; i < content.transform.childCount; i++)
        {
            Destroy(content.transform.GetChild(i).gameObject);
        }
        _count = 0;
        foreach (S2CChat chat in PlayerData.Instance.WorldChatList)
        {
            AddItem(chat);
        }
        Singleton<ChatMessageCenter>.Instance.ReceiveMessageEvent += OnReceiveMessage;
    }

    void OnDisable()
    {
        if (Singleton<ChatMessageCenter>.Instance != null)
        {
            Singleton<ChatMessageCenter>.Instance.ReceiveMessageEvent -= OnReceiveMessage;
        }
    }

    /// <summary>
    /// Private messages are not world chat (ChatMessageCenter stores them per friend).
    /// </summary>
    void OnReceiveMessage(S2CChat chat)
    {
        if (chat.channel != (int)E_CHAT_CHANNEL.Private)
        {
            AddItem(chat);
        }
    }

    void AddItem(S2CChat chat)
    {
        ChatOtherItem item = UITools.AddChild(content, itemPrefab.gameObject).GetComponent<ChatOtherItem>();
        item.gameObject.SetActive(true);
        item.ItemIndex = _count++;
        item.ItemId = chat.data.roleID;
        item.IsMine = chat.data.roleID == PlayerData.Instance.role_mine.roleID;
        item.tipPanel = tipPanel;
        item.msgText.text = string.Format("【{0}】: {1}", chat.data.name, chat.str);
    }
}
