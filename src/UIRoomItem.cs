/*
 * Room slot entry that shows a nickname through RefreshItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRoomItem : MonoBehaviour 
{
    public Image headImg;

    /// <summary>
    /// 如果是真实的玩家 显示玩家的昵称
    /// </summary>
    public Text nickNameText;

    public void RefreshItem(string name)
    {
        nickNameText.text = name;
    }
}
