/*
 * Translates a chat message when its button is pressed and writes the result back into the same
 * text field.
 */
using UnityEngine;
using UnityEngine.UI;
using EldaTec;

public class ChatItem : MonoBehaviour
{

    public Button translateBtn;
    public Text msgInput;
    public string id = "1";

    void OnEnable()
    {
        // The listener is added on enable and removed on disable, so enabling again does not
        // register it twice.
        translateBtn.onClick.AddListener(OnButtonClick);
    }

    void OnDisable()
    {
        translateBtn.onClick.RemoveListener(OnButtonClick);
    }


    void OnButtonClick()
    {
        TranslationOp.GetSyncTraanslateStr(TranslateFinishCalback, msgInput.text, "auto", Utils.GetSystemLangugeBaidu(), id);
    }
    void TranslateFinishCalback(string mSourse, string mResult, string mFrome, string mID)
    {
        msgInput.text = mResult;
    }
}
