// The host: plays the Unity player's part in a console. It loads the first scene, runs frames at
// about 30 a second in real time, prints the log, and reads typed commands from standard input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
    const float FrameTime = 1f / 30f;

    static int Main()
    {
        SceneList.Register();
        EngineHost.SceneLoaded += name => Console.WriteLine("[scene] " + name + " loaded");
        UnityEngine.SceneManagement.SceneManager.LoadScene(SceneList.First);

        var input = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                input.Add(line);
            input.CompleteAdding();
        }) { IsBackground = true };
        reader.Start();

        bool running = true;
        Application.quitting += () => running = false;
        var clock = Stopwatch.StartNew();
        double next = 0, waitUntil = 0;
        while (running)
        {
            double now = clock.Elapsed.TotalSeconds;
            if (now < next)
            {
                Thread.Sleep(Math.Max(1, (int)((next - now) * 1000)));
                continue;
            }
            next += FrameTime;
            EngineHost.Frame(FrameTime);
            while (running && now >= waitUntil && input.TryTake(out string line))
            {
                Console.WriteLine("> " + line);
                waitUntil = now + Commands.Run(line, () => running = false);
            }
            if (input.IsCompleted && now >= waitUntil)
                running = false;
        }
        return 0;
    }
}
