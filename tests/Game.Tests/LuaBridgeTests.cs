using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("PlayerLoop")]
public class LuaBridgeTests
{
    const string Main = @"
function OpenWnd(name) return 'opened ' .. name end
function UseSetting(q) GameSetting.SetQuality(q) return GameSetting.Quality end
function WrongArgs() local ok, err = pcall(GameSetting.SetQuality) return ok, err end
function Uncaught() GameSetting.SetQuality() end
ConstantTemplate = { MaxLevel = 80, PvpOpen = true }
function FindTitle(root) return LuaHelp.FindChild(root, 'Title') end
function SetLabel(label, text) label.text = text; label.depth = label.depth + 1 return label.text end
function BadWidget(label) return pcall(function() label:MakePixelPerfect(1) end) end
";

    static LuaSystem StartLua()
    {
        PlayerLoop.Reset();
        string root = Path.Combine(Path.GetTempPath(), "lua-" + Guid.NewGuid().ToString("N")) + "/";
        Directory.CreateDirectory(root);
        File.WriteAllText(root + "mainandroid.lua", Main);
        GameAssetConfig.assetLuaRoot = root;
        return LuaSystem.Instance();
    }

    static List<string> Errors(Action action)
    {
        var errors = new List<string>();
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
        Assert.Equal(3.0, Convert.ToDouble(quality[0]));
        Assert.Equal(80f, TemplateLuaData.GetConstFromLua("MaxLevel"));
        Assert.True(TemplateLuaData.GetConstBoolFromLua("PvpOpen"));
    }

    [Fact]
    public void ErrorsReachTheScriptOrTheLogAndTheStateLivesOn()
    {
        LuaSystem lua = StartLua();

        object[] caught = lua.CacheCall("WrongArgs");
        Assert.Equal(false, caught[0]);
        Assert.Contains("arguments", (string)caught[1]);

        object[] result = new object[0];
        Assert.Single(Errors(() => result = lua.CacheCall("Uncaught")));
        Assert.Null(result);

        List<string> errors = Errors(() => result = lua.CacheCall("NoSuchFunction"));
        Assert.Null(result);
        Assert.Equal("Lua CacheCall function nil:NoSuchFunction", Assert.Single(errors));

        Assert.Equal(new object[] { "opened map" }, lua.CacheCall("OpenWnd", "map"));
    }

    [Fact]
    public void ScriptsDriveWidgetsThroughTheirWraps()
    {
        LuaSystem lua = StartLua();
        var panel = new GameObject("Panel");
        var title = new GameObject("Title");
        title.transform.parent = panel.transform;
        UILabel label = title.AddComponent<UILabel>();
        label.depth = 4;

        Assert.Same(title.transform, lua.CacheCall("FindTitle", panel)[0]);
        Assert.Equal(new object[] { "Start" }, lua.CacheCall("SetLabel", label, "Start"));
        Assert.Equal("Start", label.text);
        Assert.Equal(5, label.depth);

        object[] caught = lua.CacheCall("BadWidget", label);
        Assert.Equal(false, caught[0]);
        Assert.Contains("arguments", (string)caught[1]);
    }
}
