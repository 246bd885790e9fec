using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The server's fight timeline in a match: the passenger plane and parachute, the poison ring,
// airdrops, and reconnecting; from the Player's commands, against the stand-in server with its
// timeline sped up.
public class FightTimelineTests : IDisposable
{
    public FightTimelineTests()
    {
        Play.StartServer();
        StandIn.Room.TimeScale = 0.2;
    }

    public void Dispose()
    {
        StandIn.Room.TimeScale = 1;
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

    // Frames with little real time between them: the client's timers run in frame time.
    static void Frames(Func<bool> done, float seconds = 30f)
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

    static PlayerActor Me
    {
        get { return GameMain.Instance.localPlayerActor; }
    }

    static bool Landed()
    {
        return Me.gameObject.activeSelf && ParachuteManager.Instance.player == Me && !ParachuteManager.Instance.enabled;
    }

    [Fact]
    public void ThePlaneCarriesThePlayerWhoDropsAndLands()
    {
        NewGuestInLobby();
        ToFight();
        // The countdown to the take-off.
        Play.Until(() => (Play.Text("UIMessageBox/prompt/Image/Text") ?? "").StartsWith("距离飞机起飞还有 "));
        // Aboard: the player is hidden and rides the plane along its route.
        PassengerPlane plane = ParachuteManager.Instance.passengerPlane;
        Play.Until(() => plane.gameObject.activeSelf && !Me.gameObject.activeSelf);
        Vector3 before = plane.transform.position;
        Frames(() => plane.transform.position != before);
        Assert.Equal(plane.transform.position, Me.transform.position);
        // Over the stop it drops: falling with its parachute, the fall told to the server.
        var output = new System.IO.StringWriter();
        var console = Console.Out;
        Console.SetOut(System.IO.TextWriter.Synchronized(output));
        try
        {
            Frames(() => Me.gameObject.activeSelf);
            Assert.False(plane.gameObject.activeSelf);
            Assert.Equal(EnumRoleAction.PARACHUTING, Me.actor.curAction);
            float high = Me.transform.position.y;
            Frames(() => Me.transform.position.y < high);
            Play.Until(() => output.ToString().Contains("protobuf_PlayerFly"));
        }
        finally
        {
            Console.SetOut(console);
        }
        // It lands on the ground and takes the controls again.
        Frames(Landed);
        Assert.Equal(MELMEMEX.Conflict.Model.MapDefine.hidePosition.y, Me.transform.position.y);
        Assert.Equal(EnumRoleAction.IDLE, Me.actor.curAction);
        Assert.True(GameMain.Instance.uiSkillInfo.gameObject.activeSelf);
    }
}
