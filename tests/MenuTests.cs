/*
 * Covers the splash, menu, loading and goal scenes: leaderboard toggling, closing with and without
 * wiping saved data, the scene chosen after loading, and posting a level's record to a leaderboard
 * server run as a separate process. The HTTP tests route the game's requests through
 * HttpClient.DefaultProxy. They point it at the server's port, or at a free port with nothing
 * listening.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SplashOpensTheMenuAfterThreeSeconds()
    {
        // Open waits 100 ms first, so the menu, scene 3, loads between 2.6 s and 3.6 s after the
        // splash.
        Assert.DoesNotContain("Menu loaded", Game.Open("0", "wait 2500"));
        Assert.Contains("Scene 3 Menu loaded", Game.Run("wait 1000"));
    }

    [Fact]
    public void LeaderboardClickTogglesAndHideCloses()
    {
        Assert.Contains("LeaderboardPanel show = True", Game.Open("Menu", "call Leaderboard Click"));
        Assert.Contains("LeaderboardPanel show = False", Game.Run("call Leaderboard Click"));
        Game.Run("call Leaderboard Click");
        Assert.Contains("LeaderboardPanel show = False", Game.Run("call Leaderboard Hide"));
        Assert.False(Game.Get<leaderBoard>("Leaderboard").Show);
    }

    [Fact]
    public void CloseGameAsksFirstThenQuitsKeepingTheData()
    {
        // Escape shows the confirm buttons and hides the scroll view without quitting; the button
        // then quits and the saved name survives.
        var log = Game.Open("Menu", "pref PlayerName Ann", "key Escape");
        Assert.Contains("ContainerButtons showing = True", log);
        Assert.Contains("ScrollMenuView showed = False", log);
        Assert.False(Engine.Quit);

        Assert.Contains("Application quit", Game.Run("call CloseGame ButtonCloseGame"));
        Assert.True(Engine.Quit);
        Assert.Equal("Ann", PlayerPrefs.GetString("PlayerName"));
    }

    [Fact]
    public void CloseGameWithClearDataWipesTheDataBeforeQuitting()
    {
        // With ClearData set, Escape after the button call quits and wipes the saved name.
        Game.Open("Menu", "pref PlayerName Ann", "call CloseGame ButtonCloseGame");
        Game.Get<CloseGame>("CloseGame").ClearData = true;
        Assert.Contains("Application quit", Game.Run("key Escape"));
        Assert.Equal("", PlayerPrefs.GetString("PlayerName"));
    }

    [Fact]
    public void LoadingOpensTheSavedSceneOrLevelOne()
    {
        // With no sceneToLoad saved, Loading opens scene 1. Run, unlike Open, keeps the saved 2,
        // so the reload opens scene 2.
        Assert.Contains("Scene 1 Level1 loaded", Game.Open("Loading"));
        PlayerPrefs.SetInt("sceneToLoad", 2);
        Assert.Contains("Scene 2 Level2 loaded", Game.Run("load Loading", "wait 100"));
    }

    [Fact]
    public void GoalSavesTheRecordPostsItAndOpensTheNextLevel()
    {
        int port = FreePort();
        using var server = Process.Start(new ProcessStartInfo("dotnet", $"LeaderboardServer.dll {port}")
        {
            WorkingDirectory = System.AppContext.BaseDirectory,
            RedirectStandardOutput = true
        });
        try
        {
            // Reading the server's first line waits until it is running, before the game sends
            // anything.
            server.StandardOutput.ReadLine();
            HttpClient.DefaultProxy = new WebProxy($"http://127.0.0.1:{port}");
            PlayerPrefs.DeleteAll();
            // Unlike Open, this sets the name before the level loads. The 2000 ms wait before the
            // goal gives the 02 in the record's time, and Coin1 gives money 5.
            var log = Game.Run("pref PlayerName Ann", "load 1", "wait 2000", "enter Coin1 Player", "enter Goal Player", "wait 2000");

            var row = server.StandardOutput.ReadLine();
            Assert.Matches(@"^Stored row \d+: name Ann, time 00:00:02:\d{3}, money 5$", row);
            Assert.Contains(row, log);
            // The row's second comma-separated field, the time, must equal the stored record[1].
            Assert.Equal(row.Split(", ")[1], "time " + PlayerPrefs.GetString("record[1]"));
            Assert.Equal(5f, PlayerPrefs.GetFloat("recordMoney[1]"));
            Assert.Equal(2, PlayerPrefs.GetInt("sceneToLoad"));
            Assert.Contains("Scene 2 Level2 loaded", log);

            // The goal in level 2 opens the menu, scene 3.
            Assert.Contains("Scene 3 Menu loaded", Game.Run("enter Goal Player", "wait 2000"));
        }
        finally
        {
            server.Kill();
        }
    }

    [Fact]
    public void GoalWithNoServerLogsTheErrorAndStillOpensTheNextLevel()
    {
        // Nothing listens on the free port, so the post fails with a refused connection, yet level
        // 2 still loads.
        HttpClient.DefaultProxy = new WebProxy($"http://127.0.0.1:{FreePort()}");
        var log = Game.Open("1", "enter Goal Player", "wait 1500");
        Assert.Contains("Connection refused", log);
        Assert.Contains("Scene 2 Level2 loaded", log);
    }

    private static int FreePort()
    {
        // Port 0 lets the OS pick an unused port, which is released at once for the caller to use.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
