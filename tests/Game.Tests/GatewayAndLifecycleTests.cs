/*
 * Checks two links between the engine side and Lua. In the first, a HANGHAI game loads its config
 * with the server list URL moved to a local test server and takes the first listed server, and a
 * JSON message sent over TCP reaches the Lua handler. In the second, coming back from the
 * background after a long pause hands the minutes away to Lua, while a short pause changes
 * nothing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using LuaInterface;
using UnityEngine;
using Xunit;

[Collection("PlayerLoop")]
public class GatewayAndLifecycleTests
{
    static double AwayMinutes()
    {
        // Lua numbers arrive as double.
        return (double)LuaSystem.GetTable("_G")["AwayMinutes"];
    }

    [Fact]
    public void AJsonGameFindsTheGatewayInTheServerListAndItsGzipdReplyReachesLua()
    {
        // Two free ports serve the test server's HTTP and TCP sides.
        int httpPort = NetworkTests.FreePort(), tcpPort = NetworkTests.FreePort();
        using (Process server = NetworkTests.StartServer(httpPort, tcpPort))
        {
            try
            {
                PlayerLoop.Reset();
                GameObject game = new GameObject("game");
                GameConfig config = game.AddComponent<GameConfig>();
                config.gameType = GameConfig.GameType.HANGHAI;
                game.AddComponent<GameProcedure>();
                game.AddComponent<NetManager>();
                // The packaged config is read from disk, and its :18080 port is replaced with the
                // test server's HTTP port.
                string json = File.ReadAllText(Path.Combine(Application.dataPath, "Resources/Boot/GameConfig.json")).Replace(":18080", ":" + httpPort);
                config.ConfigFile = (TextAsset)typeof(TextAsset).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(byte[]) }, null)
                    .Invoke(new object[] { Encoding.UTF8.GetBytes(json) });
                config.StartCoroutine(config.LoadGameConfig());
                bool? listed = null;
                config.InitServerList(ok => listed = ok);
                // Network replies arrive in real time, so the waits use RunInRealTime rather than
                // loop steps.
                NetworkTests.RunInRealTime(() => listed != null);
                GameConfig.SetCurrentServer(config.serverListConfigData.list[0]);
                GameClient.isLogin = false;
                // a script that notes the messages handed to it, as the network tests' scripts do
                string root = Path.Combine(Path.GetTempPath(), "lua-" + Guid.NewGuid().ToString("N")) + "/";
                Directory.CreateDirectory(root);
                // The handler appends every message it receives to handled.
                File.WriteAllText(root + "mainandroid.lua", "handled = {} function ProcessTcpJsonMsg(t) table.insert(handled, t) end");
                GameAssetConfig.assetLuaRoot = root;
                LuaSystem.Instance();
                LuaTable handled = LuaSystem.GetTable("handled");

                LuaHelp.SendTcpJsonMsg("{\"MsgType\":7}");
                NetworkTests.RunInRealTime(() => handled[1] != null);

                // The chosen server's address points at the test server's TCP port.
                Assert.Equal("127.0.0.1:" + tcpPort, GameConfig.Instance.currentServer.url);
                Assert.Equal("{\"MsgType\":7}", handled[1]);
            }
            finally
            {
                // The connection is closed and the server stopped even when an assert fails.
                if (NetManager.Instance() != null)
                    NetManager.Instance().Close();
                server.Kill();
                server.WaitForExit();
            }
        }
    }

    [Fact]
    public void ComingBackAfterMinutesAwayTellsLuaAndAShortAbsenceDoesNot()
    {
        PlayerLoop.Reset();
        GameProcedure procedure = new GameObject("system").AddComponent<GameProcedure>();
        PlayerLoop.Step();
        // the game's Lua, as the app package holds it
        GameAssetConfig.assetLuaRoot = Path.Combine(Application.streamingAssetsPath, "assets_android") + "/";
        LuaSystem.Instance().RunScript("AwayMinutes = 0");

        PlayerLoop.Background(true);
        // four minutes pass in the background
        FieldInfo paused = typeof(GameProcedure).GetField("dLastPauseTime", BindingFlags.Instance | BindingFlags.NonPublic);
        paused.SetValue(procedure, DateTime.Now.AddMinutes(-4));
        PlayerLoop.Background(false);
        double away = AwayMinutes();

        PlayerLoop.Background(true);
        // An immediate pause and return is a short absence, so AwayMinutes keeps the value from
        // the first return.
        PlayerLoop.Background(false);

        Assert.InRange(away, 3.9, 4.1);
        Assert.Equal(away, AwayMinutes());
    }
}
