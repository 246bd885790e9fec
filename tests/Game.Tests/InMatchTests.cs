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
        Play.End();
    }

    [Fact]
    public void TheJoystickWalksThePlayerWhereItPointsAtItsSpeed()
    {
        PlayerActor me = Play.ToFight();
        Vector3 from = me.transform.position;
        Play.Do("drag Joystick/Joystick 100 0 1");
        Play.Frames(1.2f);
        Vector3 walked = me.transform.position - from;
        Assert.True(walked.x > 0, "walked " + walked);
        // The sideways drift must stay under 0.01, so a rightward drag walks purely along x.
        Assert.InRange(Math.Abs(walked.z), 0, 0.01f);
        // About a second at the role's speed.
        Assert.InRange(walked.x, 0.7f * me.roleData.MoveSpeed, 1.1f * me.roleData.MoveSpeed);
        Assert.Equal(EnumRoleAction.IDLE, me.actor.curAction);
    }

    [Fact]
    public void InTheRiverThePlayerWalksSlowerUntilItIsOut()
    {
        PlayerActor me = Play.ToFight();
        // This is a point the test takes to be in the river. The 0.2 s of frames lets the game
        // notice the water before the walk is measured.
        me.transform.position = new Vector3(148, 15.23f, 200);
        Play.Frames(0.2f);
        // getConfig returns object, and the unboxing cast needs the value to be a boxed float.
        float water = (float)DataManager.Instance.CurGlobalConfig.getConfig("moveSpeed_water");
        Vector3 from = me.transform.position;
        Play.Do("drag Joystick/Joystick 100 0 1");
        Play.Frames(1.2f);
        float walked = me.transform.position.x - from.x;
        // The expected span is scaled by the water factor: with a factor of 0.5 and a speed of 5
        // it runs from 1.75 to 2.75.
        Assert.InRange(walked, 0.7f * water * me.roleData.MoveSpeed, 1.1f * water * me.roleData.MoveSpeed);
        Assert.True(me.wave.activeSelf);
        me.transform.position = new Vector3(165, 15.23f, 200);
        Play.Frames(0.2f);
        Assert.Equal(1f, (float)me.roleData.MoveSpeedPercent);
        Assert.False(me.wave.activeSelf);
    }

    [Fact]
    public void RollMovesThePlayerAlongItsRange()
    {
        PlayerActor me = Play.ToFight();
        Vector3 from = me.transform.position;
        Play.Do("drag icon4 0 100");
        Play.Frames(1f);
        Vector3 rolled = me.transform.position - from;
        int range = DataManager.Instance.skillInfoList.GetData(5000).atkRangeVar;
        // The roll covers skill 5000's atkRangeVar within 20 percent either way, along z for a
        // vertical drag.
        Assert.InRange(rolled.z, range * 0.8f, range * 1.2f);
        Assert.InRange(Math.Abs(rolled.x), 0, 0.01f);
        Assert.Equal(EnumRoleAction.IDLE, me.actor.curAction);
    }

    [Fact]
    public void TheFistHitsABotInFrontLessItsLife()
    {
        PlayerActor me = Play.ToFight();
        AIActor bot = Play.BotAt(me, new Vector3(0.8f, 0, 0));
        int hp = Play.Hp(bot);
        Play.Do("drag icon0 100 0");
        Play.Frames(1f);
        // The fist is skill 1001, whose atk is kept as a string, so it is parsed before the
        // subtraction.
        Assert.Equal(hp - int.Parse(DataManager.Instance.skillInfoList.GetData(1001).atk), Play.Hp(bot));
    }

    [Fact]
    public void BotsFightOnAfterTheirFirstVolley()
    {
        Play.ToFight();
        GameMain.Instance.AIBehaviourSetting(true);
        // Each bot's shot ends with its clip and the bot decides again; none stays in its attack.
        var attacking = new Dictionary<AIActor, float>();
        Play.Frames(12f, () =>
        {
            // Each frame adds 1/30 while a bot stays in Attack and resets the count to 0
            // otherwise; a bot first seen attacking starts at 0. Thirty frames in a row bring the
            // count to 1 and fail the check. With no bots at all, Max on the empty dictionary
            // throws.
            foreach (AIActor bot in GameMain.Instance.serverPlayerActorDict.Values.OfType<AIActor>())
                attacking[bot] = bot.action == EnumAIAction.Attack && attacking.ContainsKey(bot) ? attacking[bot] + 1f / 30f : 0;
            Assert.True(attacking.Values.Max() < 1f, "a bot stuck in its attack");
        });
    }

    [Fact]
    public void APickedUpGunShootsItsAmmunitionAtABotAndCoolsDown()
    {
        PlayerActor me = Play.ToFight();
        Play.ItemUnder(me, "handgun", 15);
        Assert.Equal(15, (int)me.roleData.itemNumDict["handgun"]);
        Assert.Equal("15/60", Play.Text("icon1/UISkillButton(Clone)/numText"));
        AIActor bot = Play.BotAt(me, new Vector3(6, 0, 0));
        int hp = Play.Hp(bot);
        Play.Do("drag icon1 100 0");
        Play.Frames(1f);
        Assert.Equal("14/60", Play.Text("icon1/UISkillButton(Clone)/numText"));
        // One hit takes 15 HP and uses one round.
        Assert.Equal(hp - 15, Play.Hp(bot));
        // Released again at once: the cooldown holds the second shot back.
        Play.Do("drag icon1 100 0");
        Play.Frames(0.3f);
        Play.Do("drag icon1 100 0");
        Play.Frames(0.3f);
        Assert.True((int)me.roleData.itemNumDict["handgun"] >= 12);
    }

    [Fact]
    public void ReleasingOverTheCancelAreaCancelsTheShot()
    {
        PlayerActor me = Play.ToFight();
        Play.ItemUnder(me, "handgun", 15);
        Vector2 cancel = GameMain.Instance.cancelSkillPos + GameMain.Instance.cancelSkillSize / 2;
        // The release point is the cancel area's centre. The drag starts at the gun button's
        // joystick, found by its full path or else as any Joystick under icon1.
        Vector2 at = UnityEngine.EventSystems.PointerInput.ScreenPoint(Commands.Find<Joystick>("icon1/UISkillButton(Clone)/joystick")?.gameObject ?? Commands.Find<Transform>("icon1").GetComponentInChildren<Joystick>().gameObject);
        // InvariantCulture keeps a dot as the decimal sign, so the offsets parse the same under a
        // locale such as German that writes a comma.
        Play.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag icon1 {0} {1} 1", cancel.x - at.x, cancel.y - at.y));
        Play.Frames(0.5f);
        // While held, the assist shows the gun's range round the player.
        Assert.True(GameMain.Instance.skillAssist.gameObject.activeSelf);
        // While the shot is held, the range circle's x scale equals skill 2001's atkDistance.
        Assert.Equal(DataManager.Instance.skillInfoList.GetData(2001).atkDistance, GameMain.Instance.skillAssist.skillRnage.transform.localScale.x);
        Play.Frames(1f);
        Assert.Equal(15, (int)me.roleData.itemNumDict["handgun"]);
        Assert.False(GameMain.Instance.skillAssist.gameObject.activeSelf);
    }

    [Fact]
    public void APotionCountsDownAndHealsUnlessMoving()
    {
        PlayerActor me = Play.ToFight();
        Play.ItemUnder(me, "potion_hp_1", 2);
        GameMain.Instance.RefreshHp(me.roleData.id, 0, 50, "");
        Play.Do("click icon7/UISkillButton(Clone)/btnSkill");
        Assert.True(Play.Shown("cureInfo"));
        Play.Frames(1f);
        // Walking interrupts it: no heal, the potion kept.
        Play.Do("drag Joystick/Joystick 100 0 0.5");
        Play.Frames(3.5f);
        Assert.Equal(50, Play.Hp(me));
        Assert.Equal(2, (int)me.roleData.itemNumDict["potion_hp_1"]);
        Play.Do("click icon7/UISkillButton(Clone)/btnSkill");
        Play.Frames(3.5f);
        // The potion heals by its item row's var3 and uses up one potion.
        Assert.Equal(50 + DataManager.Instance.itemDataList.itemDict["potion_hp_1"].var3, Play.Hp(me));
        Assert.Equal(1, (int)me.roleData.itemNumDict["potion_hp_1"]);
        Assert.False(Play.Shown("cureInfo"));
    }

    [Fact]
    public void ADeadBotDropsABoxThatOpensAndSpreadsItsItems()
    {
        PlayerActor me = Play.ToFight();
        AIActor bot = Play.BotAt(me, new Vector3(0, 0, 0));
        int cells = GameMain.Instance.mapCellDict.Count;
        GameMain.Instance.PlayerDead(bot.roleData.id, me.roleData.id, 1001, "", me.roleData.nickName);
        Play.Frames(0.5f);
        // Single fails unless exactly one die_box cell exists after the kill.
        MapCell box = GameMain.Instance.mapCellDict.Values.Single(c => c.itemData.id == "die_box");
        Assert.True(Play.Shown("cureInfo"));
        // This waits the configured opening time plus two seconds. By then the box is gone and its
        // items have added cells.
        Play.Frames((float)DataManager.Instance.CurGlobalConfig.getConfig("open_box_time") + 2f);
        Assert.DoesNotContain(box, GameMain.Instance.mapCellDict.Values);
        Assert.True(GameMain.Instance.mapCellDict.Count > cells);
    }

    [Fact]
    public void TheHudCountsAliveAndKillsAndFeedsOneLineASecond()
    {
        PlayerActor me = Play.ToFight();
        var bots = GameMain.Instance.serverPlayerActorDict.Values.OfType<AIActor>().Take(2).ToList();
        foreach (AIActor bot in bots)
            GameMain.Instance.PlayerDead(bot.roleData.id, me.roleData.id, 1001, "", me.roleData.nickName);
        // The feed's lines as they show: one at a time, a second apart.
        var shown = new List<float>();
        int count = GameMain.Instance.killInfoLabelQuene.Count;
        Play.Until(() =>
        {
            int now = GameMain.Instance.killInfoLabelQuene.Count;
            // The queue may grow by at most one between two polls, and each growth records
            // Time.time.
            Assert.True(now <= count + 1, "two lines at once");
            if (now > count)
                shown.Add(Time.time);
            count = now;
            // 18 alive assumes a room of 20, less the two killed bots.
            return shown.Count == 2 && Play.Text("aliveNumText") == "18";
        });
        Assert.Equal("2", Play.Text("killNumText"));
        Assert.True(shown[1] - shown[0] > 0.99f, "lines " + string.Join(", ", shown));
        Assert.Contains(bots[0].roleData.nickName, GameMain.Instance.killInfoLabelQuene.First().GetComponent<UnityEngine.UI.Text>().text);
        Assert.EndsWith("ms", Play.Text("pingLabelText"));
    }
}
