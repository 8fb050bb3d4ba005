/*
 * Boots to the login panel with no server chosen and no message box, taps the third-party login
 * button, and checks that its click delegate points at the LoginPanel found above that button.
 */
using System;
using UnityEngine;
using Xunit;

[Collection("PlayerLoop")]
public class InspectorLinkTests
{
    [Fact]
    public void ATapOnAnInstantiatedPanelReachesTheHandlerOfTheCopy()
    {
        FreshGame.ToLoginPanel("GameInspectorLinkTests");
        MessageBoxPanel.Hide();
        // With no current server, the tap takes the path that asks for one.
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
