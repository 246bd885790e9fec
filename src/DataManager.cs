/*
 * Holds the game's configuration tables in one shared singleton component and prepares them for
 * lookup. In Awake, LoadRawTables first creates and parses from JSON every public
 * ScriptableObject-typed table field that is still empty, and then InitData builds the indexes of
 * a set of those tables. Start later indexes the diamond and gold offer tables. Two
 * comma-separated text resources are loaded on first access, and InitAssetsBundleData replaces the
 * global config and robot tables with data from an asset bundle.
 */
using System;
using UnityEngine;
using EvroLio.Utils;
using EvroLio;


public class DataManager : Singleton<DataManager> {
    public GlobalConfig _globalConfig;
    public GlobalConfig CurGlobalConfig {
        get {
            return _globalConfig;
        }
    }
    string[] _badCharactersRules;
    const string k_badCharactersPath = "Data/NicknameRule/BadCharacters";
    /// <summary>
    /// Loads the resource on first read and caches the pieces. string.Split never returns an empty
    /// array, so after a successful load the Length == 0 test does not trigger a reload; a text of
    /// "x,y" gives two rules.
    /// </summary>
    public string[] BadCharactersRules {
        get {
            if (_badCharactersRules == null || _badCharactersRules.Length == 0) {
                TextAsset ta = ResourceLoader.Load(k_badCharactersPath) as TextAsset;
                _badCharactersRules = ta.text.Split(',');
            }
            return _badCharactersRules;
        }
    }
    //首先拿到数据列表
    public SkillInfoList skillInfoList;
    public PoisonRingInfoList poisonRingInfoList;
    public ItemDataList itemDataList;
    public BoxDataList boxDataList;
    public ItemRefreshGroupList itemRefreshGroupList;
    public ItemRefreshIdList itemRefreshIdList;
    public NickNameDataList nickNameDataList;
    public RobotNameList robotNameList;
    public RankReawrdList rankRewardList;
    public ShopInfoDataList shopInfoDataList;
    public HeroDataList heroDataList;
    public PlayerLevelDataList playerLevelDataList;
    public ErrorDefineList errorDefineList;
    public RankAwardList rankAwardList;
    public TaskList taskList;
    public LivenessList livenessList;
    public PortraitDataList portraitDataList;
    public RobotTypeList robotTypeList;
    public RobotEquipList robotEquipList;
    public RobotLootList robotLootList;
    public RobotCreateList robotCreateList;
    public SkillBuffDataList skillBuffDataList;
    public DiamondInfoDataList diamondInfoDataList;
    public GoldInfoDataList goldInfoDataList;
    public SignDataList signDataList;

    public PreloadList preloadList;
    public PreloadList CurPreloadList {
        get {
            return preloadList;
        }
    }

    public int timer = 0;
    /// <summary>
    /// Start runs after Awake, so the diamond and gold lookups built here are not ready to code
    /// that reads them during Awake.
    /// </summary>
    private void Start() {
        timer = PlayerData.Instance.vitRecoveryTime;
        diamondInfoDataList.InitData();
        goldInfoDataList.InitData();
    }

    /// <summary>
    /// Subscribes to the per-second tick while enabled; OnDisable removes the same handler.
    /// </summary>
    private void OnEnable() {
        TimerManager.Instance.OnTimerBySecond += OnTimerBySecond;
    }

    private void OnDisable() {
        TimerManager.Instance.OnTimerBySecond -= OnTimerBySecond;
    }

    /// <summary>
    /// Stops the per-second tick without disabling the component.
    /// </summary>
    private void NoRestoreVitality() {
        TimerManager.Instance.OnTimerBySecond -= OnTimerBySecond;
    }

    void OnTimerBySecond() {
    }

    public string[] _namesCharacters;
    /// <summary>
    /// Uses the same lazy pattern as BadCharactersRules; because the field is public, a non-empty
    /// array set from outside keeps the resource from being loaded at all.
    /// </summary>
    public string[] NamesCharacters {
        get {
            if (_namesCharacters == null || _namesCharacters.Length == 0) {
                TextAsset ta = ResourceLoader.Load("Data/NickNameData/NickNames") as TextAsset;
                _namesCharacters = ta.text.Split(',');
            }
            return _namesCharacters;
        }
    }

    /// <summary>
    /// 随机昵称
    /// </summary>
    /// <returns></returns>
    public string GetRandomNickName() {
        // Random.Range with int arguments excludes the upper bound, so with 3 names the index is
        // 0, 1 or 2.
        int index = UnityEngine.Random.Range(0, NamesCharacters.Length);

        return NamesCharacters[index];
    }

    /// <summary>
    /// 获取随机机器人昵称
    /// </summary>
    /// <returns></returns>
    public string GetRandomRobotNickName() {
        // Expects a non-empty robot name list: Range(0, 0) returns 0, and indexing an empty list
        // throws.
        int index = UnityEngine.Random.Range(0, robotNameList.dataList.Count);
        return robotNameList.dataList[index].name;
    }


    /// <summary>
    /// LoadRawTables must come first so that every table field is set before InitData is called on
    /// it.
    /// </summary>
    void Awake() {
        LoadRawTables();
        CurGlobalConfig.InitMap();
        itemDataList.InitData();
        boxDataList.InitData();
        itemRefreshGroupList.InitData();
        itemRefreshIdList.InitData();
        skillInfoList.InitData();
        rankRewardList.InitData();
        playerLevelDataList.InitData();
        rankAwardList.InitData();
        portraitDataList.InitData();
        skillBuffDataList.InitData();
        heroDataList.InitData();
        CurPreloadList.InitData();
    }

    /// <summary>
    /// Fills each table that no asset filled from the JSON file that its row class names.
    /// </summary>
    void LoadRawTables() {
        // GetFields() with no flags sees only public fields. For each table, the row type comes
        // from the table's DataType method and the JSON path from that row type's DataFromJson
        // attribute; the path is joined to the parent of Application.dataPath.
        foreach (var field in GetType().GetFields()) {
            if (!field.FieldType.IsSubclassOf(typeof(ScriptableObject)) || field.GetValue(this) != null) continue;
            var table = ScriptableObject.CreateInstance(field.FieldType);
            var rowType = (Type)field.FieldType.GetMethod("DataType").Invoke(table, null);
            var source = (DataFromJsonAttribute)Attribute.GetCustomAttribute(rowType, typeof(DataFromJsonAttribute));
            string json = System.IO.File.ReadAllText(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.dataPath), source.jsonPath));
            field.FieldType.GetMethod("ParseRawManual").Invoke(table, new object[] { json });
            field.SetValue(this, table);
        }
    }

    /// <summary>
    /// The five fields must already be set when this is called, so it belongs after Awake.
    /// </summary>
    public void InitAssetsBundleData(AssetBundle assetBundle) {
        CurGlobalConfig.InitHotData(assetBundle);
        robotTypeList.InitHotData(assetBundle);
        robotEquipList.InitHotData(assetBundle);
        robotLootList.InitHotData(assetBundle);
        robotCreateList.InitHotData(assetBundle);
    }

    public const string assetsName_GlobalConfig = "GlobalConfig.asset";
}
