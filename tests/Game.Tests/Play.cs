// Test helpers: the host's scenes and commands, with frames of 1/60 s that don't wait for the clock.
using System;
using System.Diagnostics;
using System.IO;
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

    /// <summary>Starts a scene on a first launch.</summary>
    public static void Start(int scene)
    {
        PlayerPrefs.DeleteAll();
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

    public static GameObject Find(string path) { return Commands.Find(path); }
    public static bool Shown(string path) { return Find(path).activeInHierarchy; }
}
