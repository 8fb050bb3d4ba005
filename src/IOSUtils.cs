/*
 * Gives iOS builds the same calls the Android bridge offers, but nearly every member is empty or
 * returns a fixed value such as an empty string, 0, -1 or false. The setup and login coroutines
 * end at once. LoginSDK_Init and LoginSDK_Open clear account and token and then mark the login
 * ready immediately. The only computed results are a charge identifier built from a money amount
 * and a host string with a fixed suffix. The static provider flags record which login was chosen
 * last.
 */
using UnityEngine;
using System.Collections;
using System;

public class IOSUtils : MonoBehaviour
{
    /// <summary>
    /// Awake assigns this field; until then instance yields null and ClearAcountName
    /// returns without doing anything.
    /// </summary>
    private static IOSUtils _instance;

    public string account = string.Empty;
    public string token = string.Empty;
    private Action<int> actAlertDelegate;
    /// <summary>
    /// Provider flags, changed in this class only by LoginTencentSDK.
    /// </summary>
    public static bool bTencentSDK = false;
    public static bool bWeChatSDK = false;
    public static bool bZJHYSDK = false;
    public static bool bGuestLogin = false;
    public static bool bBindLogin = false;


    public static void StartSetup()
    {
        if (_instance != null)
            return;

        GameObject go = new GameObject("IOSUtils");
        go.AddComponent<IOSUtils>();
        DontDestroyOnLoad(go);
        _instance.isAllPluginReadied = false;
    }

    /// <summary>
    /// Off iOS this returns null; otherwise it returns the stored field without creating a
    /// component.
    /// </summary>
    public static IOSUtils instance
    {
        get
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer)
                return null;

