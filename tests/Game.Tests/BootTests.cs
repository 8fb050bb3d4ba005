/*
 * Boots the game from the scene that Launcher.Program builds and steps the loop until the login
 * panel is up with no loading screen. The tests check the order of the launch steps, the login
 * scene and its script, a scene whose logic prefab is missing, a launch without an asset updater,
 * the alert a broken config brings, and showing, hiding and answering panels. Each test starts
 * with FreshGame.Reset, so it gets its own saved-data folder. Shared prefab or template data
 * changed by a test is put back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

[Collection("PlayerLoop")]
public class BootTests
{
    [Fact]
    public void BootRunsTheLaunchStepsInOrderAndOpensTheLoginScene()
    {
        FreshGame.Reset("GameBootTests");
        GameLaunch launch = Launcher.Program.BuildBootScene();
        // Each new text of the update panel's tips label is collected, with repeats skipped, so
        // the order of the steps can be checked afterwards.
        List<string> shown = new List<string>();

        bool loggedIn = PlayerLoop.RunUntil(() =>
        {
            // launch turns false once its object is destroyed, so the panel is read only while it
            // exists.
            if (launch && launch.updatePanel != null && (shown.Count == 0 || shown[shown.Count - 1] != launch.updatePanel.lblTips.text))
                shown.Add(launch.updatePanel.lblTips.text);
            return UIUtility.IsPanelShowing(UIUtility.DEFAULT_SCREEN, "LoginPanel") && !LoadingPanel.isLoading;
        }, 3000);

        Assert.True(loggedIn);
        string[] steps = { launch.GetText("InitNet"), launch.GetText("CheckUpdate"), launch.GetText("LoadRes") };
        int next = 0;
        // The steps must appear in this order among the shown texts, with other texts allowed in
        // between, because next advances only on the expected text.
        foreach (string text in shown)
            if (next < steps.Length && text == steps[next]) next++;
        Assert.Equal(steps.Length, next);
        Assert.NotNull(TemplateDict<int, SceneTemplate>.GetTemplate(Scene.LOGIN_ID));
        Assert.True(UIUtility.IsInitFinished());
        Assert.Equal(Scene.LOGIN_ID, Scene.entry);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<LoginScript>());
        // The launch object is destroyed by the time the login scene is up.
        Assert.False(launch);

        // a scene whose logic prefab does not load still ends its loading, so the next scene loads
        SceneTemplate login = TemplateDict<int, SceneTemplate>.GetTemplate(Scene.LOGIN_ID);
        string logic = login.gameLogicPath;
        // The login scene is pointed at a logic prefab that cannot load.
        login.gameLogicPath = "Scenes/NoSuchLogic";
        try
        {
            Scene.LoadScene(Scene.LOGIN_ID);
            // Loading must still end within 600 steps, and no LoginScript is created.
            Assert.True(PlayerLoop.RunUntil(() => !Scene.isLoading, 600));
            Assert.Null(UnityEngine.Object.FindObjectOfType<LoginScript>());
        }
        finally
        {
            // The template is shared, so the real path is restored even if an assert fails.
            login.gameLogicPath = logic;
        }
        // With the path restored, the same scene loads again and its script appears.
        Scene.LoadScene(Scene.LOGIN_ID);
        Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<LoginScript>() != null, 600));
    }

    // a boot scene whose config carries no asset updater launches without the update panel
    [Fact]
    public void ABootWithoutTheAssetUpdaterStillOpensTheLoginScene()
    {
        FreshGame.Reset("GameBootTests");
        GameLaunch launch = Launcher.Program.BuildBootScene();
        // The updater is destroyed at once, before any step, so the launch runs without it.
        UnityEngine.Object.DestroyImmediate(AssetsUpdater.Current.gameObject);

        Assert.True(PlayerLoop.RunUntil(() => UIUtility.IsPanelShowing(UIUtility.DEFAULT_SCREEN, "LoginPanel") && !LoadingPanel.isLoading, 3000));
        Assert.Equal(Scene.LOGIN_ID, Scene.entry);
    }

    [Fact]
    public void AConfigThatDoesNotParseShowsTheLaunchErrorAlertInstead()
    {
        FreshGame.Reset("GameBootTests");
        GameConfig config = ((GameObject)Resources.Load("Boot/ConfigPrefab", typeof(GameObject))).GetComponent<GameConfig>();
        TextAsset configFile = config.ConfigFile;
        // TextAsset has no public constructor taking bytes, so the non-public one is called
        // through reflection, with JSON that breaks off inside the serverList array.
        config.ConfigFile = (TextAsset)typeof(TextAsset).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(byte[]) }, null)
            .Invoke(new object[] { Encoding.UTF8.GetBytes("{\"assetVersion\":{\"version\":\"1.0\"},\"serverList\":[") });
        try
        {
            GameLaunch launch = Launcher.Program.BuildBootScene();
            PlayerLoop.Run(100);

            // After 100 steps the config reports an invalid file, the alert shows the launch error
            // text, the tips stay on the network step, and Lua has not been started.
            Assert.Equal(GameConfig.ConfigErrorType.Err_invalid_gameconfig, GameConfig.Instance.errorType);
            Assert.Equal(GameLaunch.GetErrorText("ErrLaunchGame"), GameObject.Find("_Alert").GetComponent<UILabel>().text);
            Assert.Equal(launch.GetText("InitNet"), launch.updatePanel.lblTips.text);
            Assert.False(LuaSystem.IsInit());

            // the player's OK ends the launch there, before the update check
            GameObject.Find("_Alert/btnOK").SendMessage("OnClick");
            // 100 more steps after OK leave the tips and Lua as they were.
            PlayerLoop.Run(100);
            Assert.Equal(launch.GetText("InitNet"), launch.updatePanel.lblTips.text);
            Assert.False(LuaSystem.IsInit());
        }
        finally
        {
            // The prefab loaded from Resources is shared, so its config file is put back.
            config.ConfigFile = configFile;
        }
    }

    [Fact]
    public void PanelsOpenAndCloseAndTheMessageBoxAndAlertHandOnTheAnswer()
    {
        FreshGame.Reset("GameBootTests");
        Launcher.Program.BuildBootScene();
        Assert.True(PlayerLoop.RunUntil(() => UIUtility.IsPanelShowing(UIUtility.DEFAULT_SCREEN, "LoginPanel") && !LoadingPanel.isLoading, 3000));

        // The check after hiding comes after a single step, while showing the panel again is
        // waited for up to 300 steps.
        UIUtility.HidePanel(UIUtility.DEFAULT_SCREEN, "LoginPanel");
        PlayerLoop.Step();
        Assert.False(UIUtility.IsPanelShowing(UIUtility.DEFAULT_SCREEN, "LoginPanel"));
        UIUtility.ShowPanel(UIUtility.DEFAULT_SCREEN, "LoginPanel");
        Assert.True(PlayerLoop.RunUntil(() => UIUtility.IsPanelShowing(UIUtility.DEFAULT_SCREEN, "LoginPanel"), 300));

        int chosen = -1;
        // The alert coroutine runs on a new object's MessageCounter, and its callback stores the
        // chosen button.
        new GameObject("alert").AddComponent<MessageCounter>().StartCoroutine(GameLaunch.ShowMobileAlert(c => chosen = c, "", "Retry?", "OK", "Cancel"));
        PlayerLoop.Run(3);
        Assert.Equal(-1, chosen);
        // Clicking OK in the resident message box must hand 1 to the callback within 10 steps.
        GameObject.Find("_UIRoot/ResidentScreen/MessageBoxPanel/Box/btnOK").SendMessage("OnClick");
        Assert.True(PlayerLoop.RunUntil(() => chosen != -1, 10));
        Assert.Equal(1, chosen);
    }
}
