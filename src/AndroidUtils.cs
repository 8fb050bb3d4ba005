/*
 * Bridges the game to Android native code. The instance property lazily builds one game object
 * that persists across scenes and hosts this component. Its Awake caches the current activity,
 * registers the object's name with it and initializes the helper Java class. Start runs Setup,
 * which initializes QUICKSDKConnector and then raises the readiness flags. StartLogin later runs a
 * coroutine that polls the connector each frame until both account and token are filled. The other
 * methods forward payments, player data, alerts, clipboard and device queries to the activity, the
 * helper class or the connector.
 */
using UnityEngine;
using System;
using System.Collections;

public class AndroidUtils : MonoBehaviour
{
	/// <summary>
	/// Assigned by the instance getter only after AddComponent returns, and Awake has already run
	/// by then, so the first component's Awake sees null and performs the native setup.
	/// </summary>
	private static AndroidUtils _instance = null;
	private static AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	/// <summary>
	/// Stays null if the helper class cannot be loaded in Awake; the clipboard methods then return
	/// an empty string or do nothing.
	/// </summary>
	private static AndroidJavaClass jcUtils = null;
	/// <summary>
	/// Cached activity shared by most native calls; several methods re-read currentActivity first
	/// so they address the activity current at that moment.
	/// </summary>
	private static AndroidJavaObject activity = null;
	
	/// <summary>
	/// Reading instance creates the component on the first call. Unity then runs Start on a later
	/// frame, which launches Setup because the flag is false. Returns at once if the component
	/// already exists.
	/// </summary>
	public static void StartSetup()
	{
		if (_instance != null)
			return;
		
        instance.isAllPluginReadied = false;
	}
	
	/// <summary>
	/// On any platform other than Android this returns null and creates nothing.
	/// </summary>
	public static AndroidUtils instance
	{
        get
        {
            if (Application.platform != RuntimePlatform.Android)
                return null;

            if (_instance == null)
            {
                GameObject go = new GameObject("AndroidUtils");
                _instance = go.AddComponent<AndroidUtils>();
                DontDestroyOnLoad(go);
            }

            return _instance;
        }
	}
	
	void Awake()
	{
		// A component added while one already exists skips native registration and leaves the
		// cached activity untouched.
		if (_instance != null)
		{
			return;		
		}

		activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// Gives the activity this object's name so native code can address callbacks such as
		// OnAlertCallback and OnLogin37Wan to this component.
		activity.Call("SetPluginObjectName", this.name);

        // A failure to load or initialize the helper class is only logged, and the rest of the
        // bridge keeps working without it.
        try
        {
            jcUtils = new AndroidJavaClass("com.galvitix.utils.AndroidUtils");

            if (jcUtils != null)
            {
                jcUtils.CallStatic("Init", activity);
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.ToString());
        }
	}

	void Start()
	{
		if (!this.isAllPluginReadied)
		{
			StartCoroutine(this.Setup());
		}
	}
	
	public bool isAllPluginReadied { get; private set; }
	public bool isLoginPluginReadied { get; private set; }


    /// <summary>
    /// LoginSDK_Init must finish before isAllPluginReadied turns true, so callers can poll that
    /// flag to know the connector is usable.
    /// </summary>
    IEnumerator Setup()
    {
		this.isLoginPluginReadied = false;
		
		yield return StartCoroutine(this.LoginSDK_Init());

        while (!isLoginPluginReadied)
        {
			yield return null;
        }

        this.isAllPluginReadied = true;

        StartCoroutine(InitJPush());
    }

    /// <summary>
    /// Does nothing if the component was never created, and it does not create one.
    /// </summary>
    public static void ClearAcountName()
    {
        if (_instance == null)
            return;

        _instance.account = string.Empty;
        _instance.token = string.Empty;
    }

    /// <summary>
    /// Runs the login on the shared component; isLoginPluginReadied reads false until the account
    /// and token arrive.
    /// </summary>
    public static void StartLogin()
    {
        instance.StartCoroutine(instance.DoStartLogin());
    }

    /// <summary>
    /// Filled by LoginSDK_Open from the connector, and cleared on init, at each login start and by
    /// ClearAcountName.
    /// </summary>
    public string account = string.Empty;
    public string token = string.Empty;

    string _GetToken()
    {
        return activity.Call<string>("GetToken");
    }

    string _GetAccountName()
    {
        return activity.Call<string>("GetAccount");
    }

    bool _IsUnityTop()
    {
        return activity.Call<bool>("_IsUnityTop");
    }

