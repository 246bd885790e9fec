/*
 * A scroller cell that shows one friend's name, head icon and frame, plus either an online marker
 * or how long ago they last logged in. SetFriendData fills the widgets and records the friend as
 * PlayerData's current friend. ShowTime turns a login timestamp in Unix seconds into a localized
 * elapsed-time string. DeleteFriend opens a tip panel carrying the shown name.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using EldaTec;


public class GameFriendsItem : EnhancedScrollerCellView
{
    public delegate void GameFriendDelegate(EnhancedScrollerCellView cell);
    public GameFriendDelegate selected;

    private FriendData _data;

    public Text nameText;
    public Image duanWeiIcon;
    public Text duanWeiText;
    public Text startGametTime;
    public Image headIcon;
    public Image headFrame;
    public TipPanel tipPanel;

    void Awake()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void SetFriendData(FriendData data)
    {
        _data = data;
        // Each call overwrites this shared id, so it holds the roleID of the last cell filled.
        PlayerData.Instance.currFriendId = data.roleID;
        Debug.Log("[GameFriendsItem]  PlayerData.Instance.currFriendId =" + PlayerData.Instance.currFriendId);
        nameText.text = data.name;
        // The icon and frame ids are looked up in the item table, and the icon path found there is
        // loaded from Resources as a Sprite.
        headIcon.sprite = Resources.Load(Singleton<DataManager>.Instance.itemDataList.GetData(data.headIcon).icon, typeof(Sprite)) as Sprite;
        headFrame.sprite = Resources.Load(Singleton<DataManager>.Instance.itemDataList.GetData(data.headFrame).icon, typeof(Sprite)) as Sprite;

        // Any nonzero state counts as online and shows the localized online text in orange; zero
        // shows the time since lastLoginTime.
        if (data.state != 0)
        {
            string onStr = Localization.Get("IDS_DES_CHAT_ON");
            startGametTime.text = string.Format("<color=#f37017>{0}</color>", onStr);
        }
        else
        {
            startGametTime.text = ShowTime(data.lastLoginTime);
        }
    }

    public string ShowTime(int second)
    {
        string time = string.Empty;
        long now = System.Convert.ToInt32(System.DateTime.UtcNow.Subtract(System.DateTime.Parse("1970-1-1")).TotalSeconds);
        second = (int)now - second;
        Debug.Log("[FriendinviteItem] second =" + second);

        // Integer division floors the units: 7500 seconds gives 125 mins, then 2 hours, so the
        // TIME1 text is used with 2.
        int mins = Mathf.FloorToInt(second / 60);
        if (mins < 60)
        {
            time = string.Format(Localization.Get("IDS_DES_CHAT_ON_TIME"), mins);
            return time;
        }

        int hours = Mathf.FloorToInt(mins / 60);

        if (hours < 24)
        {
            time = string.Format(Localization.Get("IDS_DES_CHAT_ON_TIME1"), hours);
            return time;
        }

        int days = Mathf.FloorToInt(hours / 24);
        if (days < 30)
        {
            time = string.Format(Localization.Get("IDS_DES_CHAT_ON_TIME2"), days);
            return time;
        }

        // Months are 30-day blocks and years are 12 of them, so 400 days gives 13 months and then
        // 1 year.
        int months = Mathf.FloorToInt(days / 30);

        if (months < 12)
        {
            time = string.Format(Localization.Get("IDS_DES_CHAT_ON_TIME3"), months);
            return time;
        }

        int years = Mathf.FloorToInt(months / 12);

        time = string.Format(Localization.Get("IDS_DES_CHAT_ON_TIME4"), years);
        return time;
    }

    /// <summary>
    /// 删除好友
    /// </summary>
    public void DeleteFriend()
    {
        TipPanel panel = (TipPanel)Singleton<EldaTec.UIFrame.UIManagerN>.Instance.OpenUI("Prefabs/UI/AddFriends/TipPanel", null, true);
        panel.InitData(nameText.text);
    }
}
