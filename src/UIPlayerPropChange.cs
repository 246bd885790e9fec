using UnityEngine;
using System.Collections;
using EldaTec;

public class UIPlayerPropChange : MonoBehaviour
{
    public UILabel propNum;      // 属性值
    public UILabel propChangeNum; // 改变值

	TweenAlpha ta;
    private int curPropNum;     // 表示加锁前现有的属性
    private int changePropNum;   // 表示应该加的属性
    void Awake()
    {
        // Subscribed in Awake and removed only in OnDestroy, so updates arrive even while the
        // object is inactive.
        PlayerData.Instance.OnRefreshPlayerInfoCallback += RefreshProp;
		ta = propChangeNum.GetComponent<TweenAlpha> ();
    }

    // Use this for initialization
    void Start()
    {
       
    }

	// 刷新属性值(做显示处理)
    public void RefreshProp(int curPropNum, int changePropNum) // 表示加锁前现有的属性, 和本次改变了的值
    {
        this.curPropNum = curPropNum;
        this.changePropNum = changePropNum;
        //show
        propNum.text = curPropNum.ToString();
		propChangeNum.alpha = 1;
		// A change of zero is shown as "-0".
		if (changePropNum > 0)
            propChangeNum.text = "+" + changePropNum;
        else
            propChangeNum.text ="-"+ Mathf.Abs(changePropNum);
		// A newer change restarts the wait, so each change is shown a full second before the fade.
		StopAllCoroutines();
		StartCoroutine(HideChangeProp());
    }
	IEnumerator HideChangeProp()
	{
		yield return new WaitForSeconds (1f);
		ta.from = 1.0f;
		ta.to = 0;
		ta.duration = 0.5f;
		// Resetting restarts the fade from full alpha even if an earlier fade already finished.
		ta.ResetToBeginning ();
		ta.Play (true);
	}
	/// <summary>
	/// 顶部的UI属性改变到real值
	/// </summary>
    public void ChangePropOver() 
    {
        // Always shows gold, whatever value RefreshProp last displayed.
        propNum.text = PlayerData.Instance.gold.ToString();

    }

    // Update is called once per frame
    void Update()
    {
    }
    void OnDestroy()
    {
        PlayerData.Instance.OnRefreshPlayerInfoCallback -= RefreshProp;
    }
}
