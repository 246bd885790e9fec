/*
 * Holds game-wide fixed settings and string keys, with no logic of their own. Const gathers
 * feature switches, network timing, map dimensions, the reference UI size, item ids,
 * extension-less load paths for prefabs, audio and UI, asset file names and analytics event names.
 * PrefsKey gathers the key strings under which local preferences are stored. Most members are
 * const, so their values are inlined into the code that reads them.
 */
using UnityEngine;

public class Const
{
	/// <summary>
	/// As a const bool, any branch testing this flag is settled at compile time, so changing it
	/// alters which code is built in rather than runtime behaviour.
	/// </summary>
	public const bool googleTest = false;

	/// <summary>
	/// Static arrays that are not readonly, so entries can be replaced at runtime. Their order is
	/// 1, 3, 2, 4, so a position does not match the digit in the file name: index 1 yields run3.
	/// The same four paths also exist as audio_player_run1 to run4 below, and editing one set does
	/// not update the other.
	/// </summary>
	public static string[] walkAudios = {
            "Audio/sfx/run1" ,
		    "Audio/sfx/run3" ,
		    "Audio/sfx/run2" ,
		    "Audio/sfx/run4" ,
	};

	/// <summary>
	/// River counterpart of walkAudios, in the same 1, 3, 2, 4 order, so index 2 yields run_river2.
	/// The paths are duplicated in audio_player_run_river1 to river4.
	/// </summary>
	public static string[] walkRiverAudios = {
            "Audio/sfx/run_river1" ,
		    "Audio/sfx/run_river3" ,
		    "Audio/sfx/run_river2" ,
		    "Audio/sfx/run_river4" ,
	};

	/// <summary>
	/// Kept by hand equal to TimeOutSecond times 1000 (5 × 1000 = 5000). Change both together so
	/// code using either unit sees the same limit.
	/// </summary>
	public const int TimeOutMillisecond = 5000;
	public const int TimeOutSecond = 5;
	public const int HeartPingTime = 3;

	/// <summary>
	/// The half values are the full ones divided by two (64 / 2 = 32, 100 / 2 = 50). Nothing
	/// derives them, so a new tile size or count needs its half updated too.
	/// </summary>
	public const int MapTileSize = 64;
	public const int MapTileHalfSize = 32;
	public const int MapTileCount = 100;
	public const int MapTileHalfCount = 50;
	public const int MapSize = 400;

	/// <summary>
	/// Compile-time feature switches. Like googleTest, flipping any of them changes which branches
	/// are compiled in.
	/// </summary>
	public const bool IsDebug = false;  
	public const bool IsPoisonRingLogic = true;
	public const bool IsOpenReplace = true;

	public const bool IsSingleMode = false; 

	/// <summary>
	/// Scene names are plain strings, so renaming a scene needs the matching string changed here.
	/// </summary>
	public const string SceneTitle = "Title";
	public const string SceneMap = "Map";

	public const string ScenePreBoot = "PreBoot";
	//ai 攻击冷却时间
	public const int AIAttackCDTime = 1;

	public const bool IsOpenGuide = true;


	//  设置UI标准宽高
	public const float ScreenWidth = 1136;
	public const float ScreenHeight = 640;


	/// <summary>
	/// Item id strings compared against item data. The constant name and its value can differ, as
	/// with baseballbat holding "baseball", so search by value when tracing where an id is used.
	/// </summary>
	public const string cure_item_id = "potion_hp_1";
	public const string item_id_fist = "fist";
	public const string item_id_roll = "roll";
	public const string baseballbat = "baseball";
	public const string item_die_box = "die_box";
	public const string item_airdrop = "airdrop";
	public const string item_id_grenade = "grenade";
	public const string item_id_flamethrower = "flamethrower";

	/// <summary>
	/// Path of the nickname data, written without a file extension like the load paths below.
	/// </summary>
	public const string nickNamePath = "Data/NickNameData/NickNames";

	public const bool isOpenLog = true;


