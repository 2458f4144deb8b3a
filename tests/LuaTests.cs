/*
 * Tests the bridge between C# and Lua using a recording script. Build writes Script into
 * LuaManager.LuaPath under a per-process name, runs the world-building action while the file
 * exists, then deletes it. In the script, GameMain and GameHelper become a table whose every field
 * is a function that logs "name args". Report passes a fresh AutoLoadADS to the Lua Report
 * function, which writes the joined log into PlaybackFailedFuntion and clears it. Each assertion
 * therefore sees only the calls made since the previous Report.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LuaTests
{
    // R.<name>(...) logs "<name> args"; Report(a) hands the log over in a.PlaybackFailedFuntion and clears it.
    const string Script = @"
local log = {}
R = setmetatable({}, {__index = function(_, k) return function(...)
    local t = {k}
    for i = 1, select('#', ...) do t[#t + 1] = tostring((select(i, ...))) end
    log[#log + 1] = table.concat(t, ' ')
end end})
GameMain, GameHelper = R, R
function Report(a) a.PlaybackFailedFuntion = table.concat(log, ';') log = {} end
function Use(a)
    a:loadADS()
    a.PlaybackSuccessFunction, a.PlaybackFailedFuntion = 'R.win', 'R.lose'
    local ok, err = pcall(a.loadADS, a, 1)
    R.use(a.PlaybackSuccessFunction, a.PlaybackFailedFuntion, a:hasADS(), a:playADS('R.ok', 'R.no'), a:isPlaying(), ok, err)
end
";

    /// <summary>A fresh world (ad callbacks of earlier tests delivered) built while the recording Lua script is in the Lua folder.</summary>
    internal static void Build(Action build)
    {
        TestUtil.Reset();
        Host.Frames(10);
        string dir = LuaManager.LuaPath, file = Path.Combine(dir, "test" + Environment.ProcessId + ".lua");
        Directory.CreateDirectory(dir);
        File.WriteAllText(file, Script);
        try
        {
            build();
        }
        finally
        {
            File.Delete(file);
            // The folder is removed only when empty, so anything else kept there survives.
            if (!Directory.EnumerateFileSystemEntries(dir).Any())
                Directory.Delete(dir);
        }
    }

    internal static string Report()
    {
        var a = new AutoLoadADS();
        LuaManager.Instance.CallFunction("Report", a);
        return a.PlaybackFailedFuntion;
    }

    [Fact]
    public void GameResultSendsEachStateNameAndTheProgressToLua()
    {
        Build(() => TestUtil.StartGame());
        // The ".0" shows that the progress reaches Lua as a float; after setSlider(42) it reads
        // "42.0".
        Assert.Equal("sendStateToLua Start 0.0", Report());

        gameResult.Instance.setSlider(42);
        gameResult.Instance.setGameState(EGameState.End);

        Assert.Equal("sendStateToLua End 42.0", Report());
    }

    [Fact]
    public void AMissingFunctionAndANullNameOnlyLog()
    {
        Build(() => new GameObject("Lua", typeof(LuaManager)));
        string output = TestUtil.Log(() =>
        {
            // A dotted name whose table does not exist, and a null name, must only log rather than
            // throw.
            LuaManager.Instance.CallFunction("Nowhere.missing", "x", 1);
            LuaManager.Instance.CallFunction(null);
        });

        Assert.Contains("Nowhere.missing", output);
        Assert.Contains("no function name", output);
    }

    [Fact]
    public void LuaUsesTheAutoLoadADSMembersAndGetsAnErrorForWrongArgumentsToLoadADS()
    {
        Build(() => new GameObject("Ads", typeof(LuaManager), typeof(SoundManager), typeof(AutoLoadADS)));

        // Use first calls loadADS with no arguments, which must succeed or "use" would never be
        // logged. It then sets both function names, and its protected call with an argument gets
        // the error text. The four falses are hasADS, playADS, isPlaying and the pcall status.
        LuaManager.Instance.CallFunction("Use", AutoLoadADS.Instance);

        Assert.Equal("R.win", AutoLoadADS.Instance.PlaybackSuccessFunction);
        Assert.Equal("use R.win R.lose false false false false invalid arguments to AutoLoadADS.loadADS!", Report());
    }
}
