using System;
using System.Diagnostics;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using UnityEngine;
using Xunit;

// The login as a player runs it from the start: the boot with the config the server stand-in serves, a tap on the
// login button, the role made for a new account, and the game server's login.
[Collection("PlayerLoop")]
public class LoginTests : IDisposable
{
    const string LoginButton = "_UIRoot/DefaultScreen/LoginPanel/ThirdParty/LoginButton";
    readonly Process server;
    readonly int httpPort = NetworkTests.FreePort(), tcpPort = NetworkTests.FreePort();

    public LoginTests()
    {
        server = NetworkTests.StartServer(httpPort, tcpPort);
    }

    public void Dispose()
    {
        if (NetManager.Instance() != null)
            NetManager.Instance().Close();
        PlayerLoop.realTime = false;
        server.Kill();
        server.WaitForExit();
        server.Dispose();
    }

    static void Run(Func<bool> done)
    {
        Assert.True(PlayerLoop.RunUntil(done, 900));
    }

    static void Tap(string path)
    {
        GameObject.Find(path).SendMessage("OnClick");
    }

    // A fresh install boots with the stand-in's config and signs in; the login panel has the server token.
    void BootToTheLoginPanel()
    {
        FreshGame.Reset("GameLoginTests");
        PlayerLoop.realTime = true;
        Launcher.Program.BuildBootScene();
        GameConfig.Instance.ConfigLoadMode = GameConfig.ConfigMode.WwwConfigFile;
        GameConfig.Instance.ConfigFileUrl = new[] { string.Format("http://127.0.0.1:{0}/gameconfig.php", httpPort) };

        Run(() => LoginPanel.Instance != null && LoginPanel.Instance.ServerToken != string.Empty);
        PlayerLoop.Step();
    }

    // Then taps login and makes the role of the new account.
    void LogInFromTheTap()
    {
        BootToTheLoginPanel();
        Tap(LoginButton);
        Run(() => Scene.entry == Scene.REGIST_ID && !Scene.isLoading);
        Assert.False(GameClient.isLogin);
        LuaSystem.Instance().RunScript("CreateRole('Aric Stone')");
        Run(() => GameClient.isLogin && !Scene.isLoading);
    }

    [Fact]
    public void ATapOnLoginSignsInMakesTheRoleAndLogsInToTheGameServer()
    {
        LogInFromTheTap();

        Assert.Equal("Aric Stone", Player.mainPlayer.nickname);
        Assert.Equal(GameClient.pid, GameProcedure.GetUserID());
        Assert.Equal("player", GameClient.account.name);
        Assert.False(NetManager.Instance().IsClose());
    }

    // an SDK logout while the login server is asked for the token leaves the next tap free to sign in
    [Fact]
    public void ALogoutWhileTheTokenIsAskedForLetsTheNextTapSignIn()
    {
        BootToTheLoginPanel();
        LoginPanel.ClearToken();
        Tap(LoginButton);
        LoginPanel.ClearToken();
        System.Threading.Thread.Sleep(600);
        Tap(LoginButton);
        Run(() => LoginPanel.Instance.ServerToken != string.Empty);
    }

    [Fact]
    public void TheNoticeShowsAndTheServerUnderMaintenanceSaysSo()
    {
        BootToTheLoginPanel();
        Assert.Equal("The servers are open.", UnityEngine.Object.FindObjectOfType<PostPanel>().lblText.text);
        const string serverList = "_UIRoot/DefaultScreen/LoginPanel/ServerList/Background/";
        Tap("_UIRoot/DefaultScreen/LoginPanel/ThirdParty/LoginChoose");
        Tap(serverList + "Listing");
        // the whole list, by id from the highest: server 2 first
        Tap(serverList + "List/Item/0");
        Tap(LoginButton);
        Run(() => MessageBoxPanel.IsShowing());

        Assert.Equal(GameLocalization.GetValue("ui_server_status_maintenance_time"), UnityEngine.Object.FindObjectOfType<MessageBoxPanel>().lblText.text);
        Assert.Equal(Scene.LOGIN_ID, Scene.entry);
        Tap("_UIRoot/ResidentScreen/MessageBoxPanel/Box/btnOK");
    }

    [Fact]
    public void ASecondLoginOfTheAccountKicksTheFirstBackToTheLoginScene()
    {
        LogInFromTheTap();
        // the second client: the login server's token for the same account, then its game-server login
        string token;
        using (var http = new HttpClient())
            token = JsonDocument.Parse(http.GetStringAsync(string.Format("http://127.0.0.1:{0}/login.php?uid=player", httpPort)).Result)
                .RootElement.GetProperty("token").GetString();
        byte[] frame = new byte[142];
        BitConverter.GetBytes((ushort)frame.Length).CopyTo(frame, 0);
        BitConverter.GetBytes((ushort)1).CopyTo(frame, 2);
        BitConverter.GetBytes((ushort)1).CopyTo(frame, 4);
        Encoding.UTF8.GetBytes("player").CopyTo(frame, 6);
        Encoding.UTF8.GetBytes(token).CopyTo(frame, 70);
        using (var second = new TcpClient("127.0.0.1", tcpPort))
        {
            second.GetStream().Write(frame, 0, frame.Length);
            Run(() => MessageBoxPanel.IsShowing());

            Assert.Equal(GameLocalization.GetValue("error_206"), UnityEngine.Object.FindObjectOfType<MessageBoxPanel>().lblText.text);
            Tap("_UIRoot/ResidentScreen/MessageBoxPanel/Box/btnOK");
            Run(() => Scene.entry == Scene.LOGIN_ID);
            Assert.Equal(string.Empty, PlatformUtils.GetToken());
            Assert.True(NetManager.Instance().IsClose());
            Run(() => UIUtility.IsPanelShowing(UIUtility.DEFAULT_SCREEN, "LoginPanel") && !Scene.isLoading);
        }
    }
}