            return _instance;
        }
    }

    public static void AddLocalNotiByDayTime(int day, int hour, int minute, string text)
    {

    }

    public static void AddLocalNotiByDelayTime(int delayTime, string text)
    {

    }

    public static void ClearLocalNoti()
    {

    }

    public bool isAllPluginReadied { get; private set; }
    public bool isLoginPluginReadied { get; private set; }

    void Awake()
    {
        if (_instance != null)
        {
            return;
        }
        _instance = this;
    }

    public void OpenUrl(string url)
    {
        return;
    }

    void Start()
    {
        if (!this.isAllPluginReadied)
        {
            StartCoroutine(this.Setup());
        }
    }

    IEnumerator Setup()
    {
        yield break;
    }

    public static void ClearAcountName()
    {
        if (_instance == null)
            return;

        _instance.account = string.Empty;
        _instance.token = string.Empty;
    }

    public static void StartLogin()
    {
        instance.StartCoroutine(instance.DoStartLogin());
    }
    
    IEnumerator DoStartLogin()
    {
        yield break;
    }

    public void OnMainPlayerLogin()
    {

    }

    public void OnMainPlayerLogout()
    {

    }

    public void LogoutSDK()
    {

    }

    /// <summary>
    /// Only stores the callback; it runs when OnAlertCallback is invoked, which maps "1" to 1 and
    /// everything else to 0.
    /// </summary>
    public void ShowAlert(string title, string msg, string ok, string cancel, Action<int> onCallback)
    {
        actAlertDelegate = onCallback;
    }

    void OnAlertCallback(string result)
    {
        Debug.Log("Plugin Native Callback >>> " + result);
        if (actAlertDelegate != null)
            actAlertDelegate(result == "1" ? 1 : 0);
    }

    public void GTSDK_Start(string playerId, string nickname, int roomid, int sex012)
    {
    }

    IEnumerator XGSDK_Init()
    {
        yield break;
    }

    /// <summary>
    /// Reports ready in the same frame, so code waiting on isLoginPluginReadied continues at once.
    /// </summary>
    IEnumerator LoginSDK_Init()
    {
        account = string.Empty;
        token = string.Empty;

        this.isLoginPluginReadied = true;
        yield break;
    }

    IEnumerator LoginSDK_Open()
    {
        account = string.Empty;
        token = string.Empty;

        isLoginPluginReadied = true;
        yield break;
    }

    public static void OnAppicationStart()
    {

    }

    public void OnUserUpdate()
    {

    }

    public void OnUserEnterServer()
    {

    }

    public void Charge(int nMoney, string itemID, string itemName, string itemDesc)
    {
       
        Debug.LogWarning("charge" + nMoney.ToString() + "," + itemName + "," + GameConfig.Instance.chargeConfigParam);
    }

    public void ChargeToServer(string identifier, string receipt)
    {
    }

    /// <summary>
    /// Removes every "yuan1" from the id and parses the rest. For example, "6yuan1" parses to 6,
    /// and the int overload rebuilds "6yuan1". A non-numeric id such as "abc" fails to parse and
    /// returns "abc" plus the empty result for 0, so it comes back unchanged.
    /// </summary>
    public static string GetItunesChargeId(string moneyId)
    {
        int nMoney = 0;

        if (int.TryParse(moneyId.Replace("yuan1", string.Empty), out nMoney))
        {
            return GetItunesChargeId(nMoney);
        }
        return moneyId + GetItunesChargeId(0);
    }


    /// <summary>
    /// Writes the amount followed by "yuan1" and an empty suffix, so 30 becomes "30yuan1". Zero or
    /// a negative amount returns an empty string.
    /// </summary>
    public static string GetItunesChargeId(int nMoney = 0)
    {
        string format = "{0}yuan1{1}";
        string isGuest = string.Empty;

        if (nMoney > 0)
            return string.Format(format, nMoney, isGuest);

        return isGuest;
    }

    public static int GetNetworkStatus()
    {
        return 0;
    }

    public static string GetDeviceModel()
    {
        return string.Empty;
    }

    /// <summary>
    /// Performs no lookup and only appends the suffix, so a host h becomes "h&amp;&amp;ipv4".
    /// </summary>
    public static string GetIPv6(string mHost)
    {
        return mHost + "&&ipv4";
    }

    public static string GetDeviceID()
    {
        return string.Empty;
    }

    public static string GetDeviceIDFA()
    {
        return string.Empty;
    }

    public static string GetBundleId()
    {
        return string.Empty;
    }

    public static string GetYJChannelName()
    {
        return string.Empty;
    }

    public static int GetFreeSpace()
    {
        return -1;
    }
    
    public string GetPersistentPath()
    {
        return string.Empty;
    }

    /// <summary>
    /// Clears the login values, marks Tencent as the chosen provider and turns the WeChat and ZJHY
    /// flags off.
    /// </summary>
    public void LoginTencentSDK()
    {
        account = string.Empty;
        token = string.Empty;

        bTencentSDK = true;
        bWeChatSDK = false;
        bZJHYSDK = false;
    }

    /// <summary>
    /// Clears account and token only; the provider flags keep their values.
    /// </summary>
    public void LoginWeChatSDK()
    {
        account = string.Empty;
        token = string.Empty;
    }

    public void LoginZJHYSDK(bool signOut = true)
    {
        account = string.Empty;
        token = string.Empty;
    }

    public void LoginGuestSDK()
    {
        account = string.Empty;
        token = string.Empty;
    }

    public void LoginBind()
    {
        account = string.Empty;
        token = string.Empty;
    }

    public static bool IsTencentInstalled()
    {
        return false;
    }

    public static bool IsWeChatInstalled()
    {
        return false;
    }

    public static void InitBaiduSDK(string channel, string version, string account)
    {
    }

    public static void SetAccountName(string name)
    {
    }

    public static void SetLevel(int level)
    {
    }

    public static void StartTaskLog(string name)
    {
    }

    public static void EndTaskLog(string name)
    {
    }

    public static void SetXGTag(string name, bool flag)
    {
    }

    public static void SetTalkingAdChargeEvent(string roleId, string orderId, int num, string currencyType, string payType)
    {
    }

    public static void SetTalkingAdEvent(int tag, string ex)
    {
    }

    public static void SetOldPlayer()
    {
    }

    /// <summary>
    /// Quits through Unity directly, whereas the Android bridge asks the connector to exit.
    /// </summary>
    public static void QuitApplication()
    {
        Application.Quit();
    }
    
    public string GetClipboardText()
    {
        return string.Empty;
    }

    public void SetClipboardText(string text)
    {
    }
}
