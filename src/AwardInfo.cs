/*
 * Fills one scroller cell with a reward: the sprite at UI/Task/ followed by the item ID, and the
 * amount as text.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using DG.Tweening;

/// <summary>
/// 奖励信息视图
/// </summary>
public class AwardInfo : EnhancedScrollerCellView
{
    public delegate void TaskInfoDelegate(EnhancedScrollerCellView cell);
    [SerializeField]
    public UnityEngine.UI.Image awardImage;
    public UnityEngine.UI.Text awardNumber;

    public void ShowAwardInfo(AwardData awardInfoData)
    {
        // If no sprite exists at this path, Resources.Load returns null and the override is
        // cleared, so the image's base sprite shows.
        string s = "UI/Task/" + awardInfoData.itemID;
        awardImage.overrideSprite = Resources.Load(s, typeof(Sprite)) as Sprite;
        awardNumber.text = awardInfoData.amount.ToString();
    }
}
