using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static, as Unity is: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test is a fresh launch of the game on a fresh data folder.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "stackball-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("STACKBALL_DATA", dataPath);
        lygame.LyGames.Reset();
    }

    /// <summary>Starts the game as the player does and waits until the main screen is up.</summary>
    protected void Start(float seconds = 1)
    {
        GameHost.Boot();
        GameHost.Run(seconds);
    }

    protected static StackBall_GameData Data => Singleton<StackBall_DataManager>.Instance.data;

    protected static string Do(params string[] commands)
    {
        string output = "";
        foreach (string c in commands) output += GameHost.Execute(c);
        return output;
    }

    public void Dispose()
    {
        GameHost.Quit();
        var errors = Engine.errors.ToArray();
        Engine.Reset();
        Directory.Delete(dataPath, true);
        Assert.Empty(errors);
    }
}
