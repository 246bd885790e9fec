using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using PropKey = EnumPlayerDataKey.EnumPlayerPropKey;

// The lobby's profile jobs (issue 7), from the Player's commands, against the stand-in server.
public class LobbyTests : IDisposable
{
    public LobbyTests()
    {
        Play.StartServer();
    }

    public void Dispose()
    {
        Play.End();
    }

    static void ToSettings()
    {
        // Needs the lobby title on screen; every settings test passes through here.
        Play.Do("click UITitle(Clone)/headIcon");
        Assert.True(Play.Shown("UIPlayerSetting(Clone)"));
    }

    static string Sprite(string name)
    {
        // Gives null both when no Image is at the path and when it has no sprite yet, so
        // Play.Until can poll it while portraits load.
        return Commands.Find<Image>(name)?.sprite?.name;
    }

    int[] Props()
    {
        // Read from the server, not the client, and copied by ToArray, so later changes on the
        // server do not show in the returned array.
        return Play.Server.State.FindRole(PlayerData.Instance.role_mine.roleID).Info.props.ToArray();
    }

    // The lobby link drops and, connected again, the server finds no role: the loading ends and a
    // line sent while the link was away goes out.
    [Fact]
    public void AReconnectThatFindsNoRoleSendsWhatWaited()
    {
        Play.NewGuestInLobby();
        // From here on the server answers a roles request with an empty S2CGetRoles, so the
        // reconnect finds no role.
        Play.Server.On(ProtocolCommand.protobuf_GetRoles, (conn, data) => conn.Send(ProtocolCommand.protobuf_GetRoles, new ProtoCode.S2CGetRoles()));
        using (var output = new Play.Heard())
        {
            // Simulates the lobby link failing; the chat line is then typed and sent while the
            // link is away.
            SocketManager.Instance.OnConnectFail();
            Play.Do("click chatPanel");
            Play.Do("type worldPanel/input hello");
            Play.Do("click sendBtn");
            // Play.Heard collects what is output, and the chat command shows there as
            // protobuf_Chat followed by an arrow once it goes out.
            Play.Until(() => output.ToString().Contains("protobuf_Chat -> "));
            // The loading would show a second after the roles were asked for.
            EngineHost.Run(1.5f);
            Assert.False(Play.Shown("UIMessageBox/loading"));
        }
    }

    [Fact]
    public void TheLobbyShowsTheProfileAndTheTopBarOpensTheMarket()
    {
        Play.NewGuestInLobby("Rider");
        int[] props = Props();
        Assert.Equal("Rider", Play.Text("UITitle(Clone)/nameText"));
        Assert.Equal("Lv." + props[(int)PropKey.Level], Play.Text("UITitle(Clone)/lvText"));
        // A new guest starts with the boy head and the level-0 frame.
        Assert.Equal("boy", Sprite("UITitle(Clone)/headIcon"));
        Assert.Equal("touxiangkuang_lv0", Sprite("UITitle(Clone)/headFrame"));
        Assert.NotNull(Commands.Find<Transform>("UITitle(Clone)/modelPreview").GetComponentInChildren<PlayerPreview>());
        Assert.Equal(props[(int)PropKey.Gold].ToString(), Play.Text("uiPlayerInfo/goldText"));
        Assert.Equal(props[(int)PropKey.Hc].ToString(), Play.Text("uiPlayerInfo/diamondsText"));
        Assert.Equal(PlayerData.Instance.vitality.ToString(), Play.Text("uiPlayerInfo/allVitality"));

        // Each button opens the market on its own tab, with the other tabs hidden.
        Play.Do("click uiPlayerInfo/goldBtn");
        Assert.True(Play.Shown("UIMarket(Clone)/uiGetGold"));
        Assert.True(Commands.Find<Toggle>("UIMarket(Clone)/tabs/GoldToggle").isOn);
        Assert.False(Play.Shown("UIMarket(Clone)/uiGetDiamond"));
        Assert.False(Play.Shown("UIMarket(Clone)/uiStore"));
        Assert.False(Play.Shown("UIMarket(Clone)/uiBox"));
        // CloseButton must hide the whole market before the next button opens it again.
        Play.Do("click UIMarket(Clone)/CloseButton");
        Assert.False(Play.Shown("UIMarket(Clone)"));
        Play.Do("click uiPlayerInfo/diamondsBtn");
        Assert.True(Play.Shown("UIMarket(Clone)/uiGetDiamond"));
        Assert.True(Commands.Find<Toggle>("UIMarket(Clone)/tabs/DiamondToggle").isOn);
        // The gold tab from the first opening is off again, so reopening moves the toggle rather
        // than adding a second one.
        Assert.False(Commands.Find<Toggle>("UIMarket(Clone)/tabs/GoldToggle").isOn);
        Assert.False(Play.Shown("UIMarket(Clone)/uiGetGold"));
        Assert.False(Play.Shown("UIMarket(Clone)/uiStore"));
        Assert.False(Play.Shown("UIMarket(Clone)/uiBox"));
    }

