/*
 * Shared UI layer for prompts: a timed toast, a modal box with OK and an optional Cancel, a
 * delayed loading indicator with a timeout, and spawned gold, guide and award panels. Update
 * drives both timers. The modal box holds one callback at a time; each ShowMessageContentWithOK
 * replaces it, and ClickOK or OnClickCancel calls it.
 */
using DG.Tweening;
using EvroLio;
using EldaTec;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// ID_OK is 0 and ID_CANCEL is 1; the value passed to OnClickCallback tells which button closed the
/// box.
/// </summary>
public enum ID_BUTTON
{
    ID_OK = 0,
    ID_CANCEL
}




/// <summary>
/// MB_OK and MB_OKCANCEL choose the modal box's buttons. In ShowMessageContent, MB_SCALE_TEXT pops
/// the text and any other value slides it.
/// </summary>
public enum MB_TYPE
{
    MB_OK,
    MB_OKCANCEL,
    MB_SCALE_TEXT,
    MB_POSITION_TEXT,
}


public class UIMessageBox : Singleton<UIMessageBox> {
    public delegate void OnClickCallback(ID_BUTTON buttonID);

    public GameObject loading;

    public GameObject prompt;

    //显示文本
    public GameObject promptWithOK;

    //获取金币画布
    public GameObject getGoldBGCanvas;

    public GameObject uiCanvas;

    public UIAward uiAward;

    //确定按钮
    public GameObject btnOk;

    //取消按钮
    public GameObject btnCancel;


    public Text verText;

    /// <summary>
    /// Seconds the toast stays up; -1 means no toast is being timed.
    /// </summary>
    float needShowTime = -1f;

    float elapsedTime;
    bool isShowLoading;

    float showTime;

    public OnClickCallback buttonClicked;

    void Start() {
        ShowVerInfo();
    }

    public void ShowMessageContent(string text, MB_TYPE type = MB_TYPE.MB_SCALE_TEXT, float duration = 1.3f) {
        prompt.SetActive(true);

        // Turns the two-character sequence backslash-n into a real line break.
        text = text.Replace("\\n", "\n");

        Text txtContent = prompt.transform.Find("Image/Text").GetComponent<Text>();
        txtContent.text = text;

        if (type == MB_TYPE.MB_SCALE_TEXT) {
            prompt.transform.localPosition = Vector3.zero;
            prompt.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            // Pops from 0.2 to full scale over 0.3 seconds, then hides after duration seconds.
            prompt.transform.DOScale(1, 0.3f).Restart();

            showTime = 0f;
            needShowTime = duration;
        } else {
            prompt.transform.localPosition = Vector3.zero;
            // Moves up 100 units from the reset spot over 0.5 seconds; this branch always hides
            // after 1.5 seconds, whatever duration is.
            prompt.transform.DOMoveY(100, 0.5f).SetRelative().Restart();

            showTime = 0f;
            needShowTime = 1.5f;
        }
    }

    public void HideMessageContent() {
        prompt.SetActive(false);
    }


    public void ShowLoadingMessage() {
        StartCoroutine(ShowLoading());
    }

    IEnumerator ShowLoading(){
        // The loader appears only after one second, so a StopLoadingMessage before then keeps it
        // hidden.
        yield return new WaitForSeconds(1f);
        loading.SetActive(true);

        isShowLoading = true;
        elapsedTime = 0f;
    }



    public void StopLoadingMessage() {
        // StopAllCoroutines cancels a pending ShowLoading along with any other coroutine on this
        // component.
        StopAllCoroutines();
        loading.SetActive(false);

        isShowLoading = false;
    }


    void Update() {
        if (isShowLoading) {
            elapsedTime += Time.deltaTime;
            // After five seconds of visible loading, the loader is stopped, a timeout prompt is
            // shown, and the socket layer is told that the connection failed.
            if (elapsedTime >= 5) {
                elapsedTime -= 5;
                StopLoadingMessage();

				//弹出网络错误
				ShowMessageContent(Localization.Get("IDS_DES_CONNECTION_TIMEOUT"));
                
				SocketManager.Instance.OnConnectFail();
            }
        }


        if (needShowTime != -1) {
            showTime += Time.deltaTime;
            if (showTime >= needShowTime) {
                needShowTime = -1;
                showTime = 0;
                HideMessageContent();
            }
        }
    }

