/*
 * Switches between the world and friend-query sub-panels by index, and closes itself through the
 * UI manager.
 */
using UnityEngine;
using EldaTec.UIFrame;
using EldaTec;

public class ChatPanel : UIBase
{
    public WorldPanel worldPanel;
    public QueryFriendPanel queryFriendPanel;
    private int _index;

    private void Awake()
    {
        // _index starts at 0, so passing 1 always differs from it and shows the world panel on
        // open.
        OnClickIndexButton(1);
    }
    public void OnClickIndexButton(int index)
    {
        if (index != _index)
        {
            _index = index;
            if (worldPanel != null)
                worldPanel.gameObject.SetActive(_index == 1);

            if (queryFriendPanel != null)
                queryFriendPanel.gameObject.SetActive(_index == 2);
        }
    }

    public void CloseBtnClick()
    {
        Singleton<UIManagerN>.Instance.CloseUI(true);
    }
}
