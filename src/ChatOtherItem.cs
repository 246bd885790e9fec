/*
 * One chat entry. Clicking the head opens the tip panel for the sender's id unless the entry is
 * marked as the local player's. The translate button replaces the message text with the translated
 * result.
 */
using UnityEngine;
using UnityEngine.UI;
using EldaTec;

public class ChatOtherItem : MonoBehaviour
{
    public int ItemIndex { get; set; }

    public int ItemId { get; set; }

    public bool IsMine { get; set; }

    public ChatTipPanel tipPanel;

    public Text msgText;

    public void HeadButtonClick()
    {
        if (!IsMine)
        {
            Debug.Log("[ChatOtherItem] id =" + ItemId);
            Debug.Log("[ChatOtherItem] ItemIndex =" + ItemIndex);
            tipPanel.gameObject.SetActive(true);
            tipPanel.InitData(ItemId);
        }else
        {
            Debug.Log("[ChatOtherItem] !IsMine");
        }
    }

    public void TranslateBtnClick()
    {
        // ItemId, as text, is passed as the request's id.
        TranslationOp.GetSyncTraanslateStr(TranslateFinishCalback, msgText.text, "auto", Utils.GetSystemLangugeBaidu(), ItemId.ToString());
    }

    void TranslateFinishCalback(string mSourse, string mResult, string mFrome, string mID)
    {
        Debug.Log("[ChatOtherItem] mSourse =" + mSourse);
        Debug.Log("[ChatOtherItem] mResult =" + mResult);
        msgText.text = mResult;
    }
}
