/*
 * Boots the game scene in the player loop, once against a locally started game server and once
 * with local config, to check that a newer server catalog replaces the local Lua file and catalog,
 * and that message boxes show localized texts rather than their keys.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

[Collection("PlayerLoop")]
public class UpdateAndTextTests
{
    static string ResetPlayer()
    {
        // A fresh GUID-named persistent folder per test keeps catalogs and files downloaded in one
        // test out of the next.
        string persistent = Path.Combine(Path.GetTempPath(), "GameUpdateTests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", persistent);
        PlayerLoop.Reset();
        MessageBoxPanel.Hide();
        return persistent;
    }

    static bool LoginShows()
    {
        return UIUtility.IsPanelShowing(UIUtility.DEFAULT_SCREEN, "LoginPanel") && !LoadingPanel.isLoading;
    }

    [Fact]
    public void ANewerCatalogOnTheServerUpdatesTheLuaFileThatThenRuns()
    {
        string persistent = ResetPlayer();
        string folder = Path.Combine(persistent, "server");
        Directory.CreateDirectory(Path.Combine(folder, "2"));
        byte[] lua = Encoding.UTF8.GetBytes(File.ReadAllText(Path.Combine(Application.dataPath, "StreamingAssets/assets_android/mainandroid.lua")) + "\nHotUpdated = 2\n");
        File.WriteAllBytes(Path.Combine(folder, "2/mainandroid.lua"), lua);
        // Version 2 on the server is the bundled Lua script plus a marker line, and 2.xml lists it
        // with its lowercase hex MD5 and its byte size.
        File.WriteAllText(Path.Combine(folder, "2.xml"), string.Format("<GameAssetSummary Version=\"2\" Count=\"1\">\n<asset name=\"mainandroid.lua\" md5=\"{0}\" version=\"2\" size=\"{1}\"/>\n</GameAssetSummary>",
            Convert.ToHexString(MD5.HashData(lua)).ToLower(), lua.Length));
        string data = Path.Combine(folder, "data.json");
        // The server's data.json is copied with its asset version raised from 1 to 2, so the
        // server advertises the newer catalog.
        File.WriteAllText(data, File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(GameServer.Program).Assembly.Location), "data.json"))
            .Replace("\"assetVersion\": \"1\"", "\"assetVersion\": \"2\""));

        int port = NetworkTests.FreePort();
        Process server = NetworkTests.StartServer(port, NetworkTests.FreePort(), "--data", data, "--assets", folder);
        GameConfig config = ((GameObject)Resources.Load("Boot/ConfigPrefab", typeof(GameObject))).GetComponent<GameConfig>();
        try
        {
            Launcher.Program.BuildBootScene(string.Format("http://127.0.0.1:{0}/gameconfig.php", port));
            PlayerLoop.realTime = true;
            Assert.True(PlayerLoop.RunUntil(LoginShows, 3000));

            // HotUpdated is set only by the appended line, so reading 2 shows that the downloaded
            // script ran instead of the bundled one.
            Assert.Equal(2.0, LuaScriptMgr.Instance.DoString("return HotUpdated")[0]);
            Assert.Equal("2", GameAssetConfig.CatalogInLocal.Version);
            Assert.Contains("Version=\"2\"", File.ReadAllText(GameConfig.Instance.calalogPathInLocal));
        }
        finally
        {
            PlayerLoop.realTime = false;
            config.ConfigLoadMode = GameConfig.ConfigMode.LocalConfigText;
            config.ConfigFileUrl = new string[] { string.Empty };
            server.Kill();
            server.WaitForExit();
            server.Dispose();
        }
    }

    [Fact]
    public void MessageBoxesShowTheTextsOfTheDataSetAndTheLuaMessages()
    {
        ResetPlayer();
        Launcher.Program.BuildBootScene();
        Assert.True(PlayerLoop.RunUntil(LoginShows, 3000));

        // no server list was had, so the login asks for a server first
        GameObject.Find("_UIRoot/DefaultScreen/LoginPanel/ThirdParty/LoginButton").SendMessage("OnClick");
        PlayerLoop.Step();
        string shown = GameObject.Find("_UIRoot/ResidentScreen/MessageBoxPanel").GetComponent<MessageBoxPanel>().lblText.text;
        Assert.Equal(TemplateDict<string, LocalizationTemplate>.GetTemplate("ui_login_err_need_server").zh_CN, shown);
        // Both checks make sure a lookup resolved to real text instead of falling back to the key
        // itself.
        Assert.NotEqual("ui_login_err_need_server", shown);
        Assert.NotEqual("errorAgreeCheck", TemplateLuaData.GetMessageFromLua("errorAgreeCheck"));
    }
}
