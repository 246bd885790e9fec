/*
 * Shows the room screen while the "Map" scene loads. JoinRoom sets the map state to Load, except
 * in guide mode, and calls InitData. InitData fills up to 20 slots with player names when not in
 * AI or guide mode, and starts an async load that is held back from activating. It then resets the
 * object pool, frees memory and sets _isInit. Update then drives the progress bar. Once the bar
 * shows 100%, the next frame sets _isInit to false and allows the scene to activate.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MELMEMEX.Conflict.Model;

public class UIRoomNew : MonoBehaviour
{
    /// <summary>
    /// Filled on first access and includes inactive children.
    /// </summary>
    UIRoomLoading[] _itemsSlots;
    public UIRoomLoading[] itemsSlots
    {
        get
        {
            if (_itemsSlots == null)
            {
                _itemsSlots = gameObject.GetComponentsInChildren<UIRoomLoading>(true);
            }
            return _itemsSlots;
        }
    }

    public Image loadingBG;
    public Image loadingBar;
    public Image loadingFlag;
    public Text loadingText;

    public GameObject scrollRect;
    public GameObject loadingInfo;
    public GameObject roomInfo;
    public Text roomNoText;

    private AsyncOperation _async;
    private bool _isLoadingFinish;
    private bool _isInit;
    /// <summary>
    /// Only ever increases, so the bar never moves backwards.
    /// </summary>
    private int _nowprocess;

    private int curAIIndex;

    private IEnumerator LoadScene()
    {
        loadingInfo.SetActive(true);
        loadingBar.fillAmount = 0;
        loadingText.text = "0%";
        _async = SceneManager.LoadSceneAsync("Map");
        // With activation off, Unity holds progress at 0.9 until allowSceneActivation is set in
        // Update.
        _async.allowSceneActivation = false;
        yield return _async;
    }

    void ShowPlayerInfo()
    {
        int i = 0;
        foreach(int acctID in PlayerData.Instance.PlayerDic.Keys)
        { 
            // At most 20 names are shown (indices 0 to 19), so itemsSlots needs that many entries.
            if (i > 19)
            {
                return;
            }
            ProtoCode.PlayerInfo player = PlayerData.Instance.PlayerDic[acctID];
            ShowRoomItem(i, player.nickName);
            i++;
        }
    }
    void InitData()
    {
        roomInfo.gameObject.SetActive(false);
        _isLoadingFinish = false;
        loadingInfo.gameObject.SetActive(false);

        // AI and guide modes show the plain background; all other modes show the player list.
        loadingBG.gameObject.SetActive(PlayerData.Instance.isAIModel || PlayerData.Instance.isGuiding);
        this.scrollRect.SetActive(!PlayerData.Instance.isAIModel && !PlayerData.Instance.isGuiding);
        if (!PlayerData.Instance.isAIModel && !PlayerData.Instance.isGuiding)
        {
            ShowPlayerInfo();
        }
       
        _nowprocess = 0;
        StartCoroutine(LoadScene());

        Singleton<ObjectPoolManager>.Instance.Clear();
        Singleton<ObjectPoolManager>.Instance.PreloadOnMapLoading();
        CelarMemory();
        _isInit = true;
    }
    void CelarMemory()
    {
        // Unused assets are unloaded, then the garbage collector runs twice around the finalizer
        // wait, so objects freed by finalizers are reclaimed in the second pass.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
    }
    public void JoinRoom()
    {
        if (!PlayerData.Instance.isGuiding)
        {
            // Guide mode skips the map state and the disconnect handler.
            Singleton<MapStateManager>.Instance.currentMapStateItem.state = MapState.Load;
            Singleton<MapStateManager>.Instance.currentMapStateItem.disconnectHandler = DisconnectedHandler;
        }
            InitData();
    }

    private void DisconnectedHandler()
    {
    }

    public void ShowRoomItem(int id, string name)
    {
        itemsSlots[id].HideLoadingSpr();
        // A pooled RoomItem is placed under slot id after its spinner is hidden.
        UIRoomItem roomItemSpr =  ObjectPool<UIRoomItem>.Instance.GetGameObject("Prefabs/UI/Title/RoomItem",itemsSlots[id].gameObject);
        roomItemSpr.RefreshItem(name);
    }
    // 初始化AI玩家昵称列表
    private void InitAIPlayerInRoom()
    {
        PlayerData.Instance.aiNameList.Clear();
        // The loop runs until Count exceeds robotNum, so robotNum 3 yields 4 names, with the
        // player's own nickname at index roomPos.
        while (PlayerData.Instance.aiNameList.Count <= PlayerData.Instance.robotNum)
        {
            if (curAIIndex == PlayerData.Instance.roomPos)
            {
                PlayerData.Instance.aiNameList.Add(PlayerData.Instance.nickName);
                curAIIndex++;
            }
            else
            {
                string aiName = Singleton<DataManager>.Instance.GetRandomRobotNickName();
                // Duplicate random names are retried, so the nickname source must supply enough
                // distinct names.
                if (!PlayerData.Instance.aiNameList.Contains(aiName))
                {
                    PlayerData.Instance.aiNameList.Add(aiName);                  
                    curAIIndex++;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!_isInit)
        {
            return;
        }

        if (!_isLoadingFinish)
        {
            if (_async != null)
            {
                int process;
                // Below 0.9 the progress maps straight to a percent (0.45 gives 45); at 0.9 it
                // jumps to 100.
                if (_async.progress < 0.9f)
                {
                    process = (int)(_async.progress * 100);
                }
                else {
                    process = 100;
                }
                if (_nowprocess < process)
                {
                    _nowprocess = process;
                }
                loadingBar.fillAmount = _nowprocess / 100.0f;
                loadingText.text = _nowprocess + "%";

                // The flag moves from x = -389.5 at 0% to 370.5 at 100%, e.g. 50% gives -9.5.
                loadingFlag.transform.localPosition = new Vector3(-389.5f + (_nowprocess / 100.0f) * 760, loadingFlag.transform.localPosition.y, loadingFlag.transform.localPosition.z);
                if (_nowprocess == 100)
                {
                    _isLoadingFinish = true;
                }
            }
        }
        else {
            // This runs one frame after the bar reaches 100; clearing _isInit stops later Update
            // calls.
            _isInit = false;  
          
            if (!_async.allowSceneActivation)
            {
               _async.allowSceneActivation = true;
            }
        }
    }
}