    public void ShowMessageContentWithOK(string text, OnClickCallback callback, MB_TYPE type = MB_TYPE.MB_OK) {
        text = text.Replace("\\n", "\n");

        buttonClicked = callback;

        // Toggling off and then on reruns the enable logic of components on the box even when it
        // is already open.
        promptWithOK.SetActive(false);

        Text txtContent = promptWithOK.transform.Find("Image/Text").GetComponent<Text>();


        txtContent.text = text;

        promptWithOK.SetActive(true);

        // Cancel appears only for MB_OKCANCEL.
        btnCancel.gameObject.SetActive(type == MB_TYPE.MB_OKCANCEL);
    }

    /**
	 * errorCode: 错误码
	 * callback： 回调
	 */
    public void ShowErrorMessage(int errorCode, OnClickCallback callback = null) {
        var ids = Utils.GetErrorIDS(errorCode);
        ShowMessageContentWithOK(Localization.Get(ids), callback, MB_TYPE.MB_OK);
    }

    public void ClickOK() {
        promptWithOK.SetActive(false);

        // buttonClicked is not cleared here, so it stays set until the next
        // ShowMessageContentWithOK.
        if (buttonClicked != null) {
            buttonClicked(ID_BUTTON.ID_OK);
        }
    }



    public void OnClickCancel() {
        promptWithOK.SetActive(false);
        if (buttonClicked != null) {
            buttonClicked(ID_BUTTON.ID_CANCEL);
        }
    }

    /**
	 * 获取金币
	 * key : 类型
	 * gold : 数量
	 * callback : 数字飞入动画执行完, 触发按钮的回调函数
	 */
    public void PlayGetGold(EnumPlayerPropKey key, int gold, OnClickCallback callback) {
        getGoldBGCanvas.SetActive(true);

        // Removes an earlier GetGold panel first; Unity's Destroy takes effect at the end of the
        // frame.
        if (uiCanvas.transform.Find("GetGold(Clone)") != null) {
            Destroy(uiCanvas.transform.Find("GetGold(Clone)").gameObject);
        }
        GameObject goPrefab = ResourceLoader.Load("Prefabs/GetGold") as GameObject;
        UIGetGold uiGetGold = NGUITools.AddChild(uiCanvas.gameObject, goPrefab).GetComponent<UIGetGold>();

        uiGetGold.InitData(key, gold, callback);

    }

    public void ShowGuideDialog(OnClickCallback callback) {
        if (uiCanvas.transform.Find("UIGuide(Clone)") != null) {
            Destroy(uiCanvas.transform.Find("UIGuide(Clone)").gameObject);
        }

        GameObject goPrefab = ResourceLoader.Load("Prefabs/UIGuide") as GameObject;
        UIGuideDialog uiGuide = NGUITools.AddChild(uiCanvas.gameObject, goPrefab).GetComponent<UIGuideDialog>();
        uiGuide.InitCallback(callback);
    }

    public void ShowAwardItemUI(List<AwardItemData> list) {
        // An empty list shows nothing; the award panel is created once and reused on later calls.
        if (list.Count > 0) {
            if (uiAward == null) {
                GameObject goPrefab = ResourceLoader.Load("Prefabs/UI/Award/UIAward") as GameObject;
                uiAward = UITools.AddChild(uiCanvas.gameObject, goPrefab).GetComponent<UIAward>();
            }
            uiAward.InitData(list);
            uiAward.gameObject.SetActive(true);
        }
    }

    public void ShowVerInfo() {
        verText.gameObject.SetActive(true);
        verText.text = "ver:" + ServerManager.s_build_tag;
    }

}
