using UnityEngine;
using EldaTec;
using UnityEngine.UI;

/// <summary>
/// New player (the default) keeps the guide on. Old player turns it off.
/// </summary>
public class UIGuideDialog : MonoBehaviour
{
    private UIMessageBox.OnClickCallback _buttonClicked;
    public Text contentText;

    private bool isShowGuide = true;
    void Start()
    {
        contentText.text = Localization.Get("IDS_MESSAGE_GUIDE_11");
    }

    public void InitCallback(UIMessageBox.OnClickCallback callback)
    {
        _buttonClicked = callback;
    }

    public void OnClickNewPlayer()
    {
        isShowGuide = true;
        contentText.text = Localization.Get("IDS_MESSAGE_GUIDE_11");
    }

    public void OnClickOldPlayer()
    {
        isShowGuide = false;
        contentText.text = Localization.Get("IDS_MESSAGE_GUIDE_12");
    }

    public void OnClickOK()
    {
        if (_buttonClicked != null)
        {
            // Reports OK when the guide was chosen and CANCEL otherwise. The callback is then
            // cleared, so it fires at most once.
            _buttonClicked((isShowGuide == true ? ID_BUTTON.ID_OK : ID_BUTTON.ID_CANCEL));
        }
        Destroy(gameObject);
        _buttonClicked = null;
    }
}
