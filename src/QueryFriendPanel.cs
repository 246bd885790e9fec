using UnityEngine;
using EldaTec;

/// <summary>
/// Friend tab of the chat panel: one GameFriendsItem row per friend in PlayerData, rebuilt each time
/// the tab is shown.
/// </summary>
public class QueryFriendPanel : MonoBehaviour
{
    public GameFriendsItem itemPrefab;
    public GameObject content;

    void OnEnable()
    {
        for (int i = 0; i < content.transform.childCount; i++)
        {
            Destroy(content.transform.GetChild(i).gameObject);
        }
        foreach (FriendData data in PlayerData.Instance.FriendDataDic.Values)
        {
            GameFriendsItem item = UITools.AddChild(content, itemPrefab.gameObject).GetComponent<GameFriendsItem>();
            item.gameObject.SetActive(true);
            item.SetFriendData(data);
        }
    }
}
