using System;
using System.IO;
using UnityEngine;
using Xunit;

// A fresh install started as the Launcher starts it: its own saved-data folder, an empty scene, no message box, and
// the state a new process begins with (no scene entered, no fight paused).
static class FreshGame
{
    public static void Reset(string name)
    {
        string persistent = Path.Combine(Path.GetTempPath(), name);
        if (Directory.Exists(persistent))
            Directory.Delete(persistent, true);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", persistent);
        PlayerLoop.Reset();
        MessageBoxPanel.Hide();
        Scene.entry = 0;
        FightMgr.pause = false;
    }

    // booted to the login scene with its panel up
    public static void ToLoginPanel(string name)
    {
        Reset(name);
        Launcher.Program.BuildBootScene();
        Assert.True(PlayerLoop.RunUntil(() => UIUtility.IsPanelShowing(UIUtility.DEFAULT_SCREEN, "LoginPanel") && !LoadingPanel.isLoading, 3000));
    }
}