    public string _GetAppMeta(string name)
    {
        return activity.Call<string>("_GetAppMeta", name);
    }

	IEnumerator DoStartLogin()
	{
        // Reset first so that waiting code treats the login as in progress until LoginSDK_Open
        // sets the flag back to true.
        this.isLoginPluginReadied = false;

        yield return StartCoroutine(this.LoginSDK_Open());

        while (!isLoginPluginReadied)
        {
            yield return null;
		}
	}
	
	/// <summary>
	/// Attaches the connector to the GameProcedure object, requests initialization and then yields
	/// frame by frame, with no timeout, until QUICKSDKConnector.isInited turns true.
	/// </summary>
	IEnumerator LoginSDK_Init()
	{
		account = string.Empty;
		token = string.Empty;
		
        GameProcedure.Instance().gameObject.AddComponent<QUICKSDKConnector>();

		QUICKSDKConnector.DoQUICKInit();
		
		while (!QUICKSDKConnector.isInited)
		{
			yield return null;
		}
		
		isLoginPluginReadied = true;

		yield break;
    }

    IEnumerator LoginSDK_Open()
    {
        account = string.Empty;
        token = string.Empty;

        // Waits for init in case a login is requested before Setup has finished.
        while (!QUICKSDKConnector.isInited)
        {
            yield return null;
        }

        QUICKSDKConnector.DoQUICKLogin();

        // Polls every frame after the login request. The loop exits once both values differ from
        // the empty string, so a null from either getter also ends it.
        while (account == string.Empty || token == string.Empty)
        {
            account = QUICKSDKConnector.GetQUICKAccount();
            token = QUICKSDKConnector.GetQUICKToken();
            yield return null;
        }

        isLoginPluginReadied = true;

        yield break;
    }

    public void Charge(int nMoney, string itemID, string itemName, string itemDesc)
    {
        // Only itemName and nMoney reach the connector, together with the configured charge
        // parameter; itemID and itemDesc go unused.
        QUICKSDKConnector.DoQUICKCharge(itemName, nMoney, GameConfig.Instance.chargeConfigParam);

        Debug.LogWarning("charge" + nMoney.ToString() + "," + itemName + "," + GameConfig.Instance.chargeConfigParam);
    }

    public void OnLogout(string s)
    {
        Scene.OnSDKLogOut();
    }

    public void OpenUrl(string url)
    {
        Application.OpenURL(url);
        return;
    }

    /// <summary>
    /// The callback is held in a single field, so a second ShowAlert before the first answer
    /// replaces it. The last argument names the method that receives the result.
    /// </summary>
    public void ShowAlert(string title, string msg, string ok, string cancel, Action<int> onCallback)
    {
        actAlertDelegate = onCallback;
        activity.Call("ShowAlert", title, msg, ok, cancel, "OnAlertCallback");
    }

    public void UpgradeApplication(string apkUrl)
    {
        activity.Call("UpgradeApplication", apkUrl);
    }

    public Action<bool> onPlayBackgroundMusic;


    public void PlayVideo(string path)
    {
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("SetPluginObjectName", this.name);
    }

    private Action<int> actAlertDelegate;

    /// <summary>
    /// Maps the native result to an int: "1" gives 1, and any other string, including null, gives
    /// 0.
    /// </summary>
    void OnAlertCallback(string result)
    {
        Debug.Log("Plugin Native Callback >>> " + result);
        if (actAlertDelegate != null)
            actAlertDelegate(result == "1" ? 1 : 0);
    }

    public int GetNetworkStatus()
    {
        return activity.Call<int>("CheckNetworkStatus");
    }

    public void InitBaiduSDK(string channel, string version, string account)
    {
        activity.Call("InitBaiduSDK", channel);
    }

    public void SetXGTag(string name, bool flag)
    {
        activity.Call("SetXGTag", name, flag);
    }

    #region Talking Data Ad Track
    public static void SetTalkingAdChargeEvent(string roleId, string orderId, int num, string currencyType, string payType)
    {
    }

    public static void SetTalkingAdEvent(int tag, string ex)
    {
    }

    public static void SetOldPlayer()
    {
    }
    #endregion

    public static void QuitApplication()
    {
        QUICKSDKConnector.DoQUICKSDKExit();
    }

    public string GetDeviceModel()
    {
        return activity.Call<string>("GetDeviceModel");
    }

