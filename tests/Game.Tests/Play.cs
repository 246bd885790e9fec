// Test helper: a fresh run of the player loop with the host's scene list and its own prefs folder,
// the stand-in server on free loopback ports, the Player's typed commands, and the steps the tests
// share (a new guest up to the lobby or the fight, bots placed, frames of game time).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static StandIn.GameServer Server;

    public static void Start(string scene = SceneList.First, bool keepPrefs = false)
    {
        CloseLinks();
        EngineHost.Reset();
        // A new run of the program: the game's plain singletons start again.
        foreach (Type type in typeof(UISplash).Assembly.GetTypes())
        {
            FieldInfo field = type.ContainsGenericParameters ? null : type.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
            if (field != null && !typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
                field.SetValue(null, null);
        }
        if (!keepPrefs)
        {
            string data = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("PLAYER_DATA", data);
        }
        PlayerPrefs.Reload();
        if (Server != null)
            PointAtServer();
        SceneList.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
    }

    // Ends a test's run: the game's links closed, its objects gone, the server stopped.
    public static void End()
    {
        CloseLinks();
        EngineHost.Reset();
        Server?.Stop();
    }

    // Closes the game's links as quitting would. A link whose own threads are closing it at the same
    // moment may throw (the game's close is not made for two callers at once); at the end of a run
    // that does not matter.
    static void CloseLinks()
    {
        foreach (Action close in new Action[] { SocketManager.Instance.Close, TcpManager.Instance.Close, UdpManager.Instance.Close })
        {
            try
            {
                close();
            }
            catch (NullReferenceException)
            {
            }
        }
    }

    // A new stand-in server, and the game pointed at it as the settings file would.
    public static void StartServer()
    {
        Server?.Stop();
        Server = new StandIn.GameServer(0, 0, 0, 0);
        Server.Start();
        PointAtServer();
    }

    static void PointAtServer()
    {
        ServerManager.s_httpUrl = "http://127.0.0.1:" + Server.HttpPort + "/";
        ServerManager.s_logServerUrl = "http://127.0.0.1:" + Server.HttpPort + "/log";
        ServerManager.s_web_root = "http://127.0.0.1:" + Server.HttpPort + "/web";
        SocketManager.Instance.CurrIP = "127.0.0.1";
        SocketManager.Instance.CurrPort = Server.LobbyPort;
    }

    public static string Scene
    {
        get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
    }

    // Plays frames (with real time for the network) until done, or fails after the given seconds.
    public static void Until(Func<bool> done, float seconds = 10f)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out");
            EngineHost.Frame(1f / 30f);
            Thread.Sleep(5);
        }
        EngineHost.Frame(1f / 30f);
    }

    // A typed command of the Player: click NAME, type NAME TEXT.
    public static void Do(string line)
    {
        Commands.Run(line, () => { });
        EngineHost.Frame(1f / 30f);
    }

    public static bool Shown(string name)
    {
        var t = Commands.Find<Transform>(name);
        return t != null && t.gameObject.activeInHierarchy;
    }

    public static string Text(string name)
    {
        return Commands.Find<UnityEngine.UI.Text>(name)?.text;
    }

    // The login screen of a new run.
    public static void ToLogin(bool keepPrefs = false)
    {
        Start(keepPrefs: keepPrefs);
        Until(() => Scene == "PreBoot");
        EngineHost.Frame(1f / 30f);
    }

    // A new guest role (with the name given, or the one the game draws), up to the lobby scene.
    public static void NewGuest(string name = null)
    {
        ToLogin();
        Do("click FastLoginButton");
        Until(() => Shown("UISelectRole/PlayButton"));
        if (name != null)
            Do("type playerName " + name);
        Do("click PlayButton");
        Until(() => Scene == "Title");
    }

    // A new guest in the lobby, the tutorial's offer declined.
    public static void NewGuestInLobby(string name = null)
    {
        NewGuest(name);
        Until(() => Shown("OldPlayerButton"));
        Do("click OldPlayerButton");
        Do("click OKButton");
    }

    // The console's lines (the stand-in server's and the game's) from here on, until disposed. The
    // server's threads write them under the synchronized writer's lock, so they are read under it too.
    public sealed class Heard : IDisposable
    {
        readonly StringWriter output = new StringWriter();
        readonly TextWriter synced, console = Console.Out;

        public Heard()
        {
            synced = TextWriter.Synchronized(output);
            Console.SetOut(synced);
        }

        public override string ToString()
        {
            lock (synced)
                return output.ToString();
        }

        public void Dispose()
        {
            Console.SetOut(console);
        }
    }

    // The game's log lines while run runs.
    public static List<string> Log(Action run)
    {
        var log = new List<string>();
        UnityEngine.Debug.Output = line => { lock (log) log.Add(line); Console.WriteLine(line); };
        try
        {
            run();
        }
        finally
        {
            UnityEngine.Debug.Output = Console.WriteLine;
        }
        return log;
    }

    // A new guest in the lobby, then Play, up to the fight; the bots stay where they are, as the jobs
    // watched are the human's.
    public static PlayerActor ToFight()
    {
        NewGuestInLobby();
        Do("click PlayButton");
        Until(() => Scene == "Map", 20);
        Until(() => Singleton<MapStateManager>.Instance.currentMapStateItem.state == MELMEMEX.Conflict.Model.MapState.Fight, 20);
        GameMain.Instance.AIBehaviourSetting(false);
        return GameMain.Instance.localPlayerActor;
    }

    // Frames of game time, with a check after each.
    public static void Frames(float seconds, Action each = null)
    {
        for (float t = 0; t < seconds; t += 1f / 30f)
        {
            EngineHost.Frame(1f / 30f);
            each?.Invoke();
        }
    }

    // A bot moved to stand at the offset from the player.
    public static AIActor BotAt(PlayerActor me, Vector3 offset, int index = 0)
    {
        AIActor bot = GameMain.Instance.serverPlayerActorDict.Values.OfType<AIActor>().Skip(index).First();
        bot.transform.position = me.transform.position + offset;
        bot.agentObj.transform.position = bot.transform.position;
        return bot;
    }

    static int item = 90100;

    // An item put on the map where the player stands, which it walks over; answers the item's map id.
    public static int ItemUnder(PlayerActor me, string itemId, int num)
    {
        GameMain.Instance.PutItemToMapRPCLoc(item, itemId, me.transform.position, num, false);
        Frames(0.2f);
        return item++;
    }

    public static int Hp(Role role)
    {
        return (int)role.roleData.propDict[RolePropKey.Hp];
    }
}
