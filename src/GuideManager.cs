/*
 * Runs a step-by-step UI highlight tutorial from a text resource that lists one GameObject name
 * per line. Init loads the list for the chosen guide type and shows the first step. Each step
 * waits for its named object to exist, lifts it above a shared mask with its own sorting canvas
 * and an effect, and listens for a click. That click strips the highlight and calls NextStep,
 * which moves _nowIndex on until the list is used up and then hides the mask.
 */
using System.Collections;
using UnityEngine;
using EldaTec;

/// <summary>
/// 引导管理器
/// </summary>
public class GuideManager : MonoBehaviour
{

    private Transform _maskTransform;
    /// <summary>
    /// Index of the next name in _nameArray to highlight; it is incremented right after each step
    /// starts.
    /// </summary>
    private int _nowIndex = 0;
    private bool _isFinish = false;
    private string[] _nameArray;

    public GameObject effectGuidePrefab;

    private GuideType _guideType;

    /// <summary>
    /// Resources paths, given without extension, for the title-screen and in-game step lists.
    /// </summary>
    private string _fileTitlePath = "Data/Guide";
    private string _fileGamePath = "Data/GuideInGame";

    void Start()
    {

    }

    /// <summary>
    /// 按引导类型初始化
    /// </summary>
    /// <param name="type"></param>
    public void Init(GuideType type)
    {
        _guideType = type;
        if (!_isFinish)
        {
            string guideText = string.Empty;
            if (type == GuideType.Title)
            {
                guideText = Resources.Load<TextAsset>(_fileTitlePath).ToString();
            }
            else if (type == GuideType.Game)
            {
                guideText = Resources.Load<TextAsset>(_fileGamePath).ToString();
            }
            // Splits only on CRLF and drops blank lines, so "BtnA\r\n\r\nBtnB" yields two steps.
            _nameArray = guideText.Split(new string[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < _nameArray.Length; i++)
            {
                Debug.Log("i:" + i + "name:" + _nameArray[i]);
            }
            NextStep();
        }
    }

    /// <summary>
    /// 显示遮罩
    /// </summary>
    public void NextStep()
    {
        if (_nowIndex < _nameArray.Length)
        {
            ShowHightLight(_nameArray[_nowIndex]);
            _nowIndex++;
        }
        else
        {
            _maskTransform.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 添加高亮按钮逻辑
    /// </summary>
    /// <param name="name"></param>
    private void ShowHightLight(string name, bool checkIsClone = true)
    {
        // Runs as a coroutine because the target object may not exist yet when the step begins.
        StartCoroutine(FindTargetGameObject(name));
    }

    /// <summary>
    /// 查找目标对象，如果没有则做等待
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private IEnumerator FindTargetGameObject(string name)
    {
        GameObject go = GameObject.Find(name);
        // Polls by name every 0.05 seconds, with no limit, until the object appears;
        // GameObject.Find returns only active objects.
        while (go == null)
        {
            yield return new WaitForSeconds(0.05f);
            go = GameObject.Find(name);
        }

        // The mask is created once and reused for later steps. It goes under the UI manager's
        // canvas when that singleton exists, otherwise under this object.
        if (_maskTransform == null)
        {
            GameObject maskPrefab = EvroLio.ResourceLoader.Load("Prefabs/GuideMask") as GameObject;
            if (Singleton<EldaTec.UIFrame.UIManagerN>.Instance != null)
            {
                _maskTransform = UITools.AddChild(Singleton<EldaTec.UIFrame.UIManagerN>.Instance.uiCanvas.gameObject, maskPrefab).transform;
            }
            else
            {
                _maskTransform = UITools.AddChild(this.gameObject, maskPrefab).transform;
            }
        }
        // Making the mask the last sibling draws it over the other UI under the same parent.
        _maskTransform.SetAsLastSibling();

        // A nested Canvas with overrideSorting and order 15 on layer "2DUI" lifts the target above
        // the mask. The GraphicRaycaster lets the target receive clicks there.
        go.AddComponent<Canvas>().overrideSorting = true;
        go.AddComponent<UnityEngine.UI.GraphicRaycaster>();
        go.GetComponent<Canvas>().sortingOrder = 15;
        go.GetComponent<Canvas>().sortingLayerName = "2DUI";

        {
            GameObject itemGo = UITools.AddChild(go, effectGuidePrefab);
            // The effect's local offset depends on the guide type: (99, -100) for Title and (100,
            // 0) for Game.
            if (_guideType == GuideType.Title)
            {
                itemGo.transform.localPosition = new Vector3(99f,-100f,0f);
            }
            else if (_guideType == GuideType.Game)
            {
                itemGo.transform.localPosition = new Vector3(100f, 0f, 0f);
            }
        }

        // CancelHightLight removes this handler itself once the target is clicked.
        EventTriggerListener.GetListener(go).onPointerClick += CancelHightLight;
    }

    /// <summary>
    /// 取消高亮按钮
    /// </summary>
    /// <param name="go"></param>
    private void CancelHightLight(GameObject go)
    {
        // Undoes what FindTargetGameObject added. The raycaster goes before the Canvas it depends
        // on, then the effect clone is found by its instantiated name.
        Destroy(go.GetComponent<UnityEngine.UI.GraphicRaycaster>());
        Destroy(go.GetComponent<Canvas>());
        if (go.transform.Find("Effect_Guide(Clone)") != null)
        {
            Destroy(go.transform.Find("Effect_Guide(Clone)").gameObject);
        }
        // NextStep starts the next search before this handler unsubscribes from the current
        // object.
        NextStep();
        EventTriggerListener.GetListener(go).onPointerClick -= CancelHightLight;
    }
}
