/*
 * Starts a GameServer process on two free ports, one HTTP and one TCP, and drives the client's
 * network code against it. StartGame builds a minimal game object with config, procedure, HTTP and
 * net managers, plus a Lua script that records the messages handed to it. RunInRealTime then runs
 * frames in real time until the network threads' replies arrive. The tests cover the binary TCP
 * login, a rejected token, a chat round trip, the gzipped JSON gateway and the HTTP API session.
 * Dispose closes any net manager and stops the server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using UnityEngine;
using Xunit;
using Debug = UnityEngine.Debug;

[Collection("PlayerLoop")]
public class NetworkTests : IDisposable
{
    /// <summary>
    /// Each xUnit test runs on a new instance, so every test gets its own server process, started
    /// in the constructor and killed in Dispose.
    /// </summary>
    readonly Process server;
    readonly int httpPort = FreePort(), tcpPort = FreePort();

    public NetworkTests()
    {
        server = StartServer(httpPort, tcpPort);
    }

    // the server stand-in on these ports (with more arguments, if any), once it listens
    internal static Process StartServer(int httpPort, int tcpPort, params string[] more)
    {
        string dll = typeof(GameServer.Program).Assembly.Location;
        var start = new ProcessStartInfo("dotnet")
        {
            ArgumentList = { dll, "--http-port", httpPort.ToString(), "--tcp-port", tcpPort.ToString() },
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        foreach (string argument in more)
            start.ArgumentList.Add(argument);
        Process server = Process.Start(start);
        string line;
        // Standard output is read line by line until the ready banner, so callers connect only
        // after the server listens; if the output ends first, line is null and the assertion below
        // fails the test.
        while ((line = server.StandardOutput.ReadLine()) != null && !line.StartsWith("GameServer ready")) { }
        Assert.NotNull(line);
        return server;
    }

    public void Dispose()
    {
        // Instance() is checked for null first, since a test may end before any NetManager exists.
        if (NetManager.Instance() != null)
            NetManager.Instance().Close();
        server.Kill();
        server.WaitForExit();
        server.Dispose();
    }

    internal static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // the login server's reply for the account, as the login panel asks for it
    JsonElement LoginServer(string account)
    {
        using (var http = new HttpClient())
        {
            string reply = http.GetStringAsync(string.Format("http://127.0.0.1:{0}/login.php?uid={1}", httpPort, account)).Result;
            return JsonDocument.Parse(reply).RootElement;
        }
    }

    // the objects the network runs on, and a Lua script that notes the messages handed to it
    static GameObject StartGame(GameConfig.GameType gameType = GameConfig.GameType.CJYX_2)
    {
        PlayerLoop.Reset();
        var game = new GameObject("game");
        game.AddComponent<GameConfig>().gameType = gameType;
        game.AddComponent<GameProcedure>();
        game.AddComponent<HttpManager>();
        game.AddComponent<NetManager>();
        string root = Path.Combine(Path.GetTempPath(), "lua-" + Guid.NewGuid().ToString("N")) + "/";
        Directory.CreateDirectory(root);
        // The script's handled table gathers every message given to ProcessHttpMsg or
        // ProcessTcpJsonMsg, and Handled joins them with commas, giving an empty string before the
        // first one.
        File.WriteAllText(root + "mainandroid.lua",
            "handled = {} function OnLogout() end function ProcessHttpMsg(t) table.insert(handled, t) end function ProcessTcpJsonMsg(t) table.insert(handled, t) end function Handled() return table.concat(handled, ',') end");
        GameAssetConfig.assetLuaRoot = root;
        PlayerLoop.Step();
        return game;
    }

    // logs in over TCP through the Lua entry; the log lines come back
    List<string> LoginOverTcp(string account, string token)
    {
        StartGame();
        // isLogin starts false so the wait below can tell when the login has finished; the main
        // player gets a server id of 1.
        GameClient.isLogin = false;
        GameClient.account.name = account;
        GameClient.token = token;
        Player.mainPlayer = new Player { idServer = 1 };

        var log = new List<string>();
        // Appends are locked since log lines may arrive from threads other than the one running
        // the frames.
        Action<string, LogType> listen = (text, type) => { lock (log) log.Add(text); };
        Debug.logged += listen;
        LuaHelp.ConnectTcp("127.0.0.1", tcpPort);
        // Waits for either outcome, success or a line starting OnLoginFail, so both the success
        // and the failure tests return from here and assert which one came.
        RunInRealTime(() => GameClient.isLogin || log.Exists(l => l.StartsWith("OnLoginFail")));
        Debug.logged -= listen;
        return log;
    }

    // frames in real time, as the network's threads answer, until done
    internal static void RunInRealTime(Func<bool> done)
    {
        PlayerLoop.realTime = true;
        try
        {
            PlayerLoop.RunUntil(done, 300);
        }
        finally
        {
            // Restored in finally so later tests in the same collection run in stepped time even
            // if done throws.
            PlayerLoop.realTime = false;
        }
    }

    [Fact]
    public void TheBinaryLoginWithTheServersTokenLogsThePlayerIn()
    {
        string account = "player" + tcpPort;
        JsonElement login = LoginServer(account);
        LoginOverTcp(account, login.GetProperty("token").GetString());

        Assert.True(GameClient.isLogin);
        Assert.Equal(login.GetProperty("account").GetProperty("pid").GetInt64(), GameProcedure.GetUserID());
        Assert.False(NetManager.Instance().IsClose());
    }

    [Fact]
    public void AWrongTokenTakesTheLoginFailPath()
    {
        string account = "player" + tcpPort;
        LoginServer(account);
        List<string> log = LoginOverTcp(account, "wrong");

        Assert.False(GameClient.isLogin);
        Assert.Contains("OnLoginFail:error_login_illegal,LOGIN_ILLEGAL", log);
        Assert.True(NetManager.Instance().IsClose());
    }

    [Fact]
    public void AChatMessageComesBackThroughTheServerToTheChannel()
    {
        string account = "player" + tcpPort;
        JsonElement login = LoginServer(account);
        LoginOverTcp(account, login.GetProperty("token").GetString());
        // the main player as the login server's account gives it, as PlayerUtility.CreatePlayer sets it up
        GameClient.pid = Player.mainPlayer.pid = login.GetProperty("account").GetProperty("pid").GetInt32();
        ChatClient.instance.SetupChat();
        ChatClientMessage message = ChatClientMessage.createTextMessage();
        message.text.text = "hello";
        ChatClient.instance.SendChatMessage(ChatReceiver.create(ChatChannelType.World), message);
        Assert.Equal(ChatClientMessage.Status.Sending, message.status);

        RunInRealTime(() => message.status == ChatClientMessage.Status.Sended);

        Assert.Equal(ChatClientMessage.Status.Sended, message.status);
        // Exactly one entry, the same object, shows the server's echo was matched to the sent
        // message instead of being added as a second one.
        Assert.Same(message, Assert.Single(ChatClient.instance.GetChannelMessages(ChatChannelType.World).Values));
    }

    [Fact]
    public void TheJsonGatewaysGzipdReplyReachesLua()
    {
        StartGame();
        GameConfig.SetCurrentServer(new GameConfig.ServerConfigData { url = "127.0.0.1:" + tcpPort });
        LuaHelp.AddTcpJsonClient();

        RunInRealTime(() => TcpJsonClient.Instance != null && TcpJsonClient.Instance.isConnect);
        // a second add reconnects the client it finds
        LuaHelp.AddTcpJsonClient();
        RunInRealTime(() => TcpJsonClient.Instance.isConnect);
        TcpJsonClient.SendMsg("{\"MsgType\":7}");
        RunInRealTime(() => LuaSystem.Instance().CacheCall("Handled")[0].ToString() != "");

        Assert.Equal("{\"MsgType\":7}", LuaSystem.Instance().CacheCall("Handled")[0]);
    }

    [Fact]
    public void TwoGzipdRepliesInOneReadBothReachLua()
    {
        // A local listener acts as the gateway, so the test decides exactly which bytes arrive.
        var gateway = new TcpListener(IPAddress.Loopback, 0);
        gateway.Start();
        StartGame();
        GameConfig.SetCurrentServer(new GameConfig.ServerConfigData { url = "127.0.0.1:" + ((IPEndPoint)gateway.LocalEndpoint).Port });
        LuaHelp.AddTcpJsonClient();
        RunInRealTime(() => gateway.Pending());
        using (TcpClient client = gateway.AcceptTcpClient())
        {
            var replies = new MemoryStream();
            foreach (string reply in new[] { "{\"MsgType\":7}", "{\"MsgType\":8}" })
            {
                // Each reply is gzipped as its own stream; leaveOpen true keeps the MemoryStream
                // usable after the GZipStream is disposed and has flushed its data.
                using (var gzip = new GZipStream(replies, CompressionMode.Compress, true))
                    gzip.Write(Encoding.UTF8.GetBytes(reply));
                replies.Write(Encoding.UTF8.GetBytes("\\www"));
            }
            // Both replies, each followed by a backslash and www, go out in a single write, so
            // they can arrive in one read and both must still reach Lua.
            client.GetStream().Write(replies.ToArray());
            RunInRealTime(() => LuaSystem.Instance().CacheCall("Handled")[0].ToString().Contains("8"));
        }
        gateway.Stop();

        Assert.Equal("{\"MsgType\":7},{\"MsgType\":8}", LuaSystem.Instance().CacheCall("Handled")[0]);
    }

    [Fact]
    public void TheApiLoginSetsTheSessionThatSignsTheNextRequest()
    {
        StartGame();
        GameConfig.SetCurrentServer(new GameConfig.ServerConfigData { url = "127.0.0.1:" + httpPort });
        HttpManager http = HttpManager.Instance();
        // Cleared so the wait below can see the session set by the login reply.
        http.strSessionID = string.Empty;
        http.AddSendData("MsgType", "1");
        http.AddSendData("Action", "1");
        http.AddSendData("account", "player" + tcpPort);
        http.SendMsg(false);

        RunInRealTime(() => http.strSessionID != string.Empty);
        // a waiting request locks the UI until its reply; a key given twice is signed with its last value
        UICamera ui = new GameObject("ui").AddComponent<UICamera>();
        ui.gameObject.AddComponent<UIUtility>().uiCameraInstance = ui;
        http.AddSendData("MsgType", "2");
        http.AddSendData("Action", "4");
        http.AddSendData("Action", "5");
        http.SendMsg(true);
        // "1,2" means the replies to both requests reached Lua, the login's first.
        RunInRealTime(() => LuaSystem.Instance().CacheCall("Handled")[0].ToString() == "1,2");

        Assert.Equal(32, http.strSessionID.Length);
        // The user id set by the API login equals the pid the login server gives the same account.
        Assert.Equal(LoginServer("player" + tcpPort).GetProperty("account").GetProperty("pid").GetInt64(), http.idUser);
        Assert.Equal("1,2", LuaSystem.Instance().CacheCall("Handled")[0]);
        Assert.True(ui.isEnableUpdate);
    }
}