    [Fact]
    public void ChoosingARegionSetsTheCurrentRegion()
    {
        Play.NewGuestInLobby();
        Assert.Equal(EldaTec.Localization.Get("IDS_NAME_SEVER_EU"), Play.Text("UITitle(Clone)/dropdown/Label"));
        // select picks the option at index 2 of the region dropdown, whose label then reads the
        // Asia text.
        Play.Do("select UITitle(Clone)/dropdown 2");
        Assert.Equal(EldaTec.Localization.Get("IDS_NAME_SEVER_ASIA"), Play.Text("UITitle(Clone)/dropdown/Label"));
        UITitle title = Commands.Find<UITitle>("UITitle(Clone)");
        // _curRegion is private, so it is read by reflection. If the field is renamed, GetField
        // returns null and the GetValue call throws.
        object region = typeof(UITitle).GetField("_curRegion", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(title);
        // Both values are compared as boxed objects, so the field must be an EnumPhotonRegion, not
        // its number.
        Assert.Equal((EnumPhotonRegion)2, region);
    }

    [Fact]
    public void ANewNicknameCostsGold()
    {
        Play.NewGuestInLobby("Rider");
        int gold = Props()[(int)PropKey.Gold];
        // The unboxing cast needs the config value to be a boxed int.
        int cost = (int)Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("fix_name_need_gold");
        ToSettings();
        Play.Do("click ChangeNameButton");
        // The panel shows the current name and the price before anything is typed.
        Assert.Contains("Rider", Play.Text("ChangeNamePanel/PlayerName"));
        Assert.Equal(cost.ToString(), Play.Text("ChangeNamePanel/GoldText"));

        Play.Do("type ChangeNamePanel/Inputfield bad@name");
        Play.Do("click ChangeNamePanel/ConfirmButton");
        // bad@name is rejected on the client, and the confirm panel never opens.
        Assert.False(Play.Shown("ChangeNamePanel/Confirmpanel"));

        Play.Do("type ChangeNamePanel/Inputfield Knight");
        Play.Do("click ChangeNamePanel/ConfirmButton");
        Assert.Contains("Knight", Play.Text("Confirmpanel/Text"));
        // Confirming sends the request, and the settings page shows the new name only after the
        // server's reply.
        Play.Do("click Confirmpanel/ChangeButton");
        Play.Until(() => Play.Text("UIPlayerSetting(Clone)/PlayerName") == "Knight");
        Assert.Equal("Knight", Play.Server.State.FindRole(PlayerData.Instance.role_mine.roleID).Info.nickName);
        // The title bar's gold falls by exactly the price: for example, 1000 gold and a price of
        // 100 leave 900.
        Assert.Equal((gold - cost).ToString(), Play.Text("uiPlayerInfo/goldText"));
        Assert.Equal(EldaTec.Localization.Get("IDS_DES_NEW_NICK_SUCCEED"), Play.Text("prompt/Image/Text"));

        // Without the gold the server refuses with 1011, whose message shows.
        Play.Server.State.FindRole(PlayerData.Instance.role_mine.roleID).Info.props[(int)PropKey.Gold] = cost - 1;
        Play.Do("type ChangeNamePanel/Inputfield Lancer");
        Play.Do("click ChangeNamePanel/ConfirmButton");
        Play.Do("click Confirmpanel/ChangeButton");
        // The prompt is the localized text for error 1011, looked up through Utils.GetErrorIDS as
        // the client does.
        Play.Until(() => Play.Text("prompt/Image/Text") == EldaTec.Localization.Get(Utils.GetErrorIDS(1011)));
        // The refused change leaves the earlier name on the server.
        Assert.Equal("Knight", Play.Server.State.FindRole(PlayerData.Instance.role_mine.roleID).Info.nickName);
    }

    [Fact]
    public void TheHeadPageListsOwnedPortraitsFirstAndChangesTheHead()
    {
        Play.NewGuestInLobby();
        ToSettings();
        Play.Do("click UIPlayerSetting(Clone)/headIcon");
        // The head page fills its slots after opening, so the test waits for the third portrait's
        // sprite before reading any.
        Play.Until(() => Sprite("headItemPrefab(Clone)/head2/headIcon") != null);
        Assert.Equal("boy", Sprite("headItemPrefab(Clone)/head0/headIcon"));
        Assert.Equal("girl", Sprite("headItemPrefab(Clone)/head1/headIcon"));
        // The owned portraits, boy and girl, come first; head_soldier is listed third and is still
        // locked for a new guest.
        Assert.Equal("head_soldier", Sprite("headItemPrefab(Clone)/head2/headIcon"));

        Play.Do("click headItemPrefab(Clone)/head2");
        Play.Do("click ChangeHead/OKButton");
        // Choosing a locked portrait only shows the unlock prompt, and the head stays as it was.
        Assert.Equal(EldaTec.Localization.Get("IDS_DES_AVATAR_UNLOCK"), Play.Text("prompt/Image/Text"));

        Play.Do("click headItemPrefab(Clone)/head1");
        Play.Do("click ChangeHead/OKButton");
        // The client's role takes the new head only after the server's reply, so the test waits
        // for it.
        Play.Until(() => PlayerData.Instance.role_mine.headIcon == "girl");
        Assert.Equal("girl", Play.Server.State.FindRole(PlayerData.Instance.role_mine.roleID).Info.headIcon);
        Assert.Equal(EldaTec.Localization.Get("IDS_NAME_AlTER_SUCCESS"), Play.Text("prompt/Image/Text"));
    }

    [Fact]
    public void TheHeadListChangesTheHead()
    {
        Play.NewGuestInLobby();
        ToSettings();
        Play.Do("click UIPlayerSetting(Clone)/ChangeButton");
        // The head list's entries are clones named after their icons.
        Play.Until(() => Play.Shown("HeadPanel/head_soldier(Clone)"));
        Play.Do("click HeadPanel/head_soldier(Clone)");
        // Selecting an entry shows its unlock condition text.
        Assert.Equal(EldaTec.Localization.Get("IDS_DES_ITEM_HEAD_SOLDIER"), Play.Text("ChangePanel/Conditiontext"));
        Play.Do("click ChangeHeadButton");
        Assert.Equal(EldaTec.Localization.Get("IDS_DES_AVATAR_UNLOCK"), Play.Text("prompt/Image/Text"));

        Play.Do("click HeadPanel/girl(Clone)");
        Play.Do("click ChangeHeadButton");
        Play.Until(() => PlayerData.Instance.role_mine.headIcon == "girl");
        Assert.Equal("girl", Play.Server.State.FindRole(PlayerData.Instance.role_mine.roleID).Info.headIcon);
        Play.Do("click ChangePanel/BackButton");
        // Leaving the change panel refreshes the head on the settings page.
        Assert.Equal("girl", Sprite("UIPlayerSetting(Clone)/headIcon"));
        // Back in the lobby, its head is the new one.
        Play.Do("click UIPlayerSetting(Clone)/BackButton");
        Assert.Equal("girl", Sprite("UITitle(Clone)/headIcon"));
    }

    [Fact]
    public void TheFramePageListsOwnedFramesFirstAndChangesTheFrame()
    {
        Play.NewGuestInLobby();
        // Level 10 unlocks the second frame.
        Play.Server.State.FindRole(PlayerData.Instance.role_mine.roleID).Info.props[(int)PropKey.Level] = 10;
        ToSettings();
        Play.Do("click UIPlayerSetting(Clone)/headFrame");
        Play.Until(() => Sprite("headItemPrefab(Clone)/frame2/headFrame") != null);
        Assert.Equal("touxiangkuang_lv0", Sprite("headItemPrefab(Clone)/frame0/headFrame"));
        Assert.Equal("touxiangkuang_lv1", Sprite("headItemPrefab(Clone)/frame1/headFrame"));
        // Frames are listed in level order. At level 10, frame0 and frame1 are owned, while lv2 is
        // still locked.
        Assert.Equal("touxiangkuang_lv2", Sprite("headItemPrefab(Clone)/frame2/headFrame"));

        Play.Do("click headItemPrefab(Clone)/frame2");
        Play.Do("click ChangeHeadFrame/OKButton");
        // Choosing the locked third frame only shows the unlock prompt.
        Assert.Equal(EldaTec.Localization.Get("IDS_DES_AVATAR_UNLOCK"), Play.Text("prompt/Image/Text"));

        Play.Do("click headItemPrefab(Clone)/frame1");
        Play.Do("click ChangeHeadFrame/OKButton");
        Play.Until(() => PlayerData.Instance.role_mine.headFrame == "touxiangkuang_lv1");
        Assert.Equal("touxiangkuang_lv1", Play.Server.State.FindRole(PlayerData.Instance.role_mine.roleID).Info.headFrame);
    }

    [Fact]
    public void TheFrameListChangesTheFrame()
    {
        Play.NewGuestInLobby();
        // As in the frame page test, level 10 is set on the server before the settings page asks
        // for it, so lv1 is unlocked.
        Play.Server.State.FindRole(PlayerData.Instance.role_mine.roleID).Info.props[(int)PropKey.Level] = 10;
        ToSettings();
        Play.Do("click UIPlayerSetting(Clone)/ChangeButton");
        // The change panel opens on the head tab, so the frame tab has to be chosen first.
        Play.Do("click ChangePanel/HeadFrameTab");
        Play.Until(() => Play.Shown("HeadFramePanel/touxiangkuang_lv2(Clone)"));
        Play.Do("click HeadFramePanel/touxiangkuang_lv2(Clone)");
        Play.Do("click ChangeHeadFrameButton");
        Assert.Equal(EldaTec.Localization.Get("IDS_DES_AVATAR_UNLOCK"), Play.Text("prompt/Image/Text"));

        Play.Do("click HeadFramePanel/touxiangkuang_lv1(Clone)");
        Play.Do("click ChangeHeadFrameButton");
        Play.Until(() => PlayerData.Instance.role_mine.headFrame == "touxiangkuang_lv1");
        Assert.Equal("touxiangkuang_lv1", Play.Server.State.FindRole(PlayerData.Instance.role_mine.roleID).Info.headFrame);
        Play.Do("click ChangePanel/BackButton");
        Assert.Equal("touxiangkuang_lv1", Sprite("UIPlayerSetting(Clone)/headFrame"));
    }

    [Fact]
    public void AGuestBindsAnAccount()
    {
        Play.NewGuestInLobby();
        ToSettings();
        Play.Do("click BindPanel/BindButton");
        Play.Do("type UIAcountBind(Clone)/accountInput rider");
        Play.Do("type UIAcountBind(Clone)/passwordInput secret1");
        Play.Do("type UIAcountBind(Clone)/confirmPasswordInput secret1");
        Play.Do("click UIAcountBind(Clone)/BindButton");
        // A bare rider fails the account check, so the bind stops with an account error.
        Assert.False(string.IsNullOrEmpty(Play.Text("UIAcountBind(Clone)/accountError")));

        Play.Do("type UIAcountBind(Clone)/accountInput rider@example.com");
        // The password field keeps secret1 from before, so the two passwords now differ.
        Play.Do("type UIAcountBind(Clone)/confirmPasswordInput secret2");
        Play.Do("click UIAcountBind(Clone)/BindButton");
        Assert.Equal(EldaTec.Localization.Get("IDS_DES_PLEASE_PASS"), Play.Text("UIAcountBind(Clone)/confirmPasswordError"));

        Play.Do("type UIAcountBind(Clone)/confirmPasswordInput secret1");
        Play.Do("click UIAcountBind(Clone)/BindButton");
        // With a valid account and matching passwords, the bind goes through to the server.
        Play.Until(() => Play.Text("prompt/Image/Text") == EldaTec.Localization.Get("IDS_DES_BOUND_SUCCESS"));
        // LastLoginInfo in PlayerPrefs now holds the account and the name of the Account_InJoy_UI
        // login method.
        string saved = PlayerPrefs.GetString("LastLoginInfo");
        Assert.Contains("rider@example.com", saved);
        Assert.Contains(U8SDKInterface.LoginMethod.Account_InJoy_UI.ToString(), saved);

        // The saved login is now the account's: a new start logs in with it.
        Play.Start(keepPrefs: true);
        Play.Until(() => Play.Scene == "Title");
    }

    [Fact]
    public void ABindThatFailsOnTheWayLeavesNoLoading()
    {
        Play.NewGuestInLobby();
        ToSettings();
        Play.Do("click BindPanel/BindButton");
        Play.Do("type UIAcountBind(Clone)/accountInput rider@example.com");
        Play.Do("type UIAcountBind(Clone)/passwordInput secret1");
        Play.Do("type UIAcountBind(Clone)/confirmPasswordInput secret1");
        // Nothing answers HTTP there: the request fails before any reply.
        ServerManager.s_httpUrl = "http://127.0.0.1:1/";
        Play.Do("click UIAcountBind(Clone)/BindButton");
        // The failed request shows -1 in the prompt.
        Play.Until(() => Play.Text("prompt/Image/Text") == "-1");
        EngineHost.Run(1.5f);
        // 1.5 s later the loading indicator is still hidden, so the failure path closed it too.
        Assert.False(Play.Shown("loading"));
    }

    [Fact]
    public void TheAboutLinksOpenTheirUrls()
    {
        // Play.Log returns the log lines written while the action runs; opening a link writes
        // OpenURL: and the address.
        var log = Play.Log(() =>
        {
            Play.NewGuestInLobby();
            ToSettings();
            Play.Do("click AboutButton");
            Play.Do("click about/item1");
            Play.Do("click about/item2");
            Play.Do("click about/item3");
        });
        Assert.Contains("OpenURL: " + ServerManager.termsServiceUrl, log);
        Assert.Contains("OpenURL: " + ServerManager.privacyPolicyUrl, log);
        Assert.Contains("OpenURL: " + ServerManager.adChoicesUrl, log);
        // Under the default locale, the fourth about item, which leads to data management, stays
        // hidden; the two tests below set a German locale to reach it.
        Assert.False(Play.Shown("about/item4"));
    }

    [Fact]
    public void DeletingMyDataClearsTheRoleAndThePrefsThenQuits()
    {
        // LC_ALL is set for the whole process before the game starts, so the about page offers
        // item4. The finally removes it again, since SetEnvironmentVariable with null deletes the
        // variable.
        Environment.SetEnvironmentVariable("LC_ALL", "de_DE.UTF-8");
        try
        {
            List<string> log = null;
            // Declared outside the lambda so the role id is still known after Play.Log returns.
            int roleId = 0;
            log = Play.Log(() =>
            {
                Play.NewGuestInLobby();
                roleId = PlayerData.Instance.role_mine.roleID;
                ToSettings();
                Play.Do("click AboutButton");
                Play.Do("click about/item4");
                Assert.True(Play.Shown("dataManager"));
                // ClearButton followed by ReStoreButton on the delete panel is the path that
                // deletes the data.
                Play.Do("click dataManager/ClearButton");
                Play.Do("click deletePanel/ReStoreButton");
                // The local saved login is removed before the app quits.
                Play.Until(() => !PlayerPrefs.HasKey("LastLoginInfo"));
            });
            Assert.Contains("Application.Quit", log);
            // The server no longer knows the role, so FindRole gives null.
            Assert.Null(Play.Server.State.FindRole(roleId));
        }
        finally
        {
            Environment.SetEnvironmentVariable("LC_ALL", null);
        }
    }

    [Fact]
    public void TheCollectChoiceQuits()
    {
        Environment.SetEnvironmentVariable("LC_ALL", "de_DE.UTF-8");
        try
        {
            var log = Play.Log(() =>
            {
                Play.NewGuestInLobby();
                ToSettings();
                Play.Do("click AboutButton");
                Play.Do("click about/item4");
                Play.Do("click dataManager/CollectButton");
                // Confirming the collect choice also ends in Application.Quit; no server change is
                // checked here.
                Play.Do("click collectPanel/ReStoreButton");
            });
            Assert.Contains("Application.Quit", log);
        }
        finally
        {
            Environment.SetEnvironmentVariable("LC_ALL", null);
        }
    }
}
