/*
 * Checks the splash scene's timing and its locale-dependent logo by advancing engine frame time
 * through EngineHost; the LC_ALL change is undone in finally.
 */
using System;
using UnityEngine;
using Xunit;

public class SplashTests
{
    [Fact]
    public void PreBootLoadsAfterTwoSecondsOfFrameTime()
    {
        Play.Start();
        // Running 1.9 s and then 0.2 s more brackets the two-second mark: still Splash before it,
        // PreBoot at 2.1 s.
        EngineHost.Run(1.9f);
        Assert.Equal("Splash", Play.Scene);
        EngineHost.Run(0.2f);
        Assert.Equal("PreBoot", Play.Scene);
    }

    [Fact]
    public void ChineseSystemLanguageLoadsTheChineseLogo()
    {
        Environment.SetEnvironmentVariable("LC_ALL", "zh_CN.UTF-8");
        try
        {
            Play.Start();
            EngineHost.Frame(1f / 30f);
            Assert.Equal("Splash_cn", UnityEngine.Object.FindObjectOfType<UISplash>().logo.mainTexture.name);
        }
        finally
        {
            Environment.SetEnvironmentVariable("LC_ALL", null);
        }
    }
}
