using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The tutorial: the offer at level 1, the lobby guide up to Play, and the offline guided match.
public class GuideTests : IDisposable
{
    public GuideTests()
    {
        Play.StartServer();
    }

    public void Dispose()
    {
        Play.End();
    }

    // Guest login and a new role (level 1), up to the lobby with the tutorial offered.
    static void NewGuestInLobby(bool keepPrefs = false)
    {
        Play.ToLogin(keepPrefs);
        Play.Do("click FastLoginButton");
        if (!keepPrefs)
        {
            Play.Until(() => Play.Shown("UISelectRole/PlayButton"));
            Play.Do("click PlayButton");
        }
        Play.Until(() => Play.Scene == "Title");
    }

    // Frames with little real time between them: the guide's timeline runs in frame time.
    static void Frames(Func<bool> done, float seconds = 30f, [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out at line " + line);
            EngineHost.Frame(1f / 30f);
            System.Threading.Thread.Sleep(1);
        }
        EngineHost.Frame(1f / 30f);
    }

    [Fact]
    public void DecliningTheOfferStoresGuideFinishAndItIsNotOfferedAgain()
    {
        NewGuestInLobby();
        Play.Until(() => Play.Shown("UIGuide(Clone)/OKButton"));
        Assert.Equal(EldaTec.Localization.Get("IDS_MESSAGE_GUIDE_11"), Play.Text("UIGuide(Clone)/contentText"));
        Assert.True(PlayerData.Instance.isGuiding);
        Play.Do("click OldPlayerButton");
        Assert.Equal(EldaTec.Localization.Get("IDS_MESSAGE_GUIDE_12"), Play.Text("UIGuide(Clone)/contentText"));
        Play.Do("click OKButton");
        Assert.False(Play.Shown("UIGuide(Clone)"));
        Assert.False(PlayerData.Instance.isGuiding);
        Assert.Equal(1, PlayerPrefs.GetInt("guide_finish", 0));
        // The next start of the same install goes to the lobby without the offer.
        NewGuestInLobby(keepPrefs: true);
        Play.Until(() => Play.Shown("PlayButton"));
        for (int i = 0; i < 10; i++)
            EngineHost.Frame(1f / 30f);
        Assert.False(Play.Shown("UIGuide(Clone)"));
        Assert.False(PlayerData.Instance.isGuiding);
    }

    [Fact]
    public void TakingTheOfferHighlightsPlayWhichStartsTheGuidedMatch()
    {
        NewGuestInLobby();
        Play.Until(() => Play.Shown("UIGuide(Clone)/OKButton"));
        Play.Do("click OKButton");
        Assert.Equal(0, PlayerPrefs.GetInt("guide_finish", 0));
        // The lobby guide's step (Data/Guide) lifts the Play button over the mask.
        Play.Until(() => Play.Shown("GuideMask(Clone)"));
        GameObject play = GameObject.Find("PlayButton");
        Assert.True(play.GetComponent<Canvas>().overrideSorting);
        Assert.NotNull(play.GetComponent<EventTriggerListener>());
        Play.Do("click PlayButton");
        // The last step is done: the mask hides and the highlight is gone.
        Assert.False(Play.Shown("GuideMask(Clone)"));
        Assert.Empty(play.GetComponents<Canvas>());
        Play.Until(() => Play.Scene == "Map", 20);
        Assert.Equal(10000, PlayerData.Instance.randomSpeed);
        Assert.Equal(1, PlayerData.Instance.robotNum);
    }