    /// <summary>
    /// Asks the application context for the package name; the using block releases the Java context
    /// reference. Any exception is logged and yields an empty string.
    /// </summary>
    public string GetBundleId()
    {
        try
        {
            activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            using (AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext"))
            {
                string id = context.Call<string>("getPackageName");
                return id;
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

        return string.Empty;
    }

    /// <summary>
    /// Prefers the ClientChId entry from the app metadata. When that entry is null or empty, the
    /// channel name comes from QUICKSDKConnector instead.
    /// </summary>
    public static string GetYJChannelName()
    {
        string result = instance._GetAppMeta("ClientChId");

        if (!string.IsNullOrEmpty(result))
        {
            return result;
        }
        
        return QUICKSDKConnector.GetQUICKChannelName();
    }

    public int GetFreeSpace()
    {
        return (int)activity.CallStatic<long>("getAvailableExternalMemorySize");
    }
    
    public string GetPersistentPath()
    {
        return activity.Call<string>("getPersistentPath");
    }

    public string GetClipboardText()
    {
        if (jcUtils != null)
        {
            return jcUtils.CallStatic<string>("GetClipboardText");
        }

        return string.Empty;
    }

    public void SetClipboardText(string text)
    {
        if (jcUtils != null)
        {
            jcUtils.CallStatic("SetClipboardText", text);
        }
    }
    
    public void OnMainPlayerLogin()
    {
    }

    public void OnMainPlayerLogout()
    {
    }

    public void LogoutSDK()
    {
        QUICKSDKConnector.DoQUICKLogout();
    }
    
    public static void OnAppicationStart()
    {

    }

    /// <summary>
    /// Sends the player's level, VIP level, nickname, pid, server id, server name and creation
    /// time, all as strings. Does nothing until a main player exists.
    /// </summary>
    public void OnUserUpdate()
    {
        if (Player.mainPlayer != null)
        {
            int level = Player.mainPlayer.level;

            QUICKSDKConnector.UpdateUserData
            (
                level.ToString(),
                Player.mainPlayer.vipLevel.ToString(),
                Player.mainPlayer.nickname,
                Player.mainPlayer.pid.ToString(),
                Player.mainPlayer.idServer.ToString(),
                GameConfig.Instance.currentServer.name,
                Player.mainPlayer.createTime
            );


        }
    }

    /// <summary>
    /// Sends the same fields as OnUserUpdate, reported to the connector as a server entry.
    /// </summary>
    public void OnUserEnterServer()
    {
        if (Player.mainPlayer != null)
        {
            int level = Player.mainPlayer.level;

            QUICKSDKConnector.OnUserEnterServer
            (
                level.ToString(),
                Player.mainPlayer.vipLevel.ToString(),
                Player.mainPlayer.nickname,
                Player.mainPlayer.pid.ToString(),
                Player.mainPlayer.idServer.ToString(),
                GameConfig.Instance.currentServer.name,
                Player.mainPlayer.createTime
            );


        }
    }
    
    public void SDKExit()
    {
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("SdkExit");
    }

    public void SdkSetExtendData(string info1, string info2)
    {
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("SdkSetExtendData", info1, info2);
    }

    public void SdkSubmitExtendData()
    {    
        if ( Player.mainPlayer != null )
        {
            activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // The arguments are matched by position against the native method: diamond count, an
            // empty string, then the same player fields that OnUserUpdate sends.
            activity.Call("SdkSubmitExtendData", 
                        Player.mainPlayer.diamond.ToString(),
                        string.Empty,
                        Player.mainPlayer.level.ToString(),
                        Player.mainPlayer.vipLevel.ToString(),
                        Player.mainPlayer.nickname,
                        Player.mainPlayer.pid.ToString(),
                        Player.mainPlayer.idServer.ToString(),
                        GameConfig.Instance.currentServer.name,
                        Player.mainPlayer.createTime);
        }
    }
    
    public void LoginTo37Wan(Action<string> onLogon)
    {
        // Stored before the native login call; OnLogin37Wan hands the received token to it.
        on37WanLogon = onLogon;
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("Login37Wan");
    }

    public void LogoutFrom37Wan()
    {
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("Logout37Wan");
    }
    
    Action<string> on37WanLogon;

    /// <summary>
    /// Fires the callback once and then clears it, so a repeated native call without a new
    /// LoginTo37Wan is ignored.
    /// </summary>
    void OnLogin37Wan(string token)
    {
        if (on37WanLogon != null)
            on37WanLogon(token);
        on37WanLogon = null;
    }
    
    /// <summary>
    /// Yields each frame until a main player exists, then ends without doing anything further.
    /// </summary>
    IEnumerator InitJPush()
    {
        while (Player.mainPlayer == null)
            yield return null;
    }
}
