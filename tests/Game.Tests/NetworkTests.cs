using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json;
using UnityEngine;
using Xunit;
using Debug = UnityEngine.Debug;

[Collection("PlayerLoop")]
public class NetworkTests : IDisposable
{
    readonly Process server;
    readonly int httpPort = FreePort(), tcpPort = FreePort();

    public NetworkTests()
    {
        string dll = typeof(GameServer.Program).Assembly.Location;
        server = Process.Start(new ProcessStartInfo("dotnet")
        {
            ArgumentList = { dll, "--http-port", httpPort.ToString(), "--tcp-port", tcpPort.ToString() },
            RedirectStandardOutput = true,
            UseShellExecute = false,
        });
        string line;
        while ((line = server.StandardOutput.ReadLine()) != null && !line.StartsWith("GameServer ready")) { }
        Assert.NotNull(line);
    }

    public void Dispose()
    {
        if (NetManager.Instance() != null)
            NetManager.Instance().Close();
        server.Kill();
        server.WaitForExit();
        server.Dispose();
    }

    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // the account's token from the login server, as the login panel asks for it
    string LoginToken(string account)
    {
        using (var http = new HttpClient())
        {
            string reply = http.GetStringAsync(string.Format("http://127.0.0.1:{0}/login.php?uid={1}", httpPort, account)).Result;
            return JsonDocument.Parse(reply).RootElement.GetProperty("token").GetString();
        }
    }

    // starts the game objects the network runs on and logs in over TCP; the log lines come back
    List<string> LoginOverTcp(string account, string token)
    {
        PlayerLoop.Reset();
        string root = Path.Combine(Path.GetTempPath(), "lua-" + Guid.NewGuid().ToString("N")) + "/";
        Directory.CreateDirectory(root);
        File.WriteAllText(root + "mainandroid.lua", "function OnLogout() end");
        GameAssetConfig.assetLuaRoot = root;
        GameClient.isLogin = false;
        GameClient.account.name = account;
        GameClient.token = token;
        Player.mainPlayer = new Player { idServer = 1 };
        var net = new GameObject("net");
        net.AddComponent<GameProcedure>();
        net.AddComponent<HttpManager>();
        net.AddComponent<NetManager>();

        var log = new List<string>();
        Action<string, LogType> listen = (text, type) => { lock (log) log.Add(text); };
        Debug.logged += listen;
        PlayerLoop.realTime = true;
        try
        {
            LuaHelp.ConnectTcp("127.0.0.1", tcpPort);
            PlayerLoop.RunUntil(() => GameClient.isLogin || log.Exists(l => l.StartsWith("OnLoginFail")), 300);
        }
        finally
        {
            PlayerLoop.realTime = false;
            Debug.logged -= listen;
        }
        return log;
    }

    [Fact]
    public void TheBinaryLoginWithTheServersTokenLogsThePlayerIn()
    {
        string account = "player" + tcpPort;
        LoginOverTcp(account, LoginToken(account));

        Assert.True(GameClient.isLogin);
        Assert.True(GameProcedure.GetUserID() > 0);
        Assert.False(NetManager.Instance().IsClose());
    }

    [Fact]
    public void AWrongTokenTakesTheLoginFailPath()
    {
        string account = "player" + tcpPort;
        LoginToken(account);
        List<string> log = LoginOverTcp(account, "wrong");

        Assert.False(GameClient.isLogin);
        Assert.Contains("OnLoginFail:error_login_illegal,LOGIN_ILLEGAL", log);
        Assert.True(NetManager.Instance().IsClose());
    }
}
