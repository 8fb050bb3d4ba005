/*
 * Writes a small main script into a fresh temp folder, points GameAssetConfig at it and drives it
 * through LuaSystem. It covers C# calling Lua functions, Lua calling GameSetting back,
 * TemplateLuaData reading the constant table, and errors from a failing call or a missing
 * function.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("PlayerLoop")]
public class LuaBridgeTests
{
    /// <summary>
    /// Uncaught calls SetQuality with no argument, so the error rises inside the wrapped call with
    /// no Lua handler around it.
    /// </summary>
    const string Main = @"
function OpenWnd(name) return 'opened ' .. name end
function UseSetting(q) GameSetting.SetQuality(q) return GameSetting.Quality end
function Uncaught() GameSetting.SetQuality() end
ConstantTemplate = { MaxLevel = 80, PvpOpen = true }
";

    static LuaSystem StartLua()
    {
        PlayerLoop.Reset();
        // The trailing slash is needed because file paths under the root are joined by plain
        // concatenation, as the next lines do.
        string root = Path.Combine(Path.GetTempPath(), "lua-" + Guid.NewGuid().ToString("N")) + "/";
        Directory.CreateDirectory(root);
        File.WriteAllText(root + "mainandroid.lua", Main);
        GameAssetConfig.assetLuaRoot = root;
        return LuaSystem.Instance();
    }

    static List<string> Errors(Action action)
    {
        var errors = new List<string>();
        // Only Error entries are kept, so other log output during the call can't break the
        // single-error checks.
        Action<string, LogType> listen = (text, type) => { if (type == LogType.Error) errors.Add(text); };
        Debug.logged += listen;
        try { action(); } finally { Debug.logged -= listen; }
        return errors;
    }

    [Fact]
    public void ScriptsAndCSharpCallEachOtherThroughTheWraps()
    {
        LuaSystem lua = StartLua();

        Assert.Equal(new object[] { "opened bag" }, lua.CacheCall("OpenWnd", "bag"));
        object[] quality = lua.Call("UseSetting", 3);
        Assert.Equal(3, GameSetting.Quality);
        // Converted to double so the check holds whatever numeric type the bridge boxes the Lua
        // number as.
        Assert.Equal(3.0, Convert.ToDouble(quality[0]));
        Assert.Equal(80f, TemplateLuaData.GetConstFromLua("MaxLevel"));
        Assert.True(TemplateLuaData.GetConstBoolFromLua("PvpOpen"));
    }

    [Fact]
    public void ErrorsReachTheScriptOrTheLogAndTheStateLivesOn()
    {
        LuaSystem lua = StartLua();

        object[] result = new object[0];
        Assert.Single(Errors(() => result = lua.CacheCall("Uncaught")));
        Assert.Null(result);

        List<string> errors = Errors(() => result = lua.CacheCall("NoSuchFunction"));
        Assert.Null(result);
        Assert.Equal("Lua CacheCall function nil:NoSuchFunction", Assert.Single(errors));

        Assert.Equal(new object[] { "opened map" }, lua.CacheCall("OpenWnd", "map"));
    }
}
