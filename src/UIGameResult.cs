/*
 * Drives the end-of-match screen: outcome texts, rank changes, an experience bar animation and a
 * rewarded-ad button with a cooldown. InitGameResult fills the texts and uses a PlayerPrefs
 * timestamp to decide whether the ad button is ready or a countdown runs. Outside the tutorial it
 * also reports the battle to the server and asks for current ranks. Server replies come in through
 * MessageCenter observers registered in OnEnable, the per-second tick runs the countdown, and
 * PlayerData's refresh event starts the exp animation from the values saved in Awake. Closing or
 * restarting leaves the room and loads the Title scene.
 */
using ProtoBuf;
using ProtoCode;
using Umeng;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using EldaTec;
using UnityEngine.SceneManagement;

public class UIGameResult : MonoBehaviour
{
    public Text adTimeText;
    public GameObject adPlay;
    public Text killText;
    public Text awardText;
    public Text curRankText;
    public Text playerNumText;
    public Text playerNameText;
    public Image plyaerIcon;
    public Image headFrame;
    public Image expBar;
    public Text levelText;
    public Text expText;
    public GameObject gameResultInfo;
    public GameObject gameResultInfoItem;
    public GameObject win;
    public Button btnGetGold;
    public Image adGoldIcon;
    public Image adVitIcon;
    public Text adText;
    public Text winText;
    public Text loseText;



    /// <summary>
    /// Selects the vitality reward over the gold one: OnADOnClick sends type 4 instead of 1, and
    /// the ad texts and icons switch. InitGameResult resets it to false.
    /// </summary>
    private bool isVit = false; //默认领取金币
    /// <summary>
    /// Holds the seconds left on the ad cooldown; OnTimerBySecond lowers it by one each tick, and
    /// when it reaches 0 the ad button appears and the value goes back to -1.
    /// </summary>
    private int _waitADTime = -1; //-1都不需要广告


    private bool _isWin;
    private int _rank;
    private int _killNum;
    private int _maxPlayerNum;
    private string _killName;
    /// <summary>
    /// Holds the exp, level and level cap captured in Awake, before the result refresh;
    /// ShowExpEffect compares the new PlayerData values against them.
    /// </summary>
    private int _oldExp;
    private int _oldLevel;
    private int _oldexpMax;

    /// <summary>
    /// Awake runs before OnEnable adds the exp-change handler, so the bar starts from the values
    /// held before any refresh that the handler reacts to.
    /// </summary>
    private void Awake()
    {
        btnGetGold.gameObject.SetActive(ServerManager.s_adIsOpen);
        DisplayOldExp();
    }