	/// <summary>
	/// Prefab paths relative to a load root, with no file extension; changing a path here means the
	/// asset must be moved to match.
	/// </summary>
	public const string prefab_player_actor = "Prefabs/Role/PlayerRole";
	public const string prefab_player_women_actor = "Prefabs/Role/PlayerWomenRole";
	public const string prefab_bullet = "Prefabs/Bullet/Bullet";
	public const string prefab_single_bullet = "Prefabs/Bullet/SingleBullet";
	public const string prefab_parabola_bullet = "Prefabs/Bullet/ParabolaBullet";
	public const string prefab_loading = "Prefabs/Loading(net)";
	public const string splash_logo_cn = "Logo/Splash_cn";
	public const string splash_logo_en = "Logo/Splash_en";
	public const string prefab_xin = "Prefabs/Items/Map/CJ_zhenguan";
	public const string prefab_baoxiang = "Prefabs/Icon/Baoxiang";
	public const string prefab_skill = "Prefabs/Icon/Skill";
	public const string prefab_goods = "Prefabs/Icon/Goods";
	public const string prefab_item_box = "Prefabs/Map/ItemBox";
	public const string prefab_assist = "Prefabs/AssistPoint";
	public const string texture_skill_range = "Skill/circle";
	public const string prefab_game_result = "Prefabs/UIGameResult";
	public const string prefab_skill_button = "Prefabs/UISkillButton";
	public const string prefab_skill_button_armor = "Prefabs/UISkillButtonArmor";
	public const string prefab_room_item = "Prefabs/UI/Title/RoomItem";

	public const string prefab_fist = "Prefabs/Bullet/Fist";

	public const string prefab_baseball_bullet = "Prefabs/Bullet/BaseballBullet";
	public const string prefab_shot_gun_bullet = "Prefabs/Bullet/ShotGunBullet";

	public const string prefab_ai_actor = "Prefabs/Role/AIRole";
	public const string prefab_ai_arrow_actor = "Prefabs/Role/AIArrowRole";
    public const string prefab_ai_woman_actor = "Prefabs/Role/AI_Woman_Role";
    public const string prefab_guide_mask = "Prefabs/GuideMask";
	public const string prefab_guide_inmap = "Prefabs/UIGuideInMap";
	public const string prefab_airdrop = "Prefabs/Map/KongTou";

	public const string prefab_parachute = "Prefabs/Parachute/Parachute";

	/// <summary>
	/// Path of the data that holds the resource version, written without extension like the other
	/// paths.
	/// </summary>
	public const string file_hot_res_path = "Data/res_ver";

	/// <summary>
	/// Run sound paths. run1 to run4 repeat the walkAudios entries one for one, so a renamed clip
	/// must be changed in both places.
	/// </summary>
	public const string audio_player_run = "Audio/sfx/player_run";
	public const string audio_player_run1 = "Audio/sfx/run1";
	public const string audio_player_run2 = "Audio/sfx/run2";
	public const string audio_player_run3 = "Audio/sfx/run3";
	public const string audio_player_run4 = "Audio/sfx/run4";

	public const string audio_player_run_river1 = "Audio/sfx/run_river1";
	public const string audio_player_run_river2 = "Audio/sfx/run_river2";
	public const string audio_player_run_river3 = "Audio/sfx/run_river3";
	public const string audio_player_run_river4 = "Audio/sfx/run_river4";
	public const string audio_player_run_river = "Audio/sfx/player_run_river";
	public const string audio_get_item = "Audio/sfx/getItem";
	public const string audio_get_gun = "Audio/sfx/getGun";
	public const string audio_eat_hp_potion = "Audio/sfx/eat_hp_potion";
	public const string audio_bg_title = "Audio/bg/title_background";
	public const string audio_bg_win = "Audio/bg/win";
    public const string audio_bg_river = "Audio/bg/river";

    /// <summary>
    /// These two end with a slash because they are prefixes: a name is appended, e.g.
    /// "Prefabs/UI/HeadIcon/" + "icon1" gives "Prefabs/UI/HeadIcon/icon1".
    /// </summary>
    public const string prefab_headframe = "Prefabs/UI/HeadFrame/";
    public const string prefab_headicon = "Prefabs/UI/HeadIcon/";

