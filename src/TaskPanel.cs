/*
 * Task screen that shows the player's gold and diamond counts and switches between the daily and
 * achievement tabs. A separate award panel is shown or hidden on request.
 */
using UnityEngine;
using UnityEngine.UI;
using ProtoMsg;
using EldaTec.UIFrame;

public class TaskPanel : UIBase
{

    public Text goldNumber;
    public Text masonryNumber;

    public GameObject dayToDayPanel;
    public GameObject achievementPanel;
    public GameObject taskAwardPanel;

    void OnEnable()
    {
        goldNumber.text= PlayerData.Instance.gold.ToString();
        masonryNumber.text = PlayerData.Instance.diamonds.ToString();
    }

    void OnDisable()
    {

        // Runs however the panel gets disabled, so the award flag is set on every exit.
        GameLogicManager.Instance.IsShowAwardUI = true;
    }
    /// <summary>
    /// Repeats OnEnable's update so counts can be refreshed while the panel stays open.
    /// </summary>
    public void RefreshGoldMasonry() {
        goldNumber.text = PlayerData.Instance.gold.ToString();
        masonryNumber.text = PlayerData.Instance.diamonds.ToString();
    }
    /// <summary>
    /// The two tabs are exclusive: each handler shows its own panel and hides the other.
    /// </summary>
    public void OnClickDayToDay() {
        dayToDayPanel.SetActive(true);
        achievementPanel.SetActive(false);
    }
    public void OnClickAchievement() {
        dayToDayPanel.SetActive(false);
        achievementPanel.SetActive(true);
    }

    public void ShowTaskAwardPanel()
    {
        taskAwardPanel.SetActive(true);
    }

    public void HideTaskAwardPanel()
    {
        taskAwardPanel.SetActive(false);
    }
    public void ClosOnClick() {
        UIManagerN.Instance.CloseUI(true);
    }

}
