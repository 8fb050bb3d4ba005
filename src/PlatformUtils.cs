// The game's one door to the platform it runs on; on the desktop, the account and token come from the
// sign-in bridge QUICKSDKConnector as AndroidUtils takes them.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class PlatformUtils
{
    /// <summary>
    /// Numbered to match the ints that the Android and iOS layers return, since GetNetworkStatus
    /// casts those ints straight to this enum.
    /// </summary>
    public enum NetworkStatus
    {
        NotReachable = 0,
        ReachableViaWWAN = 1,
        ReachableViaLAN = 2,
    }

    const string DEVICE_ID_KEY = "DeviceID";

    /// <summary>
    /// Used only off Android and iOS: clipboard backs the clipboard calls, and account and token
    /// hold the last desktop login.
    /// </summary>
    static string clipboard = string.Empty;
    static string account = string.Empty;
    static string token = string.Empty;

    static bool IsAndroid
    {
        get { return Application.platform == RuntimePlatform.Android; }
    }

    static bool IsIOS
    {
        get { return Application.platform == RuntimePlatform.IPhonePlayer; }
    }

    public static bool IsMobilePlatform
    {
        get { return IsAndroid || IsIOS; }
    }

    public static bool CanUpgradeApp
    {
        get { return IsMobilePlatform; }
    }

    /// <summary>
    /// Android always asks AndroidUtils.instance; iOS answers true while IOSUtils.instance is null,
    /// as do all other platforms.
    /// </summary>
    public static bool isAllPluginReadied
    {
        get
        {
            if (IsAndroid) return AndroidUtils.instance.isAllPluginReadied;
            if (IsIOS && IOSUtils.instance != null) return IOSUtils.instance.isAllPluginReadied;
            return true;
        }
    }

    public static bool isLoginPluginReadied
    {
        get
        {
            if (IsAndroid) return AndroidUtils.instance.isLoginPluginReadied;
            if (IsIOS && IOSUtils.instance != null) return IOSUtils.instance.isLoginPluginReadied;
            return true;
        }
    }

    /// <summary>
    /// Only the mobile layers have plugins to set up; on other platforms this does nothing.
    /// </summary>
    public static void StartSetupPlugins()
    {
        if (IsAndroid) AndroidUtils.StartSetup();
        else if (IsIOS) IOSUtils.StartSetup();
    }

    public static void OnAppicationStart()
    {
        if (IsAndroid) AndroidUtils.OnAppicationStart();
        else if (IsIOS) IOSUtils.OnAppicationStart();
    }

    #region account
    public static void StartLogin()
    {
        if (IsAndroid) AndroidUtils.StartLogin();
        else if (IsIOS) IOSUtils.StartLogin();
        else
        {
            // The desktop login runs in place: account and token are read right after DoQUICKLogin
            // returns, so they hold whatever the connector reports at that moment.
            QUICKSDKConnector.DoQUICKLogin();
            account = QUICKSDKConnector.GetQUICKAccount();
            token = QUICKSDKConnector.GetQUICKToken();
        }
    }

    /// <summary>
    /// On iOS this gives string.Empty while IOSUtils.instance is null; off mobile it gives the
    /// value StartLogin stored.
    /// </summary>
    public static string GetAcountName()
    {
        if (IsAndroid) return AndroidUtils.instance.account;
        if (IsIOS) return IOSUtils.instance != null ? IOSUtils.instance.account : string.Empty;
        return account;
    }

    public static string GetToken()
    {
        if (IsAndroid) return AndroidUtils.instance.token;
        if (IsIOS) return IOSUtils.instance != null ? IOSUtils.instance.token : string.Empty;
        return token;
    }

    /// <summary>
    /// The desktop branch clears account and token together.
    /// </summary>
    public static void ClearAcountName()
    {
        if (IsAndroid) AndroidUtils.ClearAcountName();
        else if (IsIOS) IOSUtils.ClearAcountName();
        else
        {
            account = string.Empty;
            token = string.Empty;
        }
    }

    // The account qualified by the channel it came through, where there is one.
    public static string GetFullPlatformAccountName()
    {
        string channel = GetPlatformName();
        // For example channel "abc" and account "u1" give "abc_u1"; on desktop the channel is
        // empty, so the bare account is returned.
        return string.IsNullOrEmpty(channel) ? GetAcountName() : channel + "_" + GetAcountName();
    }

    public static string GetAccountUrlParam()
    {
        // The account is URL-escaped so characters such as spaces or & keep the query string
        // intact.
        return "uid=" + WWW.EscapeURL(GetAcountName());
    }

    public static string GetPlatformName()
    {
        if (IsAndroid) return AndroidUtils.GetYJChannelName();
        if (IsIOS) return IOSUtils.GetYJChannelName();
        return string.Empty;
    }

    /// <summary>
    /// The last branch runs off mobile and also on iOS while IOSUtils.instance is null.
    /// </summary>
    public static void LogoutSDK()
    {
        if (IsAndroid) AndroidUtils.instance.LogoutSDK();
        else if (IsIOS && IOSUtils.instance != null) IOSUtils.instance.LogoutSDK();
        else
        {
            QUICKSDKConnector.DoQUICKLogout();
            ClearAcountName();
        }
    }

    /// <summary>
    /// These four logins exist only on iOS and do nothing elsewhere.
    /// </summary>
    public static void LoginTencentSDK()
    {
        if (IsIOS && IOSUtils.instance != null) IOSUtils.instance.LoginTencentSDK();
    }

    public static void LoginWeChatSDK()
    {
        if (IsIOS && IOSUtils.instance != null) IOSUtils.instance.LoginWeChatSDK();
    }

    public static void LoginZJHYSDK(bool signOut)
    {
        if (IsIOS && IOSUtils.instance != null) IOSUtils.instance.LoginZJHYSDK(signOut);
    }

    public static void LoginGuestSDK()
    {
        if (IsIOS && IOSUtils.instance != null) IOSUtils.instance.LoginGuestSDK();
    }

    public static void OnMainPlayerLogin()
    {
        if (IsAndroid) AndroidUtils.instance.OnMainPlayerLogin();
        else if (IsIOS && IOSUtils.instance != null) IOSUtils.instance.OnMainPlayerLogin();
    }

    public static void OnMainPlayerLogout()
    {
        if (IsAndroid) AndroidUtils.instance.OnMainPlayerLogout();
        else if (IsIOS && IOSUtils.instance != null) IOSUtils.instance.OnMainPlayerLogout();
    }

    public static void OnUserUpdate()
    {
        if (IsAndroid) AndroidUtils.instance.OnUserUpdate();
        else if (IsIOS && IOSUtils.instance != null) IOSUtils.instance.OnUserUpdate();
    }

    public static void OnUserEnterServer()
    {
        if (IsAndroid) AndroidUtils.instance.OnUserEnterServer();
        else if (IsIOS && IOSUtils.instance != null) IOSUtils.instance.OnUserEnterServer();
    }

    /// <summary>
    /// Off mobile, and on iOS while IOSUtils.instance is null, nothing is charged and only a
    /// warning is logged.
    /// </summary>
    public static void Charge(int nMoney, string itemID, string itemName, string itemDesc)
    {
        if (IsAndroid) AndroidUtils.instance.Charge(nMoney, itemID, itemName, itemDesc);
        else if (IsIOS && IOSUtils.instance != null) IOSUtils.instance.Charge(nMoney, itemID, itemName, itemDesc);
        else Debug.LogWarning("No store on this platform; " + itemName + " (" + nMoney + ") was not charged.");
    }
    #endregion

    #region device
    public static NetworkStatus GetNetworkStatus()
    {
        // The platform's int is cast without a check, so it should be 0, 1 or 2 to name a member.
        if (IsAndroid) return (NetworkStatus)AndroidUtils.instance.GetNetworkStatus();
        if (IsIOS) return (NetworkStatus)IOSUtils.GetNetworkStatus();
        // Desktop is taken to be reachable via LAN.
        return NetworkStatus.ReachableViaLAN;
    }

    // In megabytes; -1 when unknown.
    public static int GetFreeSpace()
    {
        if (IsAndroid) return AndroidUtils.instance.GetFreeSpace();
        if (IsIOS) return IOSUtils.GetFreeSpace();
        try
        {
            // Free space of the drive holding persistentDataPath, in bytes divided by 1024 × 1024:
            // 5,368,709,120 bytes gives 5120; any exception from the path or DriveInfo returns -1.
            DriveInfo drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(Application.persistentDataPath)));
            return (int)(drive.AvailableFreeSpace / (1024 * 1024));
        }
        catch (Exception)
        {
            return -1;
        }
    }

    public static string GetPersistentPath()
    {
        if (IsAndroid) return AndroidUtils.instance.GetPersistentPath();
        if (IsIOS) return IOSUtils.instance != null ? IOSUtils.instance.GetPersistentPath() : string.Empty;
        return Application.persistentDataPath;
    }

    public static string GetDeviceModel()
    {
        if (IsAndroid) return AndroidUtils.instance.GetDeviceModel();
        if (IsIOS) return IOSUtils.GetDeviceModel();
        // Off mobile the operating system description string is returned as the model.
        return System.Runtime.InteropServices.RuntimeInformation.OSDescription;
    }

    public static string GetDeviceIDFA()
    {
        // Empty on every platform but iOS.
        return IsIOS ? IOSUtils.GetDeviceIDFA() : string.Empty;
    }

    // Off iOS, an id made on first use and kept in the player prefs.
    public static string GetDeviceID()
    {
        if (IsIOS) return IOSUtils.GetDeviceID();
        // The id persists only as long as the pref does; the N format gives 32 hex digits without
        // dashes.
        string id = PlayerPrefs.GetString(DEVICE_ID_KEY, string.Empty);
        if (string.IsNullOrEmpty(id))
        {
            id = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(DEVICE_ID_KEY, id);
        }
        return id;
    }

    public static string GetBundleId()
    {
        if (IsAndroid) return AndroidUtils.instance.GetBundleId();
        if (IsIOS) return IOSUtils.GetBundleId();
        // With no entry assembly the result is string.Empty.
        System.Reflection.Assembly entry = System.Reflection.Assembly.GetEntryAssembly();
        return entry != null ? entry.GetName().Name : string.Empty;
    }

    public static string GetClipboardText()
    {
        if (IsAndroid) return AndroidUtils.instance.GetClipboardText();
        if (IsIOS) return IOSUtils.instance != null ? IOSUtils.instance.GetClipboardText() : string.Empty;
        // The desktop clipboard is only this process's string, not the system clipboard.
        return clipboard;
    }

    public static void SetClipboardText(string text)
    {
        // Off mobile, and on iOS while IOSUtils.instance is null, the text goes into the
        // in-process string, with null stored as empty.
        if (IsAndroid) AndroidUtils.instance.SetClipboardText(text);
        else if (IsIOS && IOSUtils.instance != null) IOSUtils.instance.SetClipboardText(text);
        else clipboard = text ?? string.Empty;
    }

    // The platform's value of a setting by name; defaultValue when it has none.
    public static string GetServerConfig(string name, string key, string defaultValue)
    {
        // Only Android consults app meta data, by name; an empty meta value there, and every other
        // platform, yield defaultValue.
        if (IsAndroid)
        {
            string meta = AndroidUtils.instance._GetAppMeta(name);
            if (!string.IsNullOrEmpty(meta)) return meta;
        }
        return defaultValue;
    }

    /// <summary>
    /// A coroutine, so it does nothing until started with StartCoroutine; it yields until the WWW
    /// request finishes.
    /// </summary>
    public static IEnumerator DoRequestServer(string target, Action<string> onFinished)
    {
        WWW www = new WWW(target);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning("Request " + target + " failed: " + www.error);
        }
        if (onFinished != null)
        {
            // The callback runs whether or not the request failed, getting the response text on
            // success and string.Empty on error.
            onFinished(string.IsNullOrEmpty(www.error) ? www.text : string.Empty);
        }
    }
    #endregion

    #region application
    // The alert of this desktop while no message box panel is loaded: its text goes to the log and
    // its buttons, btnOK (1) and btnCancel (0), wait under _Alert for a tap.
    static void ShowDesktopAlert(string title, string msg, string ok, string cancel, Action<int> onCallback)
    {
        // The _Alert root carries the message label; its button children are built below it.
        GameObject alert = new GameObject("_Alert");
        alert.AddComponent<UILabel>().text = msg;
        // The ok button reports 1 when clicked.
        AddAlertButton(alert, "btnOK", ok, 1, onCallback);
        // Without cancel text only the ok button is built.
        if (!string.IsNullOrEmpty(cancel))
            AddAlertButton(alert, "btnCancel", cancel, 0, onCallback);
        // For example title "T", message "M", ok "OK" and no cancel log "Alert: T M [OK: click
        // _Alert/btnOK]".
        Debug.Log(string.Format("Alert: {0} {1} [{2}: click _Alert/btnOK]{3}", title, msg, ok, string.IsNullOrEmpty(cancel) ? string.Empty : " [" + cancel + ": click _Alert/btnCancel]"));
    }

    static void AddAlertButton(GameObject alert, string name, string text, int result, Action<int> onCallback)
    {
        GameObject button = new GameObject(name);
        button.transform.parent = alert.transform;
        button.AddComponent<UILabel>().text = text;
        // The click destroys the whole alert and then reports the result captured for this button,
        // so btnOK gives 1 and btnCancel 0.
        button.AddComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            GameObject.Destroy(alert);
            if (onCallback != null)
                onCallback(result);
        }));
    }

    // onCallback gets 1 for ok and 0 for cancel.
    public static void ShowAlert(string title, string msg, string ok, string cancel, Action<int> onCallback)
    {
        // On desktop the message box panel is used only when it is loaded in the resident screen;
        // otherwise ShowDesktopAlert builds its own alert.
        if (IsAndroid) AndroidUtils.instance.ShowAlert(title, msg, ok, cancel, onCallback);
        else if (IsIOS && IOSUtils.instance != null) IOSUtils.instance.ShowAlert(title, msg, ok, cancel, onCallback);
        else if (UIUtility.GetPanelGameObject(UIUtility.RESIDENT_SCREEN, "MessageBoxPanel") == null) ShowDesktopAlert(title, msg, ok, cancel, onCallback);
        else
        {
            // Empty cancel text selects an OK-only box; any result other than OK is reported as 0.
            MessageBoxPanel.Show(msg, title, string.IsNullOrEmpty(cancel) ? MessageBoxButtonTypes.OK : MessageBoxButtonTypes.OKCancel, (result) =>
            {
                if (onCallback != null)
                {
                    onCallback(result == MessageBoxResultTypes.OK ? 1 : 0);
                }
            });
        }
    }

    // Once confirmed, the downloaded assets are deleted, to be fetched again on the next start.
    public static void ShowRepairApplication()
    {
        ShowAlert(string.Empty, GameLaunch.GetErrorText("Repair"), GameLaunch.GetErrorText("OK"), GameLaunch.GetErrorText("Cancel"), (result) =>
        {
            // Only ok (1) goes on; cancel leaves the files in place.
            if (result != 1)
            {
                return;
            }
            if (Directory.Exists(GameAssetConfig.assetBundleRoot))
            {
                // The asset bundle folder is deleted recursively, then the application quits.
                Directory.Delete(GameAssetConfig.assetBundleRoot, true);
            }
            QuitApplication();
        });
    }

    // text is the request the caller shows; the platform only needs the url.
    public static void UpgradeApplication(string text, string url)
    {
        // Android hands the url to its own upgrade path; every other platform, iOS included, opens
        // it with Application.OpenURL.
        if (IsAndroid) AndroidUtils.instance.UpgradeApplication(url);
        else Application.OpenURL(url);
    }

    public static void OpenUrl(string url)
    {
        // Off mobile, and on iOS while IOSUtils.instance is null, the url opens through
        // Application.OpenURL.
        if (IsAndroid) AndroidUtils.instance.OpenUrl(url);
        else if (IsIOS && IOSUtils.instance != null) IOSUtils.instance.OpenUrl(url);
        else Application.OpenURL(url);
    }

    public static void QuitApplication()
    {
        if (IsAndroid) AndroidUtils.QuitApplication();
        else if (IsIOS) IOSUtils.QuitApplication();
        else Application.Quit();
    }

    /// <summary>
    /// Local notifications are scheduled only on iOS; these three calls do nothing elsewhere.
    /// </summary>
    public static void AddLocalNotiByDayTime(int day, int hour, int minute, string text)
    {
        if (IsIOS) IOSUtils.AddLocalNotiByDayTime(day, hour, minute, text);
    }

    public static void AddLocalNotiByDelayTime(int delayTime, string text)
    {
        if (IsIOS) IOSUtils.AddLocalNotiByDelayTime(delayTime, text);
    }

    public static void ClearLocalNoti()
    {
        if (IsIOS) IOSUtils.ClearLocalNoti();
    }
    #endregion

    #region analytics
    public static void InitTalkingData(string account)
    {
    }

    public static void AddTalkingLog(string name)
    {
    }

    /// <summary>
    /// These analytics events reach only the mobile layers.
    /// </summary>
    public static void SetTalkingAdChargeEvent(string roleId, string orderId, int num, string currencyType, string payType)
    {
        if (IsAndroid) AndroidUtils.SetTalkingAdChargeEvent(roleId, orderId, num, currencyType, payType);
        else if (IsIOS) IOSUtils.SetTalkingAdChargeEvent(roleId, orderId, num, currencyType, payType);
    }

    public static void SetTalkingAdEvent(int tag, string ex)
    {
        if (IsAndroid) AndroidUtils.SetTalkingAdEvent(tag, ex);
        else if (IsIOS) IOSUtils.SetTalkingAdEvent(tag, ex);
    }

    public static void SetOldPlayer()
    {
        if (IsAndroid) AndroidUtils.SetOldPlayer();
        else if (IsIOS) IOSUtils.SetOldPlayer();
    }

    public static void InitBaiduSDK(string channel, string version, string account)
    {
        if (IsAndroid) AndroidUtils.instance.InitBaiduSDK(channel, version, account);
        else if (IsIOS) IOSUtils.InitBaiduSDK(channel, version, account);
    }

    /// <summary>
    /// Account name, level and task logs are forwarded only on iOS.
    /// </summary>
    public static void SetAccountName(string name)
    {
        if (IsIOS) IOSUtils.SetAccountName(name);
    }

    public static void SetLevel(int level)
    {
        if (IsIOS) IOSUtils.SetLevel(level);
    }

    public static void StartTaskLog(string name)
    {
        if (IsIOS) IOSUtils.StartTaskLog(name);
    }

    public static void EndTaskLog(string name)
    {
        if (IsIOS) IOSUtils.EndTaskLog(name);
    }

    /// <summary>
    /// Tags go to the Android instance or the iOS static call; nothing happens on other platforms.
    /// </summary>
    public static void SetXGTag(string name, bool flag)
    {
        if (IsAndroid) AndroidUtils.instance.SetXGTag(name, flag);
        else if (IsIOS) IOSUtils.SetXGTag(name, flag);
    }
    #endregion
}