    /// <summary>
    /// Unlike the paths above, these are file names that carry the .asset extension.
    /// </summary>
    public const string assets_global_config = "GlobalConfig.asset";
	public const string assets_robot_type = "RobotType.asset";
	public const string assets_robot_equip = "RobotEquip.asset";
	public const string assets_robot_loot = "RobotLoot.asset";
	public const string assets_robot_create = "RobotCreate.asset";

    /// <summary>
    /// UI screen prefab paths, grouped by the folder each screen lives in.
    /// </summary>
    public const string ui_prefab_title = "Prefabs/UI/Title/UITitle";
	public const string ui_prefab_lobby = "Prefabs/UI/Title/UILobby";
    public const string ui_prefab_store = "Prefabs/UI/Store/UIStore";
    public const string ui_prefab_store_dialog = "Prefabs/UI/Store/UIStoreDialog";
    public const string ui_prefab_task = "Prefabs/UI/Task/UITask";
    public const string ui_prefab_player_setting = "Prefabs/UI/Setting/UIPlayerSetting";
	public const string ui_prefab_player_bind = "Prefabs/UI/Login/UIAcountBind";

	public const string ui_prefab_rank = "Prefabs/UI/Rank/UIRank";
	public const string ui_prefab_bag = "Prefabs/UI/Bag/UIBag";
	public const string ui_prefab_bag_dialog = "Prefabs/UI/Bag/UIBagDialog";
	public const string ui_prefab_diamondShop = "Prefabs/UI/BuyDiamond/UIBuyDiamond";
    public const string ui_prefab_activitySevenSign = "Prefabs/UI/Activitys/UIActivitySevenSigin";
	public const string ui_prefab_market = "Prefabs/UI/Market/UIMarket";
	public const string ui_prefab_award = "Prefabs/UI/Award/UIAward";

    public const string ui_prefab_friend = "Prefabs/UI/AddFriends/AddFriends";
    public const string ui_prefab_tipPanel = "Prefabs/UI/AddFriends/TipPanel";
    public const string ui_prefab_chatPanel = "Prefabs/UI/ChatPanel/ChatPanel";
    public const string ui_prefab_email = "Prefabs/UI/Email/UIEmail";
    public const string ui_prefab_email_content_del = "Prefabs/UI/Email/UImailContentDle";
    public const string ui_prefab_email_content_get = "Prefabs/UI/Email/UImailContentGet";
    public const string ui_prefab_email_content = "Prefabs/UI/Email/UIMailContent";

    //um  事件
    public const string um_weapon_use = "_use";
	/// <summary>
	/// The first two values start with an underscore and act as suffixes: an item id such as
	/// "grenade" + "_use" gives "grenade_use". The rest are complete event names.
	/// </summary>
	public const string um_weapon_hit = "_hit";
	public const string um_win_use_weapon = "win_use_weapon";
	public const string um_dead_way = "dead_way";
	public const string um_room_num = "room_player_num";
	public const string um_time = "game_time";
	public const string um_ai_model = "ai_model";

	/// <summary>
	/// Clicks and plays are logged under separate names per placement, so adding a placement needs
	/// a new pair of constants.
	/// </summary>
	public const string um_play_ad_title_click = "ad_title_click";
	public const string um_play_ad_store_click = "ad_store_click";
	public const string um_play_ad_game_click = "ad_game_reslut_click";

	public const string um_play_ad_title= "ad_title";
	public const string um_play_ad_store = "ad_store";
	public const string um_play_ad_diamond = "ad_diamond";
	public const string um_play_ad_game = "ad_game_reslut";

	public const string um_changeName = "changeName";

	public const string um_newPlayer = "newPlayer";
	public const string um_oldPlayer = "oldPlayer";

	public const string um_guide_play = "guidePlay";
	public const string um_guide_item_pos = "guideItemPos";
	public const string um_guide_kill_role = "guideKillRole";
	public const string um_guide_restart_game = "guideRestartGame";
	public const string um_guide_finish = "guideFinish";


	/// <summary>
	/// Event names are used as-is, so changing any string starts a new event series in the
	/// analytics data.
	/// </summary>
	public const string um_enter_app = "20180802EnterApp";
	public const string um_download_sp_fail = "20180802DownloadSpFail";
	public const string um_download_sp_fail_time_out = "20180802DownloadSpFailTimeOut";
	public const string um_download_sp_sucessful = "20180802DownloadSpSucessful";

