// Stand-in for the QuickSDK sign-in and billing bridge. A login signs in at once the account that the setting
// QUICKSDK_ACCOUNT (an environment variable; "player" when unset) names, with a token made for that login; a logout
// signs it out. Every charge is refused unpaid.
using System;
using UnityEngine;

public class QUICKSDKConnector : MonoBehaviour
{
    public static bool isInited;

    public static void DoQUICKInit()
    {
        isInited = true;
    }

    static string account = string.Empty;
    static string token = string.Empty;

    public static void DoQUICKLogin()
    {
        account = Environment.GetEnvironmentVariable("QUICKSDK_ACCOUNT");
        if (string.IsNullOrEmpty(account))
            account = "player";
        token = Guid.NewGuid().ToString("N");
        Debug.Log("QuickSDK: signed in " + account);
    }

    public static string GetQUICKAccount()
    {
        return account;
    }

    public static string GetQUICKToken()
    {
        return token;
    }

    public static void DoQUICKLogout()
    {
        account = string.Empty;
        token = string.Empty;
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
