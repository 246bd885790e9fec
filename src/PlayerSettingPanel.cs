using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's settings page: nickname, head icon and head frame of role_mine.
/// </summary>
public class PlayerSettingPanel : MonoBehaviour
{
    public GameObject PlayerName;
    public Image headIcon;
    public Image headFrame;

    void OnEnable()
    {
        PlayerName.GetComponent<Text>().text = PlayerData.Instance.role_mine.nickName;
        ChangeHead();
    }

    /// <summary>
    /// Shows the current head icon and frame again, after the head or frame page changed them.
    /// </summary>
    public void ChangeHead()
    {
        headIcon.sprite = Resources.Load(Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headIcon).icon, typeof(Sprite)) as Sprite;
        headFrame.sprite = Resources.Load(Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headFrame).icon, typeof(Sprite)) as Sprite;
    }
}
