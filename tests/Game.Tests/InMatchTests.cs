using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// In a running match, from the Player's commands (the joystick and the skill buttons), against the
// stand-in server.
public class InMatchTests : IDisposable
{
    public InMatchTests()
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

    // Guest login and a new role, up to the lobby, declining the tutorial; then Play, up to the fight.
    static PlayerActor ToFight()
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
        Play.Do("click PlayButton");
        Play.Until(() => Play.Scene == "Map", 20);
        Play.Until(() => Singleton<MapStateManager>.Instance.currentMapStateItem.state == MELMEMEX.Conflict.Model.MapState.Fight, 20);
        // The bots stay where they are: the jobs here are the human's.
        GameMain.Instance.AIBehaviourSetting(false);
        return GameMain.Instance.localPlayerActor;
    }

    // Frames of game time.
    static void Frames(float seconds)
    {
        for (float t = 0; t < seconds; t += 1f / 30f)
            EngineHost.Frame(1f / 30f);
    }

    [Fact]
    public void TheJoystickWalksThePlayerWhereItPointsAtItsSpeed()
    {
        PlayerActor me = ToFight();
        Vector3 from = me.transform.position;
        Play.Do("drag Joystick/Joystick 100 0 1");
        Frames(1.2f);
        Vector3 walked = me.transform.position - from;
        Assert.True(walked.x > 0, "walked " + walked);
        Assert.InRange(Math.Abs(walked.z), 0, 0.01f);
        // About a second at the role's speed.
        Assert.InRange(walked.x, 0.7f * me.roleData.MoveSpeed, 1.1f * me.roleData.MoveSpeed);
        Assert.Equal(EnumRoleAction.IDLE, me.actor.curAction);
    }
}