    void OnEnable()
    {
        // Activates the timer manager's object so that its per-second event, which drives the ad
        // countdown, fires. Every observer added here is removed in OnDisable.
        Singleton<TimerManager>.Instance.gameObject.SetActive(true);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_BattleEnd, CallBack_Protobuf_GameResult);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UnityAD, CallBack_Protobuf_UnityAD);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UnityADFinish, CallBack_Protobuf_UnityADFinish);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_GetCurrentRank, CallBack_Protobuf_GetCurrentRank);
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_UpdateVitality, CallBack_Protobuf_UpdateVitality);


        Singleton<TimerManager>.Instance.OnTimerBySecond += OnTimerBySecond;
        PlayerData.Instance.OnRefreshPlayerPropCallback += OnExpChange;
        Debug.Log("UIGameResult OnExpChange");
    }

    void OnDisable()
    {
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_BattleEnd, CallBack_Protobuf_GameResult);
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UnityAD, CallBack_Protobuf_UnityAD);
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UnityADFinish, CallBack_Protobuf_UnityADFinish);
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_GetCurrentRank, CallBack_Protobuf_GetCurrentRank);
        Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_UpdateVitality, CallBack_Protobuf_UpdateVitality);

        Singleton<TimerManager>.Instance.OnTimerBySecond -= OnTimerBySecond;
        PlayerData.Instance.OnRefreshPlayerPropCallback -= OnExpChange;
    }

    /// <summary>
    /// With _waitADTime at 2, the first tick shows the time for 1; the second reaches 0, shows the
    /// ad button and sets -1, so later ticks return at once.
    /// </summary>
    void OnTimerBySecond()
    {
        if (_waitADTime == -1)
        {
            return;
        }
        _waitADTime -= 1;
        if (_waitADTime <= 0)
        {
            _waitADTime = -1;
            //显示广告
            if (isVit) {
                adText.text = ServerManager.s_videoADPointResult.ToString();
            } else {
                adText.text = ServerManager.s_videoADGoldGameReslutE.ToString();
            }

            adPlay.SetActive(true);
            adTimeText.gameObject.SetActive(false);
            adGoldIcon.gameObject.SetActive(!isVit);
            adVitIcon.gameObject.SetActive(isVit);
            // The button stays disabled during the countdown; enabling it here makes it clickable
            // again.
            btnGetGold.enabled = true;
        }
        else
        {
            adTimeText.text = Utils.GetTimeStr(_waitADTime);
        }
    }

    void DisplayOldExp()
    {
        _oldExp = PlayerData.Instance.Exp;
        _oldLevel = PlayerData.Instance.Level;
        _oldexpMax = Singleton<DataManager>.Instance.playerLevelDataList.GetData(_oldLevel).expMax;
        levelText.text = "Lv." + _oldLevel;
        // For example, 30 exp with a cap of 120 gives a fill of 0.25.
        expBar.fillAmount = _oldExp * 1.0f / _oldexpMax;
        expText.text = PlayerData.Instance.Exp + "/" + _oldexpMax;
    }

    void OnExpChange()
    {
        StartCoroutine(ShowExpEffect());
    }

    /// <summary>
    /// When exp or level went up, the bar first fills to full, then resets and refills to the new
    /// exp over the new level's expMax. The full fill happens even when no level was gained.
    /// </summary>
    IEnumerator ShowExpEffect()
    {
        yield return new WaitForSeconds(0.2f);
        float expChangeTime = 0.5f;
        if (PlayerData.Instance.Exp > _oldExp || PlayerData.Instance.Level > _oldLevel)
        {
            // step is the fraction still empty, and each frame adds deltaTime / 0.5 of it, so the
            // bar fills in about half a second from any start. From 0.25, step is 0.75, and at 60
            // frames per second each frame adds about 0.025.
            float step = 1.0f - expBar.fillAmount;

            while (expBar.fillAmount < 1.0f)
            {
                expBar.fillAmount += (Time.deltaTime / expChangeTime) * step;
                yield return null;
            }
            levelText.text = string.Format("Lv.{0}",PlayerData.Instance.Level);
            expBar.fillAmount = 0;
            // Without a level row for the new level, the bar stays empty and the exp text keeps
            // its old value.
            if (Singleton<DataManager>.Instance.playerLevelDataList.GetData(PlayerData.Instance.Level) != null)
            {
                int expMax = Singleton<DataManager>.Instance.playerLevelDataList.GetData(PlayerData.Instance.Level).expMax;
                // Here step is the target fill, and the loop again takes about half a second; 60
                // exp with a cap of 200 gives 0.3.
                step = PlayerData.Instance.Exp * 1.0f / expMax;
                while (expBar.fillAmount < step)
                {
                    expBar.fillAmount += (Time.deltaTime / expChangeTime) * step;
                    yield return null;
                }
                expText.text = PlayerData.Instance.Exp + "/" + expMax;
            }
        }
        else
        {
            // This branch runs when neither exp nor level increased, so step is zero or negative
            // and the bar moves down to the target, then stands on it.
            int expMax = _oldexpMax;
            float step = (PlayerData.Instance.Exp - _oldExp) * 1.0f / expMax;
            float target = PlayerData.Instance.Exp * 1.0f / expMax;
            // The step < 0 test ends the loop at once when exp did not change, since a zero step
            // would never move the bar.
            while (expBar.fillAmount > target && step < 0)
            {
                expBar.fillAmount += (Time.deltaTime / expChangeTime) * step;
                yield return null;
            }
            // Snapping to the target removes any overshoot from the last frame's step.
            expBar.fillAmount = target;
            expText.text = PlayerData.Instance.Exp + "/" + expMax;
        }
        yield return null;
    }

    void CallBack_Protobuf_GameResult(byte[] _msgData)
    {
    }

    /// <summary>
    /// Handles the reply to the request sent by OnADOnClick. In either mode it ends that call's
    /// loading message, hides the ad button and starts the cooldown.
    /// </summary>
    void CallBack_Protobuf_UnityAD(byte[] _msgData) {
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
        adTimeText.gameObject.SetActive(true);
        adPlay.SetActive(false);
        if (isVit)
        {
            isVit = false;
            //更新一些数据
            PlayerPrefs.SetInt("showADTiemStampVitGameResult", int.Parse(Utils.GetTimeStamp(true)));
            int curStamp = int.Parse(Utils.GetTimeStamp(true));
            // The gold-ad key is written here too, so the cooldown that InitGameResult reads
            // starts over after a vitality ad.
            PlayerPrefs.SetInt("showAdTimeStampGameReslut", curStamp);
            _waitADTime = ServerManager.s_videoADtimeGameResult;
            adTimeText.text = Utils.GetTimeStr(_waitADTime);
            btnGetGold.enabled = false;
            // The vitality ad is shown half a second later with no finish callback, so
            // AdFinishCallback does not run for it.
            StartCoroutine(ShowAD());

        } else {
            //正常广告
            int curStamp = int.Parse(Utils.GetTimeStamp(true));
            PlayerPrefs.SetInt("showAdTimeStampGameReslut", curStamp);
            _waitADTime = ServerManager.s_videoADtimeGameResult;
            btnGetGold.enabled = false;

            // When the S amount is positive, its gold animation plays first and the animation's
            // callback opens the video; otherwise the video opens at once.
            if (ServerManager.s_videoADGoldGameReslutS > 0) {
                Singleton<UIMessageBox>.Instance.PlayGetGold(EnumPlayerPropKey.Sc, ServerManager.s_videoADGoldGameReslutS, Callback_PlayGetGold);
            } else {
                Callback_PlayGetGold(ID_BUTTON.ID_OK);
            }
            var eventMap = new Dictionary<string, object>();
            eventMap.Add("step", "1");
            AnalyticsWrapper.Instance.LogEvent("ad_game_reslut_click", eventMap, false, true);
            AnalyticsWrapper.Instance.GetItem(true, ServerManager.s_videoADGoldGameReslutS, null, 0, 0.0f, GA.BonusSource.Source7);
        }
    }
    void CallBack_Protobuf_UnityADFinish(byte[] _msgData) {
        // Handles the reply to the finish message from AdFinishCallback; the E amount is the one
        // shown on the ad button label.
        Singleton<UIMessageBox>.Instance.PlayGetGold(EnumPlayerPropKey.Sc, ServerManager.s_videoADGoldGameReslutE, null);
        AnalyticsWrapper.Instance.GetItem(true, ServerManager.s_videoADGoldGameReslutE, null, 0, 0.0f, GA.BonusSource.Source8);
    }

    void CallBack_Protobuf_GetCurrentRank(byte[] _msgData) {
        S2CGetCurrentRank receiveData = SocketManager.ProtoBuf_Deserialize<S2CGetCurrentRank>(_msgData);
        int type = receiveData.type;
        List<int> rank = receiveData.rank;
        ShowRankInfo(rank);

    }

    void CallBack_Protobuf_UpdateVitality(byte[] _msgData) {
        var receiveData = SocketManager.ProtoBuf_Deserialize<ProtoCode.S2CUpVit>(_msgData);
        // Takes the server's vitality value as is, then shows the vitality-ad message with the
        // reward amount.
        PlayerData.Instance.vitality = receiveData.vit;

        string showString = string.Format(Localization.Get("IDS_DES_VIT_ADS_COMPLETE"), ServerManager.s_videoADPointResult);
        Singleton<UIMessageBox>.Instance.ShowMessageContent(showString, MB_TYPE.MB_SCALE_TEXT, 1.3f);

    }

    void ShowRankInfo(List<int> rank)
    {
        // Gives the panel height for each number of improved categories: 1 or 2 rows give 100, 3
        // give 140 and 4 give 180. rank is expected to hold at most four entries, matching height
        // and titleStr.
        int[] height = { 100, 100, 140, 180 };
        // On the first call the previous ranks start as four zeros; 0 stands for no rank.
        if (PlayerData.Instance.currentRankList.Count == 0)
        {
            for (int i = 0; i < 4; i++)
            {
                PlayerData.Instance.currentRankList.Add(0);
            }
        }
        int addNum = 0;

        for(int i = 0; i < rank.Count; i++)
        {
            if (rank[i] != 0)
            {
                // && binds tighter than ||, so a category counts when it has a new rank and either
                // had none before or the new number is smaller. With previous [0,5,3,0] and new
                // [2,4,6,0], the first two count, so addNum is 2.
                if (PlayerData.Instance.currentRankList[i] != 0 && rank[i] < PlayerData.Instance.currentRankList[i] || PlayerData.Instance.currentRankList[i] == 0)
                {
                    addNum ++;

                }
            }
        }
        if(addNum > 0)
        {
            RectTransform tempRT = gameResultInfo.GetComponent<RectTransform>();
            tempRT.sizeDelta = new Vector2(300, height[addNum - 1]);
        }



        string[] titleStr = {"IDS_NAME_RANK_TODAY_CHICKEN", "IDS_NAME_RANK_TODAY_KILL","IDS_NAME_RANK_WEEK_CHICKEN","IDS_NAME_RANK_WEEK_KILL"};

        for(int i = 0; i < rank.Count; i++)
        {
            if (rank[i] != 0)
            {
                // Uses the same test as the counting loop, so one row is added per counted
                // category, showing the old and the new rank.
                if (PlayerData.Instance.currentRankList[i] != 0 && rank[i] < PlayerData.Instance.currentRankList[i] || PlayerData.Instance.currentRankList[i] == 0)
                {
                    GameResultRankInfoItem item = UITools.AddChild(gameResultInfo.gameObject, gameResultInfoItem).GetComponent<GameResultRankInfoItem>();
                    item.gameObject.SetActive(true);

                    item.InitRankInfoItem(Localization.Get(titleStr[i]), PlayerData.Instance.currentRankList[i],rank[i]);


                }
            }
        }

        // The new list becomes the baseline for the next comparison.
        PlayerData.Instance.currentRankList = rank;

    }



    /// <summary>
    /// Resets isVit and _waitADTime before setting up the ad button, so values from an earlier call
    /// do not carry over.
    /// </summary>
    public void InitGameResult(bool isWin, int rank, int killNum, int getGold, int maxPlayerNum,string killName)
	{
        _isWin = isWin;
        // Play time is now minus the stored enter time, both parsed from timestamp strings; it
        // goes into the battle-end task parameters.
        int playTime = int.Parse(Utils.GetTimeStamp(true)) - int.Parse(PlayerData.Instance.enterGameTime);
        if (_isWin)
        {
            SoundManager.Instance.GenerateAndPlayAuidoSFX("Audio/bg/win",1,true);
        }

        _rank = rank;
        _killNum = killNum;
        _maxPlayerNum = maxPlayerNum;
        _killName = killName;

        isVit = false;
        _waitADTime = -1;
        //计时

        int curStamp = int.Parse(Utils.GetTimeStamp(true));
        // A missing key defaults to exactly one cooldown ago, so the first check passes and the
        // button shows. With a cooldown of 300, a last ad at 1000 and now at 1100, 100 < 300, so a
        // countdown of 200 starts.
        int timeStamp = PlayerPrefs.GetInt("showAdTimeStampGameReslut", curStamp - ServerManager.s_videoADtimeGameResult);
        if (curStamp - timeStamp >= ServerManager.s_videoADtimeGameResult) {//显示广告
            adPlay.SetActive(true);
            adTimeText.gameObject.SetActive(false);
            adText.text = ServerManager.s_videoADGoldGameReslutE.ToString();
            btnGetGold.enabled = true;

        } else {//计时开始
            adPlay.SetActive(false);
            adTimeText.gameObject.SetActive(true);
            _waitADTime = ServerManager.s_videoADtimeGameResult - (curStamp - timeStamp);
            adTimeText.text = Utils.GetTimeStr(_waitADTime);
            btnGetGold.enabled = false;
        }

        // In the tutorial the reward shows as 0, and no battle-end or rank request is sent.
        if (PlayerData.Instance.isGuiding)
        {
            GameMain.Instance.guideManager.Init(GuideType.Game);
			AnalyticsWrapper.Instance.LogEvent("guideKillRole",false,false);
            RefreshUI(_isWin, _rank, _killNum, 0, _maxPlayerNum, _killName);
        }
        else
        {   
            RefreshUI(_isWin, _rank, _killNum, getGold, _maxPlayerNum, _killName);
            AnalyticsWrapper.Instance.GetItem(true, getGold, null, 0, 0.0f, GA.BonusSource.Source4);
            SendUMData();
            C2SBattleEnd msg = new C2SBattleEnd();
            msg.rank = rank;
            msg.killNum = killNum;
            // Task parameters are id:value pairs joined by |, for example 6:2|7:540|8:1 for 2
            // grenade kills, 540 of play time and 1 potion used.
            msg.taskParams = "6:" + PlayerData.Instance.grenadeKillNum + "|7:" + playTime + "|8:" + PlayerData.Instance.potionUseNum;
            SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_BattleEnd, msg);
            // The rank reply comes back to CallBack_Protobuf_GetCurrentRank, which adds the rank
            // rows.
            C2SGetCurrentRank msg1 = new C2SGetCurrentRank();
            msg1.type = 5;
            SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_GetCurrentRank, msg1);
        }

        plyaerIcon.sprite = Resources.Load(Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headIcon).icon, typeof(Sprite)) as Sprite;

        // This one frame id hides the frame image instead of loading a sprite; other ids look up
        // their icon path in itemDataList.
        if (PlayerData.Instance.role_mine.headFrame == "touxiangkuang_lv0")
        {
            headFrame.gameObject.SetActive(false);
        }
        else
        {
            headFrame.gameObject.SetActive(true);
            headFrame.sprite = Resources.Load(Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headFrame).icon, typeof(Sprite)) as Sprite;
        }
    }

    /// <summary>
    /// Writes the texts for the given values; killName appears only in the lose message.
    /// </summary>
    public void RefreshUI(bool isWin, int rank, int killNum, int gold, int maxPlayerNum, string killName = "")
    {
        killText.text = killNum.ToString();
        awardText.text = gold.ToString();
        curRankText.text = rank.ToString();
        playerNumText.text = "/" + maxPlayerNum.ToString();
        playerNameText.text = PlayerData.Instance.nickName;
        if (isWin)
        {
            win.SetActive(true);
        }else
        {
            win.SetActive(false);
            loseText.text = string.Format(Localization.Get("IDS_DES_BE_KILLED_REMINDER"), killName);
        }
        plyaerIcon.sprite = Resources.Load(Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headIcon).icon, typeof(Sprite)) as Sprite;
        if (PlayerData.Instance.role_mine.headFrame == "touxiangkuang_lv0")
        {
            headFrame.gameObject.SetActive(false);
        }
        else
        {
            headFrame.gameObject.SetActive(true);
            headFrame.sprite = Resources.Load(Singleton<DataManager>.Instance.itemDataList.GetData(PlayerData.Instance.role_mine.headFrame).icon, typeof(Sprite)) as Sprite;
        }
    }

    /// <summary>
    /// Sends the match analytics: use and hit counts per weapon, then the weapons in slots 2 and 3
    /// on a win or the death cause on a loss, then the start, enter and over timestamps.
    /// gameOverTime is stamped just before the time event is logged.
    /// </summary>
    private void SendUMData()
    {
        foreach (KeyValuePair<string, int> kv in GameMain.Instance.umWeaponUseDict)
        {
            string weaponName = kv.Key;
            int useTimes = kv.Value;

            var eventMap = new Dictionary<string, object>();
            eventMap.Add("count", useTimes);
            AnalyticsWrapper.Instance.LogEvent(weaponName + "_use", eventMap, true, false);
        }

        foreach (KeyValuePair<string, int> kv in GameMain.Instance.umHitDict)
        {
            string weaponName = kv.Key;
            int hitTimes = kv.Value;

            var eventMap = new Dictionary<string, object>();
            eventMap.Add("count", hitTimes);
            AnalyticsWrapper.Instance.LogEvent(weaponName + "_hit", eventMap, true, false);
        }


        if (_isWin)
        {
            string gun1 = string.Empty;
            string gun2 = string.Empty;
            // An empty slot leaves the string empty, and that empty value is still logged.
            if (GameMain.Instance.localPlayerActor.roleData.weaponIconStateDict[2] != string.Empty)
            {
                gun1 += GameMain.Instance.localPlayerActor.roleData.weaponIconStateDict[2];
            }
            if (GameMain.Instance.localPlayerActor.roleData.weaponIconStateDict[3] != string.Empty)
            {
                gun2 += GameMain.Instance.localPlayerActor.roleData.weaponIconStateDict[3];
            }
            var eventMap = new Dictionary<string, object>();
            eventMap.Add("weapon1", gun1);
            eventMap.Add("weapon2", gun2);
            AnalyticsWrapper.Instance.LogEvent("win_use_weapon", eventMap, true, false);
        }
        else
        {
            var eventMap = new Dictionary<string, object>();
            eventMap.Add("way", GameMain.Instance.umDeadWay);
            AnalyticsWrapper.Instance.LogEvent("dead_way", eventMap, true, false);
        }

        PlayerData.Instance.gameOverTime = Utils.GetTimeStamp(true);
        var gameTimeMap = new Dictionary<string, object>();
        gameTimeMap.Add("s_time", PlayerData.Instance.startGameTime);
        gameTimeMap.Add("e_time", PlayerData.Instance.enterGameTime);
        gameTimeMap.Add("o_time", PlayerData.Instance.gameOverTime);
        AnalyticsWrapper.Instance.LogEvent("game_time", gameTimeMap, true, false);
    }

    /// <summary>
    /// Runs when the gold animation closes; the button argument is ignored and the rewarded video
    /// opens.
    /// </summary>
    void Callback_PlayGetGold(ID_BUTTON button)
    {
        ShowAdReward();
    }
    void ShowAdReward()
    {
        Singleton<MopubADManager>.Instance.ShowRewardedVideo(AdFinishCallback);
    }

    void AdFinishCallback()
    {
        // Only the gold ad reports its finish, with type 1; the server reply reaches
        // CallBack_Protobuf_UnityADFinish.
        if (isVit == false) {
            var eventMap = new Dictionary<string, object>();
            eventMap.Add("step", "2");
            AnalyticsWrapper.Instance.LogEvent("ad_game_reslut", eventMap, false, true);

            ProtoCode.C2SSeeUnityAdFinish msg = new ProtoCode.C2SSeeUnityAdFinish();
            msg.type = 1;
            SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UnityADFinish, msg);
        }
    }

    public void OnRestartClick()
    {
        // Restarting needs at least gameConsumeVit vitality; with less, a message shows and the
        // screen stays.
        if (PlayerData.Instance.vitality < PlayerData.Instance.gameConsumeVit) {
            Singleton<UIMessageBox>.Instance.ShowMessageContent(Localization.Get("IDS_MESSAGE_VATALITY_SHORT"), MB_TYPE.MB_SCALE_TEXT, 1.3f);
            return;
        }

        if (PlayerData.Instance.isGuiding)
        {
            // Restarting from the tutorial marks the guide finished in PlayerPrefs.
            PlayerPrefs.SetInt("guide_finish", 1);
            AnalyticsWrapper.Instance.LogEvent("guideRestartGame",false,false);

            var eventMap = new Dictionary<string, object>();
            eventMap.Add("playerID", PlayerData.Instance.role_mine.roleID);

            AnalyticsWrapper.Instance.LogEvent("guideFinish", eventMap, false, true);
        }
        CloseGame(true);
    }

    public void OnADOnClick() {
        Singleton<UIMessageBox>.Instance.ShowLoadingMessage();

        // Type 1 requests the gold ad and type 4 the vitality ad; the reply ends the loading
        // message in CallBack_Protobuf_UnityAD.
        int type = 1;
        if(isVit) //恢复
        {
            type = 4;
        }
        ProtoCode.C2SSeeUnityAd msg = new ProtoCode.C2SSeeUnityAd();
        msg.type = type;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_UnityAD, msg);
    }
   
    IEnumerator ShowAD() {
        yield return new WaitForSeconds(0.5f);
        Singleton<MopubADManager>.Instance.ShowRewardedVideo(null);
    }
    public void OnCloseOnClick()
    {
        CloseGame();
    }

    private void CloseGame(bool isRestGame = false)
    {
        // If the room is already over, the network closes now. Otherwise the client leaves the
        // room, and CloseGameLogic runs half a second later with the same flag.
        if (GameMain.Instance.isRoomOver)
        {
            GameMain.Instance.CloseMapNetImmediate();
            CloseGameLogic(isRestGame);
        }
        else
        {
            GameMain.Instance.SendLeaveRoom();
            GameMain.Instance.CloseMapNetDelay(0.5f, CloseGameLogic, isRestGame);
        }
    }


    private void CloseGameLogic(bool isRestGame = false)
    {

        // The counter sets how often an interstitial shows. With s_adGameNum 3 and the counter at
        // 1, it goes 2, then 3, and at 3 the ad plays and the counter goes back to 1, so every
        // third close shows one.
        if (ServerManager.s_adIsOpen && PlayerData.Instance.curAdGameNum >= ServerManager.s_adGameNum)
        {
            PlayerData.Instance.curAdGameNum = 1;
            Singleton<MopubADManager>.Instance.isShowInterstitialAd = true;
            Singleton<MopubADManager>.Instance.ShowInterstitialAd();
        }
        else
        {
            PlayerData.Instance.curAdGameNum += 1;
        }
        // The restart flag is stored on GameLogicManager before the game is reset and the Title
        // scene loads.
        Singleton<GameLogicManager>.Instance.isRestGame = isRestGame;
        GameMain.Instance.ResetGame();
        GameMain.Instance.ClearData(false);
        SceneManager.LoadScene("Title");
    }

    void Update()
    {
    }
}
