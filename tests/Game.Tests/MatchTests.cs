using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Matchmaking, the match and its result, from the Player's commands, against the stand-in server.
public class MatchTests : IDisposable
{
    public MatchTests()
    {
        Play.StartServer();
    }

    public void Dispose()
    {
        heard?.Dispose();
        Play.End();
    }

    Play.Heard heard;

    // The stand-in server's log lines (and the game's) from here on.
    Play.Heard Listen()
    {
        return heard = new Play.Heard();
    }

    // The server's matchmaking holds each GetRoom without an answer, as while no room is found yet;
    // answers how many it holds.
    static Func<int> HoldRooms()
    {
        int asked = 0;
        Play.Server.On(ProtocolCommand.protobuf_GetRoom, (conn, data) => System.Threading.Interlocked.Increment(ref asked));
        return () => System.Threading.Volatile.Read(ref asked);
    }

    // Play from the lobby, up to the fight's beginning in the Map scene.
    static void ToFight()
    {
        Play.Do("click PlayButton");
        Play.Until(() => Play.Scene == "Map", 40);
        Play.Until(() => Singleton<MapStateManager>.Instance.currentMapStateItem.state == MELMEMEX.Conflict.Model.MapState.Fight, 40);
    }

    // Frames with little real time between them: the bots fight in frame time.
    static void Fight(Func<bool> done, float seconds = 60f)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out");
            EngineHost.Frame(1f / 30f);
            System.Threading.Thread.Sleep(1);
        }
        EngineHost.Frame(1f / 30f);
    }

    [Fact]
    public void ARoomFoundLoadsTheMapWithBotsAtTheBirthSlots()
    {
        Play.NewGuestInLobby();
        int vitality = PlayerData.Instance.vitality;
        Play.Do("click PlayButton");
        ToFight();
        // Bot mode: one human in the room; the match's vitality is charged.
        Assert.True(PlayerData.Instance.isAIModel);
        Assert.Equal(vitality - PlayerData.Instance.gameConsumeVit, PlayerData.Instance.vitality);
        GameMain main = GameMain.Instance;
        Assert.Equal(20, main.serverPlayerActorDict.Count);
        Assert.Equal(19, main.serverPlayerActorDict.Values.Count(r => r is AIActor));
        Assert.Equal("/20", Play.Text("GameMain/playerNumText"));
        // Each seat stands at its own birth slot, shuffled by the room's seed.
        var slots = main.posSlots.Select(s => s.transform.position).ToList();
        var at = main.serverPlayerActorDict.Values.Select(r => r.transform.position).ToList();
        Assert.Equal(20, at.Distinct().Count());
        Assert.All(at, p => Assert.Contains(p, slots));
        var shuffled = Utils.ShuffleList(new System.Random(PlayerData.Instance.randomSpeed), main.posSlots);
        Assert.Equal(shuffled[PlayerData.Instance.roomPos].transform.position, main.localPlayerActor.transform.position);
    }

    [Fact]
    public void BotsArmThemselvesHuntAndShoot()
    {
        Play.NewGuestInLobby();
        ToFight();
        var bots = GameMain.Instance.serverPlayerActorDict.Values.OfType<AIActor>().ToList();
        Assert.All(bots, b => Assert.True(b.enabled));
        Assert.All(bots, b => Assert.Contains("roll", b.weaponDataDict.Keys));
        Assert.All(bots, b => Assert.True(b.weaponDataDict.Count > 1));
        int full = (int)bots[0].roleData.propDict[RolePropKey.Hp];
        // Someone is hit: a role's life goes down, or the human falls.
        Fight(() => GameMain.Instance.serverPlayerActorDict.Values.Any(r => r.roleData.propDict[RolePropKey.Hp] < full) || Play.Shown("uiGameResult"));
    }

    [Fact]
    public void TheHumansDeathShowsTheResultAndReportsTheBattle()
    {
        Play.NewGuestInLobby();
        ToFight();
        var output = Listen();
        // The human dies through the game's own path; the server answers with the result.
        GameMain.Instance.PlayerDead(PlayerData.Instance.roomPos, 0, 0, "", EldaTec.Localization.Get("IDS_NAME_POISON"));
        Fight(() => Play.Shown("uiGameResult"), 20);
        // Bots may have shot the human first; either way the rank is of the 20 seats.
        Assert.InRange(int.Parse(Play.Text("uiGameResult/curRankText")), 2, 20);
        Assert.Equal("/20", Play.Text("uiGameResult/playerNumText"));
        Assert.Equal(PlayerData.Instance.nickName, Play.Text("uiGameResult/playerNameText"));
        Assert.Equal("Lv.1", Play.Text("uiGameResult/levelText"));
        Play.Until(() => output.ToString().Contains("protobuf_BattleEnd -> "));
        Assert.Contains("rank " + Play.Text("uiGameResult/curRankText") + ", ", output.ToString());
        Assert.False(string.IsNullOrEmpty(Play.Text("uiGameResult/loseText")));
    }

    [Fact]
    public void ALevelUpShowsTheNewLevelAndItsExp()
    {
        Play.NewGuestInLobby();
        // 90 of level 1's 100: the match's 20 make level 2 with 10 of its 150.
        Play.Server.State.FindRole(PlayerData.Instance.role_mine.roleID).Info.props[(int)EnumPlayerDataKey.EnumPlayerPropKey.Exp] = 90;
        PlayerData.Instance.role_mine.props[(int)EnumPlayerDataKey.EnumPlayerPropKey.Exp] = 90;
        ToFight();
        GameMain.Instance.PlayerDead(PlayerData.Instance.roomPos);
        Fight(() => Play.Shown("uiGameResult"), 20);
        Assert.Equal("90/100", Play.Text("uiGameResult/expText"));
        Play.Until(() => PlayerData.Instance.Level == 2);
        EngineHost.Run(2f);
        Assert.Equal("Lv.2", Play.Text("uiGameResult/levelText"));
        Assert.Equal("10/150", Play.Text("uiGameResult/expText"));
    }

    [Fact]
    public void CloseReturnsToTheLobby()
    {
        Play.NewGuestInLobby();
        ToFight();
        GameMain.Instance.PlayerDead(PlayerData.Instance.roomPos);
        Fight(() => Play.Shown("uiGameResult"), 20);
        Play.Do("click uiGameResult/btnClose");
        Play.Until(() => Play.Scene == "Title");
        Play.Until(() => Play.Shown("PlayButton"));
        Assert.False(Play.Shown("needWaitTimeText"));
    }

    // The lobby link drops during the match: it is connected again, and the match's report and gold
    // come through it.
    [Fact]
    public void ADroppedLobbyLinkComesBackForTheBattleEnd()
    {
        Play.NewGuestInLobby();
        ToFight();
        int gold = PlayerData.Instance.gold;
        SocketManager.Instance.OnConnectFail();
        Assert.False(SocketManager.Instance.IsConnceted);
        GameMain.Instance.PlayerDead(PlayerData.Instance.roomPos);
        Fight(() => Play.Shown("uiGameResult"), 20);
        Play.Do("click uiGameResult/btnClose");
        Play.Until(() => Play.Shown("PlayButton") && PlayerData.Instance.gold > gold, 20);
        Assert.True(SocketManager.Instance.IsConnceted);
        Assert.Equal(PlayerData.Instance.gold.ToString(), Play.Text("uiPlayerInfo/goldText"));
    }

    [Fact]
    public void TheWaitCountsUpAndBackLeavesTheQueue()
    {
        Play.NewGuestInLobby();
        Func<int> asked = HoldRooms();
        var output = Listen();
        Play.Do("click PlayButton");
        Play.Until(() => asked() == 1);
        Assert.True(Play.Shown("needWaitTimeText"));
        Play.Until(() => Play.Text("needWaitTimeText") == Utils.GetTimeStr(3));
        Play.Do("click BackButton");
        Assert.False(Play.Shown("needWaitTimeText"));
        Play.Until(() => output.ToString().Contains("protobuf_LeaveQueue -> protobuf_LeaveQueue"));
        // No room comes and no message shows: the lobby stays.
        EngineHost.Run(1f);
        Assert.Equal("Title", Play.Scene);
        Assert.True(Play.Shown("PlayButton"));
        Assert.False(Play.Shown("prompt"));
        Assert.Equal(1, asked());
    }

    [Fact]
    public void ATimeoutShowsItsMessageAndAsksAgain()
    {
        Play.NewGuestInLobby();
        Func<int> asked = HoldRooms();
        var output = Listen();
        Play.Do("click PlayButton");
        // wait_time_player_max (30 s) and 5 s more of frame time, then the queue is left and joined again.
        float limit = (int)Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("wait_time_player_max") + 5;
        float waited = 0;
        Play.Until(() =>
        {
            waited += Time.deltaTime;
            return asked() == 2;
        }, 30);
        Assert.InRange(waited, limit, limit + 1);
        Assert.Equal(EldaTec.Localization.Get("IDS_DES_HINT_MATCH_TIMEOUT"), Play.Text("prompt/Image/Text"));
        Assert.Contains("protobuf_LeaveQueue -> protobuf_LeaveQueue", output.ToString());
        Assert.True(Play.Shown("needWaitTimeText"));
        // The counter starts again (the server saw the second ask a moment after the client made it).
        Assert.Contains(Play.Text("needWaitTimeText"), new[] { Utils.GetTimeStr(0), Utils.GetTimeStr(1) });
    }

    [Fact]
    public void ARefusedConnectionShowsItsMessage()
    {
        Play.NewGuestInLobby();
        // A room whose map server nobody listens on.
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int closed = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Play.Server.On(ProtocolCommand.protobuf_GetRoom, (conn, data) => conn.Send(ProtocolCommand.protobuf_GetRoom,
            new ProtoCode.S2CGetRoom { roomID = 1, key = "k", ip = "127.0.0.1", tcpPort = closed, udpPort = closed }));
        Play.Do("click PlayButton");
        Play.Until(() => Play.Shown("prompt"));
        Assert.Equal(EldaTec.Localization.Get("IDS_MESSAGE_RECONNECT_MISTAKE"), Play.Text("prompt/Image/Text"));
        Assert.False(Play.Shown("needWaitTimeText"));
        Assert.Equal("Title", Play.Scene);
        Assert.True(Play.Shown("PlayButton"));
    }

    [Fact]
    public void TheRoomShowsTheLoadingThenTheMap()
    {
        Play.NewGuestInLobby();
        Assert.False(Play.Shown("uiRoom"));
        Play.Do("click PlayButton");
        UIRoomNew room = Commands.Find<UITitle>("UITitle(Clone)").uiRoom;
        var shown = new List<string>();
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (Play.Scene != "Map")
        {
            Assert.True(clock.Elapsed.TotalSeconds < 10, "timed out");
            if (Play.Shown("uiRoom"))
            {
                // Bot mode: a plain background instead of the players.
                Assert.True(Play.Shown("uiRoom/loadingBG"));
                Assert.False(Play.Shown("uiRoom/scrollRect"));
                Assert.True(Play.Shown("uiRoom/loadingInfo"));
                Assert.False(Play.Shown("mainRoot"));
                if (shown.LastOrDefault() != room.loadingText.text)
                    shown.Add(room.loadingText.text);
                Assert.Equal(int.Parse(room.loadingText.text.TrimEnd('%')) / 100f, room.loadingBar.fillAmount);
            }
            EngineHost.Frame(1f / 30f);
            System.Threading.Thread.Sleep(5);
        }
        Assert.Equal(new[] { "0%", "30%", "60%", "100%" }, shown);
        Play.Until(() => Singleton<MapStateManager>.Instance.currentMapStateItem.state == MELMEMEX.Conflict.Model.MapState.Fight, 20);
    }

    // The human falls, and the result screen shows.
    static void Lose()
    {
        GameMain.Instance.PlayerDead(PlayerData.Instance.roomPos);
        Fight(() => Play.Shown("uiGameResult"), 20);
    }

    // The plane takes the human aboard, then drops it, and it lands with its skills (the bots held
    // back, so that it lands alive).
    static void Landed()
    {
        GameMain.Instance.AIBehaviourSetting(false);
        Fight(() => !GameMain.Instance.localPlayerActor.gameObject.activeSelf, 30);
        Fight(() => GameMain.Instance.localPlayerActor.gameObject.activeSelf && GameMain.Instance.uiSkillInfo.gameObject.activeSelf);
    }

    [Fact]
    public void RestartWithEnoughVitalityRequeuesFromTheLobby()
    {
        Play.NewGuestInLobby();
        int vitality = PlayerData.Instance.vitality;
        ToFight();
        Landed();
        int room = PlayerData.Instance.roomID;
        Lose();
        Play.Do("click uiGameResult/btnRestart");
        // The lobby asks for a room at once, and the next match loads.
        Play.Until(() => PlayerData.Instance.roomID != room && Play.Scene == "Map", 30);
        Play.Until(() => Singleton<MapStateManager>.Instance.currentMapStateItem.state == MELMEMEX.Conflict.Model.MapState.Fight, 30);
        Assert.NotEqual(room, PlayerData.Instance.roomID);
        Assert.Equal(vitality - 2 * PlayerData.Instance.gameConsumeVit, PlayerData.Instance.vitality);
        Landed();
    }

    [Fact]
    public void RestartShortOfVitalityShowsItsMessage()
    {
        Play.NewGuestInLobby();
        // The role has vitality for one match only.
        Play.Server.State.FindRole(PlayerData.Instance.role_mine.roleID).Info.vatality = StandIn.StoreHandlers.GameConsumeVit;
        SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_QueryVitality, new ProtoCode.C2SQueryVitality());
        Play.Until(() => PlayerData.Instance.vitality == StandIn.StoreHandlers.GameConsumeVit);
        ToFight();
        Lose();
        Play.Do("click uiGameResult/btnRestart");
        Assert.Equal(EldaTec.Localization.Get("IDS_MESSAGE_VATALITY_SHORT"), Play.Text("prompt/Image/Text"));
        EngineHost.Run(1f);
        Assert.Equal("Map", Play.Scene);
        Assert.True(Play.Shown("uiGameResult"));
    }

    [Fact]
    public void TheInterstitialAfterEveryAdGameNumMatches()
    {
        Play.NewGuestInLobby();
        Assert.Equal(3, ServerManager.s_adGameNum);
        var requested = new List<string>();
        var shown = new List<string>();
        Action<string> onLoaded = unit => requested.Add(unit);
        Action<string> onDismissed = unit => shown.Add(unit);
        MoPubManager.OnInterstitialLoadedEvent += onLoaded;
        MoPubManager.OnInterstitialDismissedEvent += onDismissed;
        try
        {
            for (int match = 1; match <= 6; match++)
            {
                Assert.Equal(match > 3 ? 1 : 0, requested.Count);
                Assert.Empty(shown);
                ToFight();
                Lose();
                Play.Do("click uiGameResult/btnClose");
                Play.Until(() => Play.Scene == "Title");
                Play.Until(() => Play.Shown("PlayButton"));
                // The third match asks for one (none is loaded yet), and the count starts again.
                if (match == 3)
                {
                    Play.Until(() => requested.Count == 1);
                    Assert.Equal(1, PlayerData.Instance.curAdGameNum);
                }
            }
            // The sixth: the loaded one shows.
            Play.Until(() => shown.Count == 1);
            Assert.Equal(new[] { "interstitial" }, shown);
            Assert.Equal(1, PlayerData.Instance.curAdGameNum);
        }
        finally
        {
            MoPubManager.OnInterstitialLoadedEvent -= onLoaded;
            MoPubManager.OnInterstitialDismissedEvent -= onDismissed;
        }
    }
}
