/*
 * Resets the client to a logged-out state when the login scene starts and shows the post and login
 * panels, hiding both again on destroy.
 */
using UnityEngine;

public class LoginScript : MonoBehaviour 
{
	void Start () 
    {
        PostPanel.Clear();
        GameSetting.Init();
        PlatformUtils.ClearAcountName();
        UIUtility.ShowPanel("PostPanel");
        LoginPanel.ShowWithStyle(LoginPanel.PanelStyle.ThirdParty);
        GameClient.isLogin = false;
        LogoutProcess();
    }

    void OnDestroy()
    {
        UIUtility.HidePanel("PostPanel");
        UIUtility.HidePanel("LoginPanel");
    }

    void LogoutProcess()
    {
        PlayerUtility.LogoutMainPlayer();
    }
}
