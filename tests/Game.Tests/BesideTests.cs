/*
 * End-to-end xUnit tests of the client's background services: analytics events, the error-log
 * upload, the frame-rate counters, the second and idle timers, and the hot update of data tables.
 * Each test drives the client with Play.Do and Play.Until, moves engine time with EngineHost.Run
 * or Frame, and then checks logs, PlayerPrefs, singletons and the files the server has received.
 * Several tests change static state (Debug.Output, ServerManager settings, a private counter
 * field), and Dispose or the test itself resets that state for the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;
using Stopwatch = System.Diagnostics.Stopwatch;

// What runs beside the screens: analytics, the error-log upload, the frame counters, the timers and
// the hot update, through the program as the scene list joins it, against the stand-in server.
public class BesideTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets a freshly started server.
    /// </summary>
    public BesideTests()
    {
        Play.StartServer();
    }

    /// <summary>
    /// Restores what the tests change, so a later test neither writes to the capturing list nor
    /// starts with a newer asset version.
    /// </summary>
    public void Dispose()
    {
        Debug.Output = Console.WriteLine;
        ServerManager.s_assets_version = 0;
        Play.End();
    }

    [Fact]
    public void OpeningTheAppAndLoggingInReachTheAnalytics()
    {
        // Play.Log collects what is logged while the action runs.
        var log = Play.Log(() =>
        {
            Play.ToLogin();
            Play.Do("click FastLoginButton");
            Play.Until(() => Play.Shown("UISelectRole/PlayButton"));
        });
        Assert.Contains("[Umeng] Start appKey= channelId=default", log);
        Assert.Contains("[Umeng] Event fOpenApp", log);
        Assert.Contains("[Umeng] Event 20180802EnterApp", log);
        Assert.Contains("[AppsFlyer] init devKey=", log);
        Assert.Contains("[Umeng] Event fLoginWay {way=1}", log);
        Assert.Contains("[Umeng] Event fLoginSucessful {way=1}", log);
        // The saved key marks the install as opened; the second start keeps the prefs, so it sees
        // this key.
        Assert.Equal("fOpenApp", PlayerPrefs.GetString("fOpenApp"));

        // The next start of the same install: the first-time events are not sent again.
        log = Play.Log(() => Play.ToLogin(keepPrefs: true));
        // The enter event is sent on every start, but the first-time events are sent only when the
        // prefs lack their marker.
        Assert.Contains("[Umeng] Event 20180802EnterApp", log);
        Assert.DoesNotContain("[Umeng] Event fOpenApp", log);
        Assert.DoesNotContain("[Umeng] Event fJoinLoginUI", log);
    }

    [Fact]
    public void FiveErrorsAreUploadedToTheLogServer()
    {
        // A guest already holds the name Rider, so every PlayButton click with that name is
        // refused with code 1004.
        Play.NewGuest("Rider");
        Play.ToLogin();
        Play.Do("click FastLoginButton");
        Play.Until(() => Play.Shown("UISelectRole/PlayButton"));
        Play.Do("type playerName Rider");
        // Each try of the taken name brings the server's error code, which the client logs as an error.
        for (int i = 0; i < 5; i++)
        {
            Play.Do("click PlayButton");
            Play.Until(() => !Play.Shown("loading") && Play.Shown("prompt"));
            EngineHost.Run(1.5f);
        }
        // Assert.Single shows that the five errors went up together in one upload, not one upload
        // per error.
        Play.Until(() => Play.Server.Web.Logs.Count > 0);
        var upload = Assert.Single(Play.Server.Web.Logs);
        Assert.Matches("^" + Regex.Escape(U8SDKInterface.Instance.Username) + @"_\d+_000\.log$", upload.Key);
        Assert.Equal(5, Regex.Matches(upload.Value, "CallBack_Protobuf_ErrorCode:1004\n").Count);
        Assert.Contains("StackTrace(Error):", upload.Value);
        Assert.Contains("\tGameLogicManager:CallBack_Protobuf_ErrorCode(Byte[])", upload.Value);
        Assert.Contains("[DebugManager] Sending ", upload.Value);
        // What the server stored under logs/<key> must equal the uploaded text, byte for byte as
        // UTF-8.
        Assert.Equal(upload.Value, System.Text.Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(Play.Server.Web.Folder, "logs", upload.Key))));
    }

    [Fact]
    public void TheFpsCounterCountsOnlyOnceEnabled()
    {
        Play.ToLogin();
        // mLastFps is static and private, so it keeps its value between tests; it is zeroed so the
        // first check sees only this test's counting.
        FieldInfo lastFps = typeof(EldaTec.FpsCounter).GetField("mLastFps", BindingFlags.Static | BindingFlags.NonPublic);
        lastFps.SetValue(null, 0L);
        EldaTec.FpsCounter counter = DebugManager.Instance.fpsCounter;
        Assert.False(counter.enabled);
        EngineHost.Run(1.5f);
        Assert.Equal(0L, lastFps.GetValue(null));

        // Enabled, as a debug switch would: it counts the frames of each second of real time.
        counter.enabled = true;
        int frames = 0;
        var clock = Stopwatch.StartNew();
        // Each frame sleeps 10 ms, so the frame rate is measured in real time. For example, 60
        // frames in 1.5 s give rate 40, and the counter must read between 24 and 57.
        while (clock.ElapsedMilliseconds < 1500)
        {
            EngineHost.Frame(1f / 30f);
            frames++;
            Thread.Sleep(10);
        }
        double rate = frames / clock.Elapsed.TotalSeconds;
        long fps = (long)lastFps.GetValue(null);
        Assert.InRange(fps, (long)(rate * 0.6), (long)(rate * 1.4) + 1);
    }

    [Fact]
    public void ParticlesGrowWhileTheFrameRateHolds()
    {
        Play.ToLogin();
        // A new effect object with the increaser on it, stepped at the default 30 fps; after 1.2 s
        // its emission rate is still small.
        var effect = new GameObject("effect");
        var particles = effect.AddComponent<ParticleSystem>();
        effect.AddComponent<ParticleAmountIncreaser>();
        EngineHost.Run(1.2f);
        Assert.InRange(particles.emissionRate, 0f, 2.5f);
        var counter = net.evtanex.Singleton.Singleton<net.evtanex.FPSCounter.FramerateCounter>.Instance;
        // The last argument is the number of decimal places compared.
        Assert.Equal(30f, counter.currentFrameRate, 1);

        // Three seconds at 30 fps add 30; at 10 fps (below 90% of 20) nothing more is added.
        float before = particles.emissionRate;
        EngineHost.Run(3f);
        Assert.Equal(before + 30f, particles.emissionRate, 0);
        // The second argument is the frame step: 0.1 s, or 10 fps. This first run lets the counter
        // settle at 10, so the value read next is taken after the slowdown.
        EngineHost.Run(2f, 0.1f);
        Assert.Equal(10f, counter.currentFrameRate, 1);
        float slow = particles.emissionRate;
        EngineHost.Run(2f, 0.1f);
        Assert.Equal(slow, particles.emissionRate);
    }

    [Fact]
    public void VitalityRegeneratesOnTheSecondTimer()
    {
        Play.NewGuest();
        // Lists the subscribers of the second timer, to show that GameLogicManager listens to it.
        Delegate[] listeners = TimerManager.Instance.OnTimerBySecond.GetInvocationList();
        Assert.Contains(listeners, d => d.Target == (object)GameLogicManager.Instance);

        // After the server's vitality reply, other values as such a reply would set them: 2 points
        // every 2 seconds, up to 100.
        Play.Until(() => PlayerData.Instance.vitMaxValue > 0);
        PlayerData.Instance.vitMaxValue = 100;
        PlayerData.Instance.vitRecoveryPoint = 2;
        PlayerData.Instance.vitRecoveryTime = 2;
        PlayerData.Instance.vitRemainTime = 0;
        PlayerData.Instance.vitality = 95;
        // With no remaining time, the first tick adds 2: 95 becomes 97. One more step by 4.2 s
        // gives 99, and by 8.2 s 101 is capped at 100.
        EngineHost.Run(1.2f);
        Assert.Equal(97, PlayerData.Instance.vitality);
        Assert.Equal("97", Play.Text("uiPlayerInfo/allVitality"));
        EngineHost.Run(3f);
        Assert.Equal(99, PlayerData.Instance.vitality);
        EngineHost.Run(4f);
        Assert.Equal(100, PlayerData.Instance.vitality);
        Assert.Equal("100", Play.Text("uiPlayerInfo/allVitality"));
        EngineHost.Run(4f);
        Assert.Equal(100, PlayerData.Instance.vitality);
    }

    [Fact]
    public void TheIdleEventWaitsForTenSecondsWithoutATouch()
    {
        Play.ToLogin();
        int idle = 0;
        TimerManager.Instance.OnIdle10Seconds += () => idle++;
        // The touch is held for 12 of the 12.5 seconds, so the idle event does not fire. The next
        // 10.5 seconds pass without a touch and cross the 10-second mark once.
        Play.Do("hold loginButton 12");
        EngineHost.Run(12.5f);
        Assert.Equal(0, idle);
        EngineHost.Run(10.5f);
        Assert.Equal(1, idle);
    }

    [Fact]
    public void AHotUpdateReplacesTheSettingsAndRobotTables()
    {
        Play.ToLogin();
        DataManager data = DataManager.Instance;
        // The bundle has no equip table, so this count must stay the same after the update.
        int equips = data.robotEquipList.dataList.Count;

        // A bundle with two settings and one robot type, built as the stand-in server builds its own.
        string raw = Path.Combine(Path.GetTempPath(), "bundle-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(raw);
        File.WriteAllText(Path.Combine(raw, "global_config.json"),
            "{\"1\": {\"name\": \"hp\", \"type\": \"int\", \"intValue\": 150, \"floatValue\": 0, \"boolValue\": 0, \"stringValue\": \"\"}," +
            " \"2\": {\"name\": \"moveSpeed_water\", \"type\": \"float\", \"intValue\": 0, \"floatValue\": 0.75, \"boolValue\": 0, \"stringValue\": \"\"}}");
        File.WriteAllText(Path.Combine(raw, "robotType.json"),
            "{\"7\": {\"id\": 7, \"weight\": 100, \"rollP\": 5, \"grenadeP\": 0, \"type\": 2, \"idelTime\": 2, \"equip\": \"1\", \"birthTime\": 4, \"viewRange\": 20," +
            " \"deviation_k\": 0.25, \"deviation_b\": 1, \"model\": \"Prefabs/Role/AIRole\", \"modelWeight\": \"1\", \"changeWeaponTime\": 1.5, \"moveSpeed\": 5}}");
        File.WriteAllText(Path.Combine(Play.Server.Web.Folder, "web", "changed"), StandIn.WebFiles.BuildBundle(raw, new Dictionary<string, Type>
        {
            { Const.assets_global_config, typeof(GlobalConfig) },
            { Const.assets_robot_type, typeof(RobotTypeList) },
        }));
        Directory.Delete(raw, true);

        // A start whose settings name a bundle the server lacks logs the error and goes on to login.
        ServerManager.s_assets_name = "missing";
        ServerManager.s_assets_version = 3;
        var log = new List<string>();
        // Both the logger and the Until check lock the list.
        Debug.Output = line => { lock (log) log.Add(line); Console.WriteLine(line); };
        Play.ToLogin();
        Play.Until(() => { lock (log) return log.Any(l => l.StartsWith("[HotManager] DownloadAssetsBundle www error: 404")); });
        Debug.Output = Console.WriteLine;
        // The failed download leaves the stored version at 0 and the shipped value hp 100.
        Assert.Equal(0, PlayerPrefs.GetInt("assets_version"));
        Assert.Equal(100, (int)DataManager.Instance.CurGlobalConfig.getConfig("hp"));
        Play.Do("click FastLoginButton");
        Play.Until(() => Play.Shown("UISelectRole/PlayButton"));

        // A start whose settings give a newer version downloads the bundle, and its tables replace the loaded ones.
        ServerManager.s_assets_name = "changed";
        ServerManager.s_assets_version = 4;
        Play.ToLogin();
        // DataManager.Instance is read again after the new start.
        data = DataManager.Instance;
        Play.Until(() => PlayerPrefs.GetInt("assets_version") == 4);
        Assert.Equal(150, (int)data.CurGlobalConfig.getConfig("hp"));
        Assert.Equal(0.75f, (float)data.CurGlobalConfig.getConfig("moveSpeed_water"));
        // Only two settings remain, so the bundle replaced the table rather than adding to it.
        Assert.Equal(2, data.CurGlobalConfig.dataList.Count);
        RobotTypeData robot = Assert.Single(data.robotTypeList.dataList);
        Assert.Equal(7, robot.id);
        Assert.Equal((EnumRobotType)2, robot.type);
        Assert.Equal(0.25f, robot.deviation_k);
        Assert.Equal(1.5f, robot.changeWeaponTime);
        Assert.Equal("Prefabs/Role/AIRole", robot.model);
        Assert.Equal(equips, data.robotEquipList.dataList.Count);

        // The next start with the same version asks for nothing: through a login the tables stay as shipped.
        Play.ToLogin(keepPrefs: true);
        Play.Do("click FastLoginButton");
        Play.Until(() => Play.Shown("UISelectRole/PlayButton"));
        Assert.Equal(100, (int)DataManager.Instance.CurGlobalConfig.getConfig("hp"));
    }
}
