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
        Play.End();
    }

    // Play from the lobby, up to the fight's beginning in the Map scene.
    static void ToFight()
    {
        Play.Do("click PlayButton");
        Play.Until(() => Play.Scene == "Map", 20);
        Play.Until(() => Singleton<MapStateManager>.Instance.currentMapStateItem.state == MELMEMEX.Conflict.Model.MapState.Fight, 20);
        // The bots hunt from the start: the human outlives them while its job is watched.
        GameMain.Instance.localPlayerActor.roleData.propDict[RolePropKey.Hp] = 100000;
    }

    // Frames with little real time between them: the client's timers run in frame time.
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

    static PlayerActor Me
    {
        get { return GameMain.Instance.localPlayerActor; }
    }

    static bool Landed()
    {
        return Me.gameObject.activeSelf && ParachuteManager.Instance.player == Me && !ParachuteManager.Instance.enabled;
    }

    // The server's lines of the fly messages heard.
    static string[] Fly(Play.Heard output)
    {
        return output.ToString().Split('\n').Where(l => l.Contains("protobuf_PlayerFly")).ToArray();
    }

    [Fact]
    public void ThePlaneCarriesThePlayerWhoDropsAndLands()
    {
        Play.NewGuestInLobby();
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
        using (var output = new Play.Heard())
        {
            Frames(() => Me.gameObject.activeSelf);
            Assert.False(plane.gameObject.activeSelf);
            Assert.Equal(EnumRoleAction.PARACHUTING, Me.actor.curAction);
            float high = Me.transform.position.y;
            Frames(() => Me.transform.position.y < high);
            Play.Until(() => output.ToString().Contains("protobuf_PlayerFly"));
            // Told once while the fall does not change, not each frame.
            Play.Frames(0.3f);
            System.Threading.Thread.Sleep(500);
            Assert.Single(Fly(output));
            // Steering with the move joystick while falling: the player drifts sideways, the steering told,
            // from where the player was.
            Vector3 at = Me.transform.position;
            Play.Do("drag Canvas/Joystick/Joystick 60 0 1");
            Frames(() => Me.transform.position.x > at.x + 1);
            Assert.Equal(EnumRoleAction.PARACHUTING, Me.actor.curAction);
            string steer = "heading 90 at " + ParachuteManager.Instance.parachuteMoveSpeed.ToString(System.Globalization.CultureInfo.InvariantCulture);
            Play.Until(() => Fly(output).Any(l => l.Contains(steer)));
            var from = System.Text.RegularExpressions.Regex.Match(Fly(output).First(l => l.Contains(steer)), @"from (-?[\d.]+), (-?[\d.]+)").Groups;
            Assert.InRange(float.Parse(from[1].Value, System.Globalization.CultureInfo.InvariantCulture), at.x - 0.5f, at.x + 1);
            Assert.InRange(float.Parse(from[2].Value, System.Globalization.CultureInfo.InvariantCulture), at.z - 0.5f, at.z + 0.5f);
        }
        // It lands on the ground and takes the controls again.
        Frames(Landed);
        Assert.Equal(MELMEMEX.Conflict.Model.MapDefine.hidePosition.y, Me.transform.position.y);
        Assert.Equal(EnumRoleAction.IDLE, Me.actor.curAction);
        Assert.True(GameMain.Instance.uiSkillInfo.gameObject.activeSelf);
    }

    [Fact]
    public void ThePoisonRingCountsDownShrinksAndKillsOutsideIt()
    {
        Play.NewGuestInLobby();
        ToFight();
        Frames(Landed);
        PoisonRingManager ring = PoisonRingManager.Instance;
        Frames(() => ring.isStart);
        // The first phase: the map's ring, the next safe ring inside it, on the small map too.
        Assert.Equal(200f, ring.CurScale);
        Assert.Equal(140, ring.smallRingInfoData.radius);
        Assert.Equal(new Vector3(140, 140, 0), GameMain.Instance.smallMap.smallRing.transform.localScale);
        Assert.Equal(new Vector3(200, 200, 0), GameMain.Instance.smallMap.bigRing.transform.localScale);
        string countdown = EldaTec.Localization.Get("IDS_DES_RESTRICTING_1");
        Assert.StartsWith(countdown.Substring(0, countdown.IndexOf("{0}")), Play.Text("PoisonRingManager/shrinkText"));
        // 30.5 beyond the safe edge toward the poison ring's centre, inside it: the distance shows, no damage.
        Vector3 safe = ring.sPosSpr.transform.position;
        Vector3 toCentre = ring.bPosSpr.transform.position - safe;
        toCentre = toCentre.magnitude < 1 ? Vector3.right : toCentre.normalized;
        Me.transform.position = new Vector3(safe.x + toCentre.x * 170.5f, Me.transform.position.y, safe.z + toCentre.z * 170.5f);
        Frames(() => Play.Text("PoisonRingManager/distanceText") == "30");
        Assert.False(GameMain.Instance.poisonEffect.activeSelf);
        // Outside the poison ring: the poison shows and the life goes down.
        Vector3 big = ring.bPosSpr.transform.position;
        Me.transform.position = new Vector3(big.x - 250, Me.transform.position.y, big.z);
        float hp = Me.roleData.propDict[RolePropKey.Hp];
        Frames(() => Me.roleData.propDict[RolePropKey.Hp] < hp);
        Me.roleData.propDict[RolePropKey.Hp] = 20;
        Assert.True(GameMain.Instance.poisonEffect.activeSelf);
        // After the countdown the ring moves and shrinks toward the safe ring.
        Frames(() => Play.Text("PoisonRingManager/shrinkText") == EldaTec.Localization.Get("IDS_DES_RESTRICTING_2"), 60);
        Frames(() => ring.CurScale < 200f);
        Assert.True(GameMain.Instance.smallMap.bigRing.transform.localScale.x < 200f);
        // The poison kills: the result names it.
        Frames(() => Play.Shown("uiGameResult"), 60);
        Assert.Equal(string.Format(EldaTec.Localization.Get("IDS_DES_BE_KILLED_REMINDER"), EldaTec.Localization.Get("IDS_NAME_POISON")), Play.Text("uiGameResult/loseText"));
    }

    // Bots measure the moved ring where it is drawn: one just inside it, far from the phase's first centre,
    // keeps its hp; one just outside it, near that centre, is hurt and walks in.
    [Fact]
    public void BotsTakeThePoisonFromTheRingWhereItIsDrawn()
    {
        // The next phase comes late, so the moved ring is watched before it resets the centre.
        StandIn.Room.TimeScale = 1;
        Play.NewGuestInLobby();
        ToFight();
        GameMain.Instance.AIBehaviourSetting(false);
        Frames(Landed);
        PoisonRingManager ring = PoisonRingManager.Instance;
        Frames(() => ring.isStart);
        // Both bots wake inside the safe ring, away from the player, and spend their first safe-zone plan.
        Vector3 safe = ring.sPosSpr.transform.position;
        Me.transform.position = new Vector3(safe.x, Me.transform.position.y, safe.z);
        AIActor inside = Play.BotAt(Me, new Vector3(40, 0, 0), 0), outside = Play.BotAt(Me, new Vector3(-40, 0, 0), 1);
        inside.enabled = outside.enabled = true;
        Frames(() => !inside.isCheckPoison && !outside.isCheckPoison && inside.action == EnumAIAction.Idel && outside.action == EnumAIAction.Idel);
        Frames(() => ring.CurScale <= ring.smallRingInfoData.radius, 60);
        Vector3 drawn = ring.bPosSpr.transform.position;
        Vector3 moved = drawn - ring.bigDotPos;
        moved.y = 0;
        moved = moved.magnitude < 1 ? Vector3.right : moved.normalized;
        Vector3 centre = drawn - Me.transform.position;
        centre.y = 0;
        Play.BotAt(Me, centre + moved * (ring.CurScale - 5), 0);
        Play.BotAt(Me, centre - moved * (ring.CurScale + 5), 1);
        int insideHp = Play.Hp(inside), outsideHp = Play.Hp(outside);
        Frames(() => Play.Hp(outside) < outsideHp && (outside.transform.position - drawn).magnitude < ring.CurScale);
        Play.Frames(2);
        Assert.Equal(insideHp, Play.Hp(inside));
    }

    [Fact]
    public void AnAirdropFliesFallsAndOpensIntoItems()
    {
        Play.NewGuestInLobby();
        ToFight();
        // The supply plane's route on the small map.
        Frames(() => GameMain.Instance.airDropManager.airDropDataDict.ContainsKey(1));
        Airliner liner = Commands.Find<Airliner>("airdropSmallMap/airLiner_1");
        Assert.NotNull(liner);
        Assert.True(liner.airplane.gameObject.activeSelf);
        AirDropData data = GameMain.Instance.airDropManager.airDropDataDict[1];
        Vector3 at = liner.airplane.rectTransform.anchoredPosition3D;
        Assert.Equal(Vector3.Distance(data.startFlyPos, data.endFlyPos), Vector3.Distance(data.startFlyPos, at) + Vector3.Distance(at, data.endFlyPos), 1);
        // The crate falls over its point, then lands; its icon shows on the small map.
        Frames(() => GameMain.Instance.mapCellDict.Values.Any(c => c.GetComponent<AirDrop>() != null));
        MapCell crate = GameMain.Instance.mapCellDict.Values.First(c => c.GetComponent<AirDrop>() != null);
        Assert.Equal("airdrop", crate.itemData.id);
        Assert.True(liner.airdropIcon.gameObject.activeSelf);
        Assert.True(crate.transform.position.y > 15.8f);
        Assert.Equal(data.airdropPos.x, crate.transform.position.x);
        Assert.Equal(data.airdropPos.y, crate.transform.position.z);
        Frames(() => !crate.GetComponent<AirDrop>().umbrella.activeSelf);
        Assert.Equal(15.8f, crate.transform.position.y, 1);
        Frames(Landed);
        // Standing at the crate opens it after its countdown: it goes, its items lie around it.
        int crateId = crate.id;
        Me.transform.position = crate.transform.position;
        Frames(() => GameMain.Instance.cureInfo.gameObject.activeSelf);
        Frames(() => !GameMain.Instance.mapCellDict.ContainsKey(crateId));
        Frames(() => GameMain.Instance.mapCellDict.Keys.Any(id => id > crateId));
        Assert.False(liner.airdropIcon.gameObject.activeSelf);
        Assert.All(GameMain.Instance.mapCellDict.Where(c => c.Key > crateId).Select(c => c.Value.transform.position),
            p => Assert.InRange(Vector3.Distance(new Vector3(p.x, 0, p.z), new Vector3(data.airdropPos.x, 0, data.airdropPos.y)), 1f, 2f));
    }

    // The server loses the human's map link: the client hears no heartbeat.
    static StandIn.Room DropMapLink()
    {
        StandIn.Room room = null;
        Play.Server.RunLocked(() =>
        {
            room = StandIn.Room.Find(Play.Server.State, r => r.Conn != null);
            ((StandIn.TcpConnection)room.Conn).Close();
        });
        return room;
    }

    [Fact]
    public void ASilentMapLinkReconnectsAndCatchesUp()
    {
        Play.NewGuestInLobby();
        ToFight();
        Frames(Landed);
        StandIn.Room room = DropMapLink();
        // While the link is away, a loot cell goes on the server.
        int gone = GameMain.Instance.mapCellDict.Keys.First(id => id >= StandIn.Room.FirstCellId);
        Play.Server.RunLocked(() => room.RemoveItem(gone));
        Frames(() => Play.Text("UIMessageBox/prompt/Image/Text") == "Reconnecting...");
        Frames(() => Play.Text("UIMessageBox/prompt/Image/Text") == EldaTec.Localization.Get("IDS_DES_HINT_CONNECTED"));
        Assert.False(Singleton<MapStateManager>.Instance.currentMapStateItem.isDisconnected);
        // The snapshot replaces the map's loot.
        Frames(() => !GameMain.Instance.mapCellDict.ContainsKey(gone));
        Assert.Equal(Play.Server.State.Rooms.Values.Single().Items.Count, GameMain.Instance.mapCellDict.Count(c => c.Key >= StandIn.Room.FirstCellId));
        Assert.Equal("Map", Play.Scene);
    }

    [Fact]
    public void AMapErrorOnReconnectEndsTheMatch()
    {
        Play.NewGuestInLobby();
        ToFight();
        Frames(Landed);
        StandIn.Room room = DropMapLink();
        Play.Server.RunLocked(() => room.Close());
        Frames(() => Play.Text("UIMessageBox/prompt/Image/Text") == "Reconnecting...");
        Frames(() => Play.Scene == "Title");
    }
}
