// Stand-in for the QuickSDK sign-in and billing bridge: the bridge initializes, but no account is ever signed in and every charge is refused unpaid.
using UnityEngine;

public class QUICKSDKConnector : MonoBehaviour
{
    public static bool isInited;

    public static void DoQUICKInit()
    {
        isInited = true;
    }

    // Sign-in is not available here: the account and token stay empty, as before a user signs in.
    public static void DoQUICKLogin()
    {
        Debug.LogWarning("QuickSDK: sign-in is not available; no account is signed in.");
    }

    public static string GetQUICKAccount()
    {
        return string.Empty;
    }

    public static string GetQUICKToken()
    {
        return string.Empty;
    }

    public static void DoQUICKLogout()
    {
    }

    // Billing is not available here: nothing is charged and no payment is reported.
    public static void DoQUICKCharge(string itemName, int money, string param)
    {
        Debug.LogWarning("QuickSDK: payment is not available; " + itemName + " (" + money + ") was not charged.");
    }

    public static string GetQUICKChannelName()
    {
        return string.Empty;
    }

    public static void UpdateUserData(string level, string vipLevel, string nickname, string pid, string serverId, string serverName, string createTime)
    {
    }

    public static void OnUserEnterServer(string level, string vipLevel, string nickname, string pid, string serverId, string serverName, string createTime)
    {
    }

    // The SDK's exit ends the application.
    public static void DoQUICKSDKExit()
    {
        Application.Quit();
    }
}
