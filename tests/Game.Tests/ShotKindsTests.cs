using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The kinds of shot in skill_info.json that take their own code paths, from a picked-up weapon's skill
// button aimed at a bot, each checked by its effect: the bullets made, the life the bot lost, the
// ammunition used. Then hits against armour, buffs over time, walls and grass; then items in slots.
public class ShotKindsTests : IDisposable
{
    public ShotKindsTests()
    {
        Play.StartServer();
    }

    public void Dispose()
    {
        Play.End();
    }

    static int Num(PlayerActor me, string itemId)
    {
        return me.roleData.itemNumDict.ContainsKey(itemId) ? (int)me.roleData.itemNumDict[itemId] : 0;
    }

    // The most bullets in flight at once while the frames play.
    static int MostBullets(float seconds)
    {
        int most = 0;
        Play.Frames(seconds, () => most = Math.Max(most, UnityEngine.Object.FindObjectsOfType<Bullet>().Count(b => !(b is Fist))
            + UnityEngine.Object.FindObjectsOfType<ParabolaBullet>().Length));
        return most;
    }

    // A weapon picked up into slot icon1, fired once (held for the seconds) at a bot to the east.
    [Theory]
    [InlineData("bat", 1, 0.8f, 0f)]
    [InlineData("shotgun", 8, 4f, 0f)]
    [InlineData("rifle", 30, 6f, 0f)]
    [InlineData("bazooka", 2, 6f, 0f)]
    [InlineData("grenade", 1, 12f, 0f)]
    [InlineData("flamethrower", 100, 3f, 4f)]
    public void EachKindOfShotMakesItsBulletsAndHurtsABot(string itemId, int num, float distance, float held)
    {
        PlayerActor me = Play.ToFight();
        Play.ItemUnder(me, itemId, num);
        Assert.Equal(num, Num(me, itemId));
        ItemData data = DataManager.Instance.itemDataList.GetData(itemId);
        SkillInfoData skill = DataManager.Instance.skillInfoList.GetData(data.var1);
        string slot = "icon" + data.pos.Split(',')[0];
        AIActor bot = Play.BotAt(me, new Vector3(distance, 0, 0));
        // The flames burn by the bot's own buff ticks, which begin after its idle time: this bot keeps
        // its update.
        bot.enabled = skill.atkRange == 6;
        int hp = Play.Hp(bot);
        Play.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0} 100 0 {1}", slot, held));
        int bullets = MostBullets(held + 1f);
        // The shots go by way of the server: real time for their echo.
        Play.Until(() => Play.Hp(bot) < hp, 5);
        bullets = Math.Max(bullets, MostBullets(1.5f));
        int lost = hp - Play.Hp(bot);
        int used = num - Num(me, itemId);
        string seen = itemId + ": bullets " + bullets + ", hp lost " + lost + ", used " + used;
        switch (skill.atkRange)
        {
            case 1:
                // The spread: count bullets at once, some of them on the bot.
                Assert.True(bullets >= skill.count, seen);
                Assert.True(lost > 0 && lost % int.Parse(skill.atk) == 0, seen);
                Assert.Equal(data.var3, used);
                break;
            case 2:
                // A burst (or a single shot): each bullet of it hits.
                Assert.True(bullets >= 1, seen);
                if (skill.atkRangeVar == 0)
                    Assert.True(lost == skill.count * int.Parse(skill.atk), seen);
                else
                    Assert.True(lost > 0, seen);
                Assert.Equal(data.var3, used);
                break;
            case 3:
                // Melee: one blow, and the bot is stunned (its hit buff).
                Assert.True(lost == int.Parse(skill.atk), seen);
                Assert.True(bot.skillBufDict.ContainsKey(skill.GetCurrBuffId(EnumBufferTakeEffect.Hit)), seen);
                break;
            case 5:
                // Thrown: one body on its arc, the blast round where it lands.
                Assert.Equal(1, bullets);
                Assert.True(lost > 0, seen);
                Assert.Equal(1, used);
                break;
            case 6:
                // Held: the ammunition runs down while held, the flames burn the bot.
                Assert.True(used > 1, seen);
                Assert.True(lost > 0, seen);
                break;
        }
    }

    // The grenade's sight starts on the nearest bot, here to the north: the blast lands there, on the
    // ground.
    [Fact]
    public void AGrenadeAimedAtABotLandsOnTheGroundBesideIt()
    {
        PlayerActor me = Play.ToFight();
        Play.ItemUnder(me, "grenade", 3);
        AIActor bot = Play.BotAt(me, new Vector3(0, 0, 10));
        int hp = Play.Hp(bot);
        Play.Do("hold icon5 0.5");
        Play.Until(() => Play.Hp(bot) < hp, 5);
        Assert.Equal(2, Num(me, "grenade"));
    }

    // The sniper: held, the camera stretches and the infrared sight shows; released, one bullet as far
    // as the sight reached.
    [Fact]
    public void TheSniperStretchesTheCameraAndShowsItsSightWhileHeld()
    {
        PlayerActor me = Play.ToFight();
        Play.ItemUnder(me, "awm", 5);
        Camera camera = GameMain.Instance.cameraStretch.mainCamera;
        float fov = camera.fieldOfView;
        AIActor bot = Play.BotAt(me, new Vector3(5, 0, 0));
        int hp = Play.Hp(bot);
        Play.Do("drag icon1 100 0 1.5");
        Play.Frames(1f);
        Assert.True(camera.fieldOfView > fov, "field of view " + camera.fieldOfView);
        Assert.True(me.actor.sniper != null && me.actor.sniper.activeInHierarchy, "sight " + me.actor.sniper);
        // The shot goes by way of the server: real time for its echo.
        Play.Until(() => Play.Hp(bot) < hp, 5);
        Play.Frames(1.5f);
        Assert.Equal(hp - 80, Play.Hp(bot));
        Assert.Equal(4, Num(me, "awm"));
        Assert.InRange(camera.fieldOfView, fov - 0.01f, fov + 0.01f);
        Assert.Equal(EnumRoleAction.IDLE, me.actor.curAction);
    }

    // The bot's attack decision with the weapon at the point: it aims, and its clip fires.
    static void BotShoots(AIActor bot, string itemId, Vector3 at)
    {
        var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        if (!bot.weaponDataDict.ContainsKey(itemId))
            bot.PushWeaponData(itemId, 5);
        typeof(AIActor).GetField("currentUseWeaponID", flags).SetValue(bot, itemId);
        SkillInfoData skill = DataManager.Instance.skillInfoList.GetData(DataManager.Instance.itemDataList.GetData(itemId).var1);
        Vector3 to = at - bot.transform.position;
        typeof(AIActor).GetMethod("ReadyOpenFireLoc", flags).Invoke(bot, new object[] { to.normalized, skill, to.magnitude, at });
    }

    // A bot's bullet: the player's armour takes its share and loses durability, both shown; a wall
    // between them stops the next bullet.
    [Fact]
    public void ABotsBulletHurtsThePlayerLessItsArmourAndAWallStopsIt()
    {
        PlayerActor me = Play.ToFight();
        Play.ItemUnder(me, "armor_1", 50);
        ItemData armour = DataManager.Instance.itemDataList.GetData("armor_1");
        int atk = int.Parse(DataManager.Instance.skillInfoList.GetData(2001).atk);
        AIActor bot = Play.BotAt(me, new Vector3(3, 0, 0));
        BotShoots(bot, "handgun", me.transform.position);
        Play.Until(() => Play.Hp(me) < 100, 5);
        Assert.Equal(100 - (int)(atk * (1 - float.Parse(armour.var2))), Play.Hp(me));
        int left = 50 - (int)(atk * float.Parse(armour.var2));
        Assert.Equal(left, (int)me.roleData.Durability);
        Assert.Equal(left + "/" + armour.var1, Play.Text("icon6/UISkillButtonArmor(Clone)/numText"));
        // The wall of the scenery stands at x 135.
        me.transform.position = new Vector3(132, 15.23f, 200);
        bot.transform.position = bot.agentObj.transform.position = new Vector3(138, 15.23f, 200);
        Play.Frames(1.5f);
        int hp = Play.Hp(me);
        BotShoots(bot, "handgun", me.transform.position);
        Play.Frames(2f);
        Assert.Equal(hp, Play.Hp(me));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Bullet>().Where(b => b.sender == bot));
    }

    // Armour low on durability holds while it covers the share it absorbs: a bot's and the player's
    // armor_1 at 10, each hit by a handgun, lose that share and pass on the rest.
    [Fact]
    public void ArmourLowOnDurabilityStillTakesItsShareOfAHit()
    {
        PlayerActor me = Play.ToFight();
        float share = float.Parse(DataManager.Instance.itemDataList.GetData("armor_1").var2);
        int atk = int.Parse(DataManager.Instance.skillInfoList.GetData(2001).atk);
        Play.ItemUnder(me, "handgun", 15);
        Play.ItemUnder(me, "armor_1", 10);
        AIActor bot = Play.BotAt(me, new Vector3(6, 0, 0));
        GameMain.Instance.RefreshItem(bot.roleData.id, "armor_1", 10, WeaponPos.WEAPON_ARMOR);
        int hp = Play.Hp(bot);
        Play.Do("drag icon1 100 0");
        Play.Until(() => Play.Hp(bot) < hp, 5);
        Assert.Equal(hp - (int)(atk * (1 - share)), Play.Hp(bot));
        Assert.Equal(10 - (int)(atk * share), (int)bot.roleData.Durability);
        hp = Play.Hp(me);
        BotShoots(bot, "handgun", me.transform.position);
        Play.Until(() => Play.Hp(me) < hp, 5);
        Assert.Equal(hp - (int)(atk * (1 - share)), Play.Hp(me));
        Assert.Equal(10 - (int)(atk * share), (int)me.roleData.Durability);
    }

    // Two bots' bursts at once each fire all their bullets: the player, in the way of one, loses
    // the rifle's count times its atk.
    [Fact]
    public void TwoBurstsAtOnceEachFireAllTheirBullets()
    {
        PlayerActor me = Play.ToFight();
        SkillInfoData rifle = DataManager.Instance.skillInfoList.GetData(2002);
        AIActor bot = Play.BotAt(me, new Vector3(3, 0, 0));
        AIActor other = Play.BotAt(me, new Vector3(0, 0, 5), 1);
        int hp = Play.Hp(me);
        BotShoots(bot, "rifle", me.transform.position);
        BotShoots(other, "rifle", other.transform.position + new Vector3(0, 0, 10));
        Play.Frames(1.5f);
        Assert.Equal(hp - rifle.count * int.Parse(rifle.atk), Play.Hp(me));
    }

    // The cold gun's hit slows a bot; a second hit while slowed freezes it (skill_buff.json: the slow
    // is replaced by the freeze); both wear off with the bot's own time.
    [Fact]
    public void TheColdGunSlowsThenFreezesABotUntilItWearsOff()
    {
        PlayerActor me = Play.ToFight();
        Play.ItemUnder(me, "coldgun", 10);
        // Far enough that only the middle bullet of the spread of three reaches it.
        AIActor bot = Play.BotAt(me, new Vector3(9, 0, 0));
        Play.Do("drag icon1 100 0");
        Play.Until(() => bot.skillBufDict.ContainsKey(30), 5);
        Assert.Equal(1 - DataManager.Instance.skillBuffDataList.GetData(30).varFloat, bot.roleData.DecelerationPercent, 3);
        Assert.False(bot.roleData.IsFreezing());
        Play.Frames(1.2f);
        Play.Do("drag icon1 100 0");
        Play.Until(() => bot.roleData.IsFreezing(), 5);
        Assert.False(bot.skillBufDict.ContainsKey(30));
        bot.enabled = true;
        Play.Until(() => !bot.roleData.IsFreezing(), 8);
        Assert.Equal(1f, bot.roleData.DecelerationPercent);
    }

    // Close up, the cold gun's three bullets all hit a bot: slowed, frozen, slowed again while frozen.
    // Still frozen, the next shot freezes it anew and leaves no slow.
    [Fact]
    public void TheColdGunFreezesAnewABotSlowedWhileFrozen()
    {
        PlayerActor me = Play.ToFight();
        Play.ItemUnder(me, "coldgun", 10);
        AIActor bot = Play.BotAt(me, new Vector3(2, 0, 0));
        // The bot's own time stays off: its freeze holds while it is hit.
        Play.Do("drag icon1 100 0");
        Play.Until(() => bot.skillBufDict.ContainsKey(30) && bot.roleData.IsFreezing(), 5);
        BuffData frozen = bot.skillBufDict[31];
        Play.Frames(1.2f);
        Play.Do("drag icon1 100 0");
        Play.Until(() => !bot.skillBufDict.ContainsKey(30), 5);
        Assert.NotSame(frozen, bot.skillBufDict[31]);
        Assert.True(bot.roleData.IsFreezing());
    }

    // The scenery west of the slots: a bot in the grass is hidden from a player outside it and shown
    // to one in the same patch; a house's roof hides while the player is inside.
    [Fact]
    public void GrassHidesWhoIsInItFromThoseOutsideAndAHouseHidesItsRoof()
    {
        PlayerActor me = Play.ToFight();
        AIActor bot = Play.BotAt(me, Vector3.zero);
        bot.transform.position = bot.agentObj.transform.position = new Vector3(121, 15.23f, 200);
        Play.Frames(0.2f);
        Assert.False(bot.shadow.activeSelf);
        Assert.False(bot.roleInfo.gameObject.activeSelf);
        me.transform.position = new Vector3(119, 15.23f, 200);
        Play.Frames(0.2f);
        Assert.True(bot.shadow.activeSelf);
        me.transform.position = new Vector3(110, 15.23f, 200);
        Play.Frames(0.2f);
        Assert.False(bot.shadow.activeSelf);
        GameObject roof = GameObject.Find("Scenery/house/roof");
        me.transform.position = new Vector3(100, 15.23f, 200);
        Play.Frames(0.2f);
        Assert.False(roof.activeSelf);
        me.transform.position = new Vector3(90, 15.23f, 200);
        Play.Frames(0.2f);
        Assert.True(roof.activeSelf);
    }

    // A bot that aims the AWM shoots once and goes back to its next decision.
    [Fact]
    public void ABotWithTheSniperShootsAndIsFreeAgain()
    {
        PlayerActor me = Play.ToFight();
        AIActor bot = Play.BotAt(me, new Vector3(-6, 0, 0));
        BotShoots(bot, "awm", bot.transform.position + new Vector3(-10, 0, 0));
        Assert.Equal(EnumAIAction.Attack, bot.action);
        int bullets = MostBullets(1.5f);
        Assert.Equal(1, bullets);
        Assert.Equal(EnumAIAction.Idel, bot.action);
        Assert.Equal(EnumRoleAction.IDLE, bot.actor.curAction);
    }

    // The same item again stacks into its slot up to item.json's stack (handgun 60), armour up to its
    // var1 (armor_1 50); a full stack leaves the next one on the map.
    [Fact]
    public void TheSameItemStacksUpToItsLimit()
    {
        PlayerActor me = Play.ToFight();
        Play.ItemUnder(me, "armor_1", 30);
        Play.ItemUnder(me, "armor_1", 30);
        Play.Until(() => Num(me, "armor_1") == 50);
        Assert.Equal("50/50", Play.Text("icon6/UISkillButtonArmor(Clone)/numText"));
        Play.ItemUnder(me, "handgun", 50);
        Play.Until(() => Num(me, "handgun") == 50);
        Play.ItemUnder(me, "handgun", 15);
        Play.Until(() => Num(me, "handgun") == 60);
        Assert.Equal("60/60", Play.Text("icon1/UISkillButton(Clone)/numText"));
        int left = Play.ItemUnder(me, "handgun", 15);
        Play.Frames(1f);
        Assert.Equal(60, Num(me, "handgun"));
        Assert.Equal(15, GameMain.Instance.mapCellDict[left].num);
    }

    // With slots 1-3 taken, a fourth gun offers replace on each; pressing it on slot 2 takes the gun
    // in and drops the rifle, with its count, on the map where the player stands.
    [Fact]
    public void ReplaceSwapsTheGunInAndDropsTheOldOne()
    {
        PlayerActor me = Play.ToFight();
        foreach (string gun in new[] { "handgun", "rifle", "shotgun" })
        {
            Play.ItemUnder(me, gun, 8);
            Play.Until(() => Num(me, gun) == 8);
        }
        Play.ItemUnder(me, "uzi", 25);
        Assert.True(Play.Shown("icon1/UISkillButton(Clone)/btnReplace") && Play.Shown("icon3/UISkillButton(Clone)/btnReplace"));
        var before = GameMain.Instance.mapCellDict.Keys.ToList();
        Play.Do("click icon2/UISkillButton(Clone)/btnReplace");
        MapCell dropped = null;
        Play.Until(() => (dropped = GameMain.Instance.mapCellDict.Values.FirstOrDefault(c => !before.Contains(c.id) && c.itemData.id == "rifle")) != null);
        Assert.Equal(8, dropped.num);
        Vector3 off = dropped.transform.position - me.transform.position;
        Assert.True(Math.Abs(off.x) + Math.Abs(off.z) < 0.5f, "dropped " + off);
        Assert.Equal(25, Num(me, "uzi"));
        Assert.Equal("uzi", me.roleData.weaponIconStateDict[2]);
        Assert.Equal(0, Num(me, "rifle"));
        // The rifle under the player offers replace again; walking off it hides that.
        Play.Frames(0.5f);
        Assert.True(Play.Shown("icon2/UISkillButton(Clone)/btnReplace"));
        Play.Do("drag Joystick/Joystick 100 0 1");
        Play.Frames(1.5f);
        Assert.False(Play.Shown("icon2/UISkillButton(Clone)/btnReplace"));
    }
}
