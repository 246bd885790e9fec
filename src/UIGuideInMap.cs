using UnityEngine;
using EldaTec;
using UnityEngine.UI;

/// <summary>
/// Shared flags that gate the map guide. Step 1 sets isCanNextStep; step 2 sets isFindItem,
/// isFindAIRole and isCanSkillButton.
/// </summary>
public class UIGuideInMap : Singleton<UIGuideInMap>
{
    /// <summary>
    /// 第一布是否可以下一步
    /// </summary>
    public bool isCanNextStep = false;
    public UIGuideInMapStep1 guideStep1;
    public UIGuideInMapStep2 guideStep2;

    /// <summary>
    /// 寻路的目标是否可见
    /// </summary>
    public bool isFindItem = false;
    /// <summary>
    /// AI是否可以被锁定
    /// </summary>
    public bool isFindAIRole = false;

    /// <summary>
    /// 是否可以按下技能按钮
    /// </summary>
    public bool isCanSkillButton = false;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 隐藏第二步
    /// 只剩下箭头指向图标
    /// </summary>
    public void HideStep2()
    {
        // Only the left hand and the dialog are hidden. The mask and the right-side parts keep
        // their state.
        guideStep2.leftHandEffect.SetActive(false);
        guideStep2.dialog.SetActive(false);
    }

    public void OnClickStep()
    {
        // Taps are ignored until step 1's timed sequence has finished.
        if (isCanNextStep)
        {
            guideStep1.gameObject.SetActive(false);
            guideStep2.gameObject.SetActive(true);

            guideStep2.InitData();
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
