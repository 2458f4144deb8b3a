using System;
using System.IO;
using UnityEngine;
using XLua;

/// <summary>
/// The Lua side of the game: one Lua state with AutoLoadADS registered (CS.AutoLoadADS) and every
/// script of StreamingAssets/Lua loaded. C# calls into it with CallFunction("Module.function", args).
/// </summary>
public class LuaManager : SingletonMono<LuaManager>
{
    private LuaEnv luaEnv;

    /// <summary>
    /// Lua 脚本目录
    /// </summary>
    public static string LuaPath
    {
        get { return Application.streamingAssetsPath + "/Lua"; }
    }

    protected override void Awake()
    {
        base.Awake();
        luaEnv = new LuaEnv();
        XLua.CSObjectWrap.AutoLoadADSWrap.__Register(luaEnv.L);
        LoadScripts(LuaPath);
    }

    /// <summary>
    /// Runs each *.lua file of the folder once, in name order. A script that fails is logged and skipped.
    /// </summary>
    private void LoadScripts(string folder)
    {
        if (!Directory.Exists(folder))
        {
            LogUtil.debug("LuaManager: no Lua folder " + folder);
            return;
        }
        string[] files = Directory.GetFiles(folder, "*.lua");
        Array.Sort(files, StringComparer.Ordinal);
        foreach (string file in files)
        {
            try
            {
                luaEnv.DoString(File.ReadAllText(file), "@" + Path.GetFileName(file));
            }
            catch (LuaException e)
            {
                LogUtil.error("LuaManager: " + Path.GetFileName(file) + " failed: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Calls the Lua function at the dotted name (e.g. "GameMain.sendStateToLua") with the arguments:
    /// numbers, strings, booleans, null as nil, other objects as C# objects. A null name, a missing
    /// function or a Lua error is logged, never thrown.
    /// </summary>
    public void CallFunction(string name, params object[] args)
    {
        if (string.IsNullOrEmpty(name))
        {
            LogUtil.debug("LuaManager.CallFunction: no function name");
            return;
        }
        if (luaEnv == null)
        {
            LogUtil.debug("LuaManager.CallFunction: no Lua state for " + name);
            return;
        }
        LuaFunction function = null;
        try
        {
            function = luaEnv.Global.GetInPath<LuaFunction>(name);
            if (function == null)
            {
                LogUtil.debug("LuaManager.CallFunction: no Lua function " + name + "(" + string.Join(", ", args) + ")");
                return;
            }
            function.Call(args);
        }
        catch (LuaException e)
        {
            LogUtil.error("LuaManager.CallFunction " + name + ": " + e.Message);
        }
        finally
        {
            if (function != null)
            {
                function.Dispose();
            }
        }
    }

    protected override void OnDestroy()
    {
        if (luaEnv != null)
        {
            luaEnv.Dispose();
            luaEnv = null;
        }
        base.OnDestroy();
    }
}
