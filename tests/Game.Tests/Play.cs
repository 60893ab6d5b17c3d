// Test helpers: the host's scenes and commands, with frames of 1/60 s that don't wait for the clock.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    static Play()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-prefs.json"));
        Scenes.Register();
        Commands.Frame = () => Player.Frame(1 / 60f);
    }

    /// <summary>Starts a scene on a first launch, online when the server stand-in runs.</summary>
    public static void Start(int scene)
    {
        Player.Quit();
        PlayerPrefs.DeleteAll();
        Proxy(server);
        Time.timeScale = 1;
        Player.Start(scene);
        Commands.Wait(0.1f);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.True(Commands.Run(command));
            Commands.Frame();
        }
    }

    /// <summary>Runs frames until the condition holds, failing after ten seconds of real time.</summary>
    public static void Until(Func<bool> condition)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 10, "timed out");
            Commands.Frame();
            System.Threading.Thread.Sleep(1);
        }
    }

    /// <summary>Opens level n from the map as a player does: unlocked, chosen, played from MenuPlay.</summary>
    public static void Level(int n)
    {
        Start(1);
        PlayerPrefs.SetInt(string.Format("Level.{0:000}.StarsCount", n - 1), 1);
        Do(string.Format("call LevelsMap/Levels/Level{0:00} MapLevel.Click", n), "call CanvasGlobal/MenuPlay AnimationManager.Play");
        if (n != 3) Until(() => LevelManager.THIS.gameStatus == GameState.Playing);
    }

    public static Square Square(int col, int row) { return LevelManager.THIS.GetSquare(col, row); }

    /// <summary>Colors every item of the board: (col + row) % 5 leaves no match and no possible move.</summary>
    public static void Paint(Func<int, int, int> color)
    {
        LevelManager lm = LevelManager.THIS;
        for (int row = 0; row < lm.maxRows; row++)
            for (int col = 0; col < lm.maxCols; col++)
                if (Square(col, row).item != null && Square(col, row).item.currentType == ItemsTypes.RED_ITEM)
                    Square(col, row).item.GenColor(color(col, row));
    }

    /// <summary>One possible move: dragging (3, row) left makes a run of three at columns 0-2 of the row.</summary>
    public static void OneMove(int row)
    {
        Paint((c, r) => (c + r) % 5);
        Square(1, row).item.GenColor(row % 5);
        Square(3, row).item.GenColor(row % 5);
    }

    /// <summary>Waits for the cascade of a move to end.</summary>
    public static void Settled() { Until(() => !LevelManager.THIS.DragBlocked); }

    static string server;

    /// <summary>The server stand-in, started in-process on a loopback port, as the game's proxy.</summary>
    public static GatewayState Server()
    {
        server = server ?? GatewayServer.Start("http://127.0.0.1:0").Urls.First();
        Proxy(server);
        return GatewayServer.State;
    }

    static int answerStatus;
    static string answer, answerBody;

    /// <summary>A server that answers every request with this status and body, as the game's proxy.</summary>
    public static void Answer(int status, string body)
    {
        if (answer == null)
        {
            WebApplication app = WebApplication.Create(new[] { "--urls", "http://127.0.0.1:0" });
            app.Run(context => { context.Response.StatusCode = answerStatus; return context.Response.WriteAsync(answerBody); });
            app.StartAsync().GetAwaiter().GetResult();
            answer = app.Urls.First();
        }
        answerStatus = status;
        answerBody = body;
        Proxy(answer);
    }

    /// <summary>A proxy that refuses connections: no internet.</summary>
    public static void Offline() { Proxy("http://127.0.0.1:9"); }

    // WWW reads the proxy of HttpClient, the internet check's WebClient that of WebRequest.
    static void Proxy(string url) { WebRequest.DefaultWebProxy = HttpClient.DefaultProxy = new WebProxy(url); }

    /// <summary>Lets APICalls' internet check, which runs on a thread, finish.</summary>
    public static void NetChecked()
    {
        Commands.Wait(0.1f);
        APICalls.instance.checkNow.Join();
    }

    public static string Text(string path) { return Find(path).GetComponent<UnityEngine.UI.Text>().text; }
    public static GameObject Find(string path) { return Commands.Find(path); }
    public static bool Shown(string path) { return Find(path).activeInHierarchy; }
}
