/*
 * Drives the second in-map guide screen through shared flags on UIGuideInMap. InitData finds the
 * joystick and the Skill5 button under GameMain, then timed coroutines attach a hand effect to the
 * joystick. After 1.5 seconds they set isFindItem, so GuideItemInfo starts drawing its path, and
 * hide the mask. ShowSkillInfo switches to the skill phase: it stops and clears the path, sets
 * isFindAIRole, shows the mask and later points a second hand at the skill button. HideSkillInfo
 * closes the screen.
 */
using UnityEngine;
using System.Collections;
using EldaTec;
using UnityEngine.UI;

/// <summary>
/// 引导第二步
/// </summary>
public class UIGuideInMapStep2 : MonoBehaviour
{
    public GameObject handLeftEffect;
    public GameObject handRightEffect;

    /// <summary>
    /// Both are found by hierarchy path in InitData and stay null until it runs.
    /// </summary>
    private Joystick _joystick;
    private GameObject _skill;

    public GameObject leftHandEffect;
    public GameObject rightHandEffect;

    public GameObject mask;
    public GameObject dialog;

    public GameObject rightDialog;

    public Text titleText;

    /// <summary>
    /// Local offsets of the hand effects on the joystick and on the skill button.
    /// </summary>
    Vector3 _joyHandVec = new Vector3(214f, 73f, 0f);
    Vector3 _skillHandVec = new Vector3(452f, 71f, 0f);

    public void InitData()
    {
        // These fixed paths under GameMain must match the scene hierarchy; if Find returns null,
        // the chained call throws.
        _joystick = GameMain.Instance.transform.Find("UI/Canvas/Joystick/Joystick").GetComponent<Joystick>();
        _skill = GameMain.Instance.transform.Find("UI/Canvas/GameInfo/SkillInfo/Skill5").gameObject;

        _joystick.SetLighting(1f);
        _joystick.thumbIcon.gameObject.SetActive(true);

        // UIGuideInMap.OnClickStep activates this object just before calling InitData, so Start
        // runs later. The 0.5 second wait lets Start hide the dialogs before this coroutine shows
        // them.
        StartCoroutine(ShowLeftHandEffect());
    }

    public IEnumerator ShowLeftHandEffect()
    {
        yield return new WaitForSeconds(0.5f);
        // The clone replaces the field's reference, so UIGuideInMap.HideStep2 hides this clone.
        leftHandEffect = UITools.AddChild(_joystick.gameObject, handLeftEffect);
        leftHandEffect.SetActive(true);
        leftHandEffect.transform.localPosition = _joyHandVec;
        dialog.SetActive(true);
        titleText.gameObject.SetActive(true);
        titleText.text = Localization.Get("IDS_MESSAGE_GUIDE_8");

        StartCoroutine(LeftHandEffectOver());
    }

    IEnumerator LeftHandEffectOver()
    {
        yield return new WaitForSeconds(1.5f);
        Singleton<UIGuideInMap>.Instance.isFindItem = true;
        Singleton<UIGuideInMap>.Instance.isFindAIRole = false;
        mask.SetActive(false);
    }

    public void ShowSkillInfo()
    {
        // 找到AI玩家
        Singleton<UIGuideInMap>.Instance.isFindItem = false;
        // Clearing isFindItem first stops GuideItemInfo.Update from rebuilding the markers that
        // are cleared here.
        GameMain.Instance.guideItemInfo.ClearNaveMeshPath();
        Singleton<UIGuideInMap>.Instance.isFindAIRole = true;
        mask.SetActive(true);
        StartCoroutine(ShowRightHandEffect());
    }

    public bool IsCanMove()
    {
        // Returns true while the mask is shown. ShowSkillInfo shows it, and the 1.5 second timers
        // hide it.
        return mask.activeSelf;
    }

    public void HideSkillInfo()
    {
        // Deactivating this object stops its running coroutines, so a pending RightHandEffectOver
        // would not run. The mask is therefore hidden directly here.
        gameObject.SetActive(false);
        if (rightHandEffect != null)
        {
            rightHandEffect.SetActive(false);
        }
        rightDialog.SetActive(false);
        mask.SetActive(false);
    }

    public IEnumerator ShowRightHandEffect()
    {
        yield return new WaitForSeconds(0.5f);
        // The skill-button flag is set before the hand effect is attached.
        Singleton<UIGuideInMap>.Instance.isCanSkillButton = true;
        rightHandEffect = UITools.AddChild(_skill.gameObject, handRightEffect);
        rightHandEffect.SetActive(true);
        rightHandEffect.transform.localPosition = _skillHandVec;
        rightDialog.SetActive(true);

        // 显示右手引导
        titleText.text = Localization.Get("IDS_MESSAGE_GUIDE_10");

        StartCoroutine(RightHandEffectOver());
    }

    IEnumerator RightHandEffectOver()
    {
        yield return new WaitForSeconds(1.5f);
        mask.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        dialog.SetActive(false);
        rightDialog.SetActive(false);
        titleText.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
