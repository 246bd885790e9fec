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
        SocketManager.Instance.Close();
        TcpManager.Instance.Close();
        UdpManager.Instance.Close();
        Play.Server.Stop();
    }

    // Guest login and a new role, up to the lobby, declining the tutorial.
    static void NewGuestInLobby()
    {
        Play.Start();
        Play.Until(() => Play.Scene == "PreBoot");
        EngineHost.Frame(1f / 30f);
        Play.Do("click FastLoginButton");
        Play.Until(() => Play.Shown("UISelectRole/PlayButton"));
        Play.Do("click PlayButton");
        Play.Until(() => Play.Scene == "Title");
        Play.Until(() => Play.Shown("OldPlayerButton"));
        Play.Do("click OldPlayerButton");
        Play.Do("click OKButton");
    }

    // Play from the lobby, up to the fight's beginning in the Map scene.
    static void ToFight()
    {
        Play.Do("click PlayButton");
        Play.Until(() => Play.Scene == "Map", 20);
        Play.Until(() => Singleton<MapStateManager>.Instance.currentMapStateItem.state == MELMEMEX.Conflict.Model.MapState.Fight, 20);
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
        NewGuestInLobby();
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
        NewGuestInLobby();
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
        NewGuestInLobby();
        ToFight();
        var output = new System.IO.StringWriter();
        var console = Console.Out;
        Console.SetOut(System.IO.TextWriter.Synchronized(output));
        // The human dies through the game's own path; the server answers with the result.
        GameMain.Instance.PlayerDead(PlayerData.Instance.roomPos, 0, 0, "", EldaTec.Localization.Get("IDS_NAME_POISON"));
        Fight(() => Play.Shown("uiGameResult"), 20);
        // Bots may have shot the human first; either way the rank is of the 20 seats.
        Assert.InRange(int.Parse(Play.Text("uiGameResult/curRankText")), 2, 20);
        Assert.Equal("/20", Play.Text("uiGameResult/playerNumText"));
        Assert.Equal(PlayerData.Instance.nickName, Play.Text("uiGameResult/playerNameText"));
        Assert.Equal("Lv.1", Play.Text("uiGameResult/levelText"));
        try
        {
            Play.Until(() => output.ToString().Contains("protobuf_BattleEnd -> "));
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("rank " + Play.Text("uiGameResult/curRankText") + ", ", output.ToString());
        Assert.False(string.IsNullOrEmpty(Play.Text("uiGameResult/loseText")));
    }

    [Fact]
    public void CloseReturnsToTheLobby()
    {
        NewGuestInLobby();
        ToFight();
        GameMain.Instance.PlayerDead(PlayerData.Instance.roomPos);
        Fight(() => Play.Shown("uiGameResult"), 20);
        Play.Do("click uiGameResult/btnClose");
        Play.Until(() => Play.Scene == "Title");
        Play.Until(() => Play.Shown("PlayButton"));
        Assert.False(Play.Shown("needWaitTimeText"));
    }
}
