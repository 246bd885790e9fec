/*
 * Shows the server notice title and text held by ServerManager. The close button hides the notice
 * and starts the welcome screen's auto login.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINotice : MonoBehaviour
{
    public Text Title;
    public Text NoticeContent;
    public UIWelcome welcome;

    public GameObject goolGe;

    // Use this for initialization
    void Start()
    {
        NoticeContent.text = ServerManager.serverNoticeContent;
        Title.text = ServerManager.serverNoticeTitle;

        // Only the value 2 reveals the update button; any other value leaves the button as it was
        // set up in the scene.
        if (ServerManager.s_needForceUpdate == 2)
        {
            goolGe.SetActive(true);
        }
        else
        {

        }
    }

    public void ClickCloseButton()
    {
        gameObject.SetActive(false);
        welcome.AutoLogin();
    }

    public void ClickGoolGeButton()
    {
        // Opens the address ServerManager supplies for the forced update.
        Application.OpenURL(ServerManager.s_forceUpdateUrl);
    }
}