    [Fact]
    public void TheGuidedMatchRunsOfflineFromTheJoystickHintToTheWinAndRestart()
    {
        NewGuestInLobby();
        Play.Until(() => Play.Shown("UIGuide(Clone)/OKButton"));
        Play.Do("click OKButton");
        Play.Until(() => Play.Shown("GuideMask(Clone)"));
        // No server from here on.
        SocketManager.Instance.Close();
        Play.Server.Stop();
        Play.Do("click PlayButton");
        Frames(() => Play.Scene == "Map" && GameMain.Instance != null && GameMain.Instance.localPlayerActor != null);
        GameMain main = GameMain.Instance;
        // The player and one bot, at the guide's spots; the guide's item (item_refresh id 0) between them.
        Assert.Equal(2, main.serverPlayerActorDict.Count);
        Assert.IsType<AIActor>(main.serverPlayerActorDict[1]);
        Assert.Equal(main.guidePlayerBirthInfo.transform.position, main.localPlayerActor.transform.position);
        Assert.Equal(main.guideAIBirthInfo.transform.position, main.serverPlayerActorDict[1].transform.position);
        MapCell item = main.goodsRoot.GetComponentsInChildren<MapCell>().Single();
        Assert.Equal("handgun", item.itemData.id);
        Assert.Equal(main.guideItemInfo.transform.position, item.transform.position);
        Assert.Equal("/2", Play.Text("GameMain/playerNumText"));

        // Step 1: the two hands, then "continue"; a tap goes on to step 2.
        Frames(() => Play.Shown("guideStep1/continueText"));
        Play.Do("click guideStep1");
        Assert.False(Play.Shown("guideStep1"));
        // Step 2: the hand on the joystick and its hint, then the path to the item.
        Frames(() => Play.Shown("Joystick/Joystick/handLeftEffect(Clone)"));
        Assert.Equal(EldaTec.Localization.Get("IDS_MESSAGE_GUIDE_8"), Play.Text("guideStep2/titleText"));
        Frames(() => UIGuideInMap.Instance.isFindItem);
        EngineHost.Frame(1f / 30f);
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == "guidePath(Clone)"));
        // The bot waits where it is while the guide runs.
        Role bot = main.serverPlayerActorDict[1];
        Vector3 botAt = bot.transform.position;

        // The joystick up walks the player to the item, which it picks up.
        Play.Do("drag UI/Canvas/Joystick/Joystick 0 100 1.5");
        Frames(() => UIGuideInMap.Instance.isFindAIRole);
        Assert.True(main.localPlayerActor.roleData.uiButtonDict.ContainsKey("handgun"));
        Assert.False(UIGuideInMap.Instance.isFindItem);
        // The bot is locked: the path now leads to it, and the skill button is shown.
        Frames(() => UIGuideInMap.Instance.isCanSkillButton && Play.Shown("Skill5/handRightEffect(Clone)"));
        Assert.Equal(EldaTec.Localization.Get("IDS_MESSAGE_GUIDE_10"), Play.Text("guideStep2/titleText"));
        Assert.Equal(botAt, bot.transform.position);

        // The handgun's skill joystick aimed at the bot, until the bot dies: the win.
        string gun = Commands.PathOf(main.localPlayerActor.roleData.uiButtonDict["handgun"].joystick.transform);
        Frames(() =>
        {
            if (!main.isPressSkill && !SkillManager.Instance.isShoot)
                Commands.Run("drag " + gun + " 0 100 0.3", () => { });
            return Play.Shown("uiGameResult");
        }, 60);
        Assert.False(Play.Shown("guideStep2"));
        Assert.True(bot.roleData.isDead);
        Assert.False(main.serverPlayerActorDict.ContainsKey(1));
        Assert.Equal("1", Play.Text("uiGameResult/curRankText"));
        Assert.Equal("/2", Play.Text("uiGameResult/playerNumText"));
        Assert.Equal(0, PlayerPrefs.GetInt("guide_finish", 0));
        // The result's guide step (Data/GuideInGame) highlights Restart; Restart ends the guide.
        Frames(() => GameObject.Find("btnRestart").GetComponent<Canvas>() != null);
        Play.Do("click btnRestart");
        Assert.Equal(1, PlayerPrefs.GetInt("guide_finish", 0));
    }
}
