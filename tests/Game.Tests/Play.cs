// Test helper: a fresh run of the player loop with the host's scene list and its own prefs folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static void Start(string scene = SceneList.First)
    {
        EngineHost.Reset();
        string data = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PLAYER_DATA", data);
        PlayerPrefs.Reload();
        SceneList.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
    }

    public static string Scene
    {
        get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
    }
}
