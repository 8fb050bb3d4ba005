using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("PlayerLoop")]
public class InspectorLinkTests
{
    [Fact]
    public void ATapOnAnInstantiatedPanelReachesTheHandlerOfTheCopy()
    {
        string persistent = Path.Combine(Path.GetTempPath(), "GameInspectorLinkTests");
        if (Directory.Exists(persistent))
            Directory.Delete(persistent, true);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", persistent);
        PlayerLoop.Reset();
        MessageBoxPanel.Hide();
        Launcher.Program.BuildBootScene();
        Assert.True(PlayerLoop.RunUntil(() => UIUtility.IsPanelShowing(UIUtility.DEFAULT_SCREEN, "LoginPanel") && !LoadingPanel.isLoading, 3000));
        MessageBoxPanel.Hide();
        GameConfig.Instance.currentServer = null;
        PlayerLoop.Step();

        GameObject button = GameObject.Find("_UIRoot/DefaultScreen/LoginPanel/ThirdParty/LoginButton");
        button.SendMessage("OnClick");
        PlayerLoop.Step();

        // OnClickThirdPartyEnterGame asks for a server, and the link it came through is the shown copy's
        Assert.True(MessageBoxPanel.IsShowing());
        LoginPanel shown = button.GetComponentInParent<LoginPanel>();
        Assert.Equal(new EventDelegate(shown, "OnClickThirdPartyEnterGame"), button.GetComponent<UIButton>().onClick[0]);
    }
}