	public const string um_press_play = "20180802PressPlay";
    public const string um_enter_map_player_num_start = "20180802EnterMapPlayerNumS";
	public const string um_enter_map_player_num_end = "20180802EnterMapPlayerNumE";

	public const string um_load_local_post = "20180824LoadLocalPost";
	public const string um_enter_main_ui = "20180824MainUI";

	/// <summary>
	/// First-run events share the "f" prefix, and the constants are listed roughly in the order a
	/// new player reaches each step.
	/// </summary>
	public const string um_first_open_app = "fOpenApp";

    public const string um_first_download_server_post = "fDownloadSserverPost";
	public const string um_first_download_sp_fail = "fDownloadServerPostFail";
	public const string um_first_download_sp_timeout = "fDownloadServerPostTimeOut";
	public const string um_first_download_server_post_sucessful = "fDownloadServerPostSucessful";
	public const string um_first_decode_server_post_sucessful = "fDecodeServerPostSucessful";
	public const string um_first_load_ipPost = "fLoadIpPost";
	public const string um_first_start_gps = "fStartGps";
	public const string um_first_join_login_ui = "fJoinLoginUI";

	public const string um_first_register_account = "fRegisterAccount";
	public const string um_frist_register_account_sucessful = "fRegisterAccountSucessful";

	public const string um_first_login_way = "fLoginWay";
	public const string um_first_login_sucessful = "fLoginSucessful";

	public const string um_first_in_create_role_ui = "fInCreateRoleUI";
	public const string um_first_in_create_role = "fInCreateRole";
	public const string um_first_create_role_sucessful = "fCreateRoleSucessful";




}

/// <summary>
/// Key strings for locally saved preferences. Changing a value means data already stored under the
/// old string is no longer found through that key.
/// </summary>
public class PrefsKey
{
    public const string LastLoginInfo = "LastLoginInfo";
    public const string LastLoginAccount = "LastLoginAccount";
    public const string LastLoginPassword = "LastLoginPassword";

    /// <summary>
    /// Switches and the last nickname kept between sessions under these keys.
    /// </summary>
    public const string LastNickName = "LastNickName";
    public const string IsViewSpot = "IsViewSpot";
    public const string IsViewSkillSpot = "IsViewSkillSpot";
    public const string IsAttkerCheckLogic = "IsAttkerCheckLogic";
    public const string IsShadow = "IsShadow";

    //facebook
    public const string FacebookBindState = "public const string ";

    //记录热更版本
    public const string assets_version = "assets_version";
    //是否需要下载server_pos
    public const string isDownloadServerPost = "is_download_server_pos";

    //音效
    public const string sound_bg = "sound_bg";
    /// <summary>
    /// Sound settings keep background music and effects under separate keys, so each can be toggled
    /// on its own.
    /// </summary>
    public const string sound_sfx = "sound_sfx";

    /// <summary>
    /// Gold is saved under the short key "gold", not the constant name.
    /// </summary>
    public const string player_gold = "gold";

    //背包数据
    public const string goodsStr = "goodsItems";

    public const string curModeItemID = "curModeItemID";		// 入门模式选中物品ID

    /// <summary>
    /// One timestamp key per ad placement, so the wait between ads is tracked per placement rather
    /// than globally.
    /// </summary>
    public const string showAdTimeStamp = "showAdTimeStamp";
    public const string showAdTimeStampGameReslut = "showAdTimeStampGameReslut";
    public const string showADTiemStampVitGameResult = "showADTiemStampVitGameResult";
    public const string showADTimestampGetVit = "showADTimestampGetVit";
    public const string showAdTimeStampTitle = "showAdTimeStampTitle";
    public const string showAdTimeStampDiamond = "showAdTimeStampDiamond";

    /// <summary>
    /// The stored key "chat_time" differs from the constant name.
    /// </summary>
    public const string chat_gap_time = "chat_time";
    public const string photonRegion = "photonRegion";

    //引导结束
    public const string guide_finish = "guide_finish";
	//gdpr
	public const string gdpr = "gdpr";
}
