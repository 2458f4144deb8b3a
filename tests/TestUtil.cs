using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestUtil
{
    /// <summary>A fresh world: no objects, prefs, assets or pending work; the shipped StreamingAssets.</summary>
    public static void Reset()
    {
        Host.Reset();
        Host.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        Taptic.pulses.Clear();
    }

    /// <summary>The game as the host example starts it, stepped until the fish has spawned.</summary>
    public static ball StartGame()
    {
        Reset();
        Scene.Build();
        Host.Frames(30);
        return ball.Instance;
    }

    /// <summary>What the game writes to the console while act runs (LuaManager names each Lua call it cannot make).</summary>
    public static string Log(Action act)
    {
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { act(); } finally { Console.SetOut(old); }
        return log.ToString();
    }
}
