/*
 * Loads and holds the game's startup configuration, then exposes the URLs and settings derived
 * from it. Awake runs first: it makes the first instance the singleton, picks the config URLs, and
 * sets up the asset-bundle paths and load modes. LoadGameConfig reads the JSON config, either
 * embedded or fetched through loadConfigFileFromWWW, parses it into gameConfigData and sets
 * IsInitComplete. requestServerList and CheckServerStatus then query the server-list endpoint
 * named in that config to fill serverListConfigData and currentServer. Failures record errorType
 * and errMessage through the LogError overloads instead of throwing, and ReCheckConfigVersion
 * later re-reads the config to spot version changes.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Responsible for the game cfg
/// </summary>
public class GameConfig : MonoBehaviour
{
    //channel type
    public enum ChannelType
    {
        /// <summary>
        /// Later members take consecutive values in declaration order. urlConfigParam sends the
        /// member name, not the number, as the platform parameter, so renaming a member changes
        /// what the server receives.
        /// </summary>
        Normal = 0,
        MIMU,
        HAIMA,
        XXSDK,
        XYSDK,
        KYSDK,
        PYWSDK,
        AISISDK,
        AIYYSDK,
        ITOOLSSDK,
        XIAOQISDK,
        SDK07073,
        YJ,
        ITUNES,
        ITUNES_1,
        ITUNES_2,
        ITUNES_3,
        ITUNES_4,
        ITUNES_5,
        ITUNES_6,
        ITUNES_7,
        ITUNES_8,
        ITUNES_9,
        ITUNES_10,
        ITUNES_11,
        ITUNES_12,
        ITUNES_13,
        ITUNES_14,
        ITUNES_15,
        ITUNES_16,
        ITUNES_17,
        ITUNES_18,
        ITUNES_19,
        ITUNES_20,
        LUOMAN,
        QIHU,
        UC,
        BAIDU,
        HUAWEI,
        XIAOMI,
        BANSHU,
        QUICKSDK,
        NormalTest,
        NormalTest_1,
        NormalTest_2,
        NormalTest_3,
        NormalTest_4,
        ITAIYINGLI_1,
        ITAIYINGLI_2,
        ITAIYINGLI_3,
        ITCHUANGXING_1,
        ITCHUANGXING_2,
        ITCHUANGXING_3,
        ITYOUMA_1,
        ITYOUMA_2,
        ITYOUMA_3,
        ITYOUMA_4,
        ITYOUMA_5,
        ITJITUO_1,
        ITJITUO_2,
        ITJVLI_1,
        ITJVLI_2,
        ITJVLI_3,
        ITBILING,
        BILING,
        ITBJZHIJIAN,
        YUWAN,
        BT_185RH,
        BT_185RH_FLY,
        BT_185RH_VIP,
        YJBT,
    }
    /// <summary>
    /// isPortrait and IsTcpJsonNet compare positions in this declaration order, so inserting or
    /// reordering members changes which game types they match. urlConfigParam also sends the name
    /// as the game parameter.
    /// </summary>
    public enum GameType
    {
        CJYX_1,
        CJYX_2,
        HANGHAI,
        GUAJI_FZYX,
        GUAJI_MHYX,
        GUAJI_LMSHZ,
        TIANTI,
        PKGlory,
        PD_JianZhaoJingShu,
        NewComer,
        GVE,
        GUAJI,
    }
    /// <summary>
    /// Awake maps each mode to a GameAssetConfig load type. Every mode except WwwAssetbundles
    /// forces AssetbundleUpdateMode to Never.
    /// </summary>
    public enum ResourceMode
    {
        LocalResources = 0,
        LocalAssetbundles = 1,
        WwwAssetbundles = 2,
    }

    /// <summary>
    /// For entries in appVersion, CheckAndUpdateApplication uses url as a format string with the
    /// numeric version as {0}. For assetVersion, calalogUrlInServer appends version plus ".xml" to
    /// url.
    /// </summary>
    [Serializable]
    public class VersionConfigData
    {
        public string version;
        public string url;

        public bool isValid
        {
            get {
                return !string.IsNullOrEmpty(version) && !string.IsNullOrEmpty(url);
            }
        }
    }
    [Serializable]
    public class ServerConfigData
    {
        public string id;
        public string version;
        public string name;
        public string url;
        public byte status;
        public string openAt;
        public string chatServer;
        public string token;
        public string uploadServer;
        public string areaName;
        public string areaFlag;
        public byte isnew;
        public bool isValid
        {
            get {
                return !string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(url);
            }
        }
        
    }
    /// <summary>
    /// appVersion is keyed by the name of Application.platform. serverList is the base URL that
    /// requestServerList and CheckServerStatus query.
    /// </summary>
    [Serializable]
    public class GameConfigData
    {
        public string channelId;
        public Dictionary<string,VersionConfigData> appVersion;
        public VersionConfigData assetVersion;
        public string noticeServer;
        public string serverList;
        public string login;
        public string itunesFlag;
        public string minAssetVersion;
        
    }
    /// <summary>
    /// The list setter keeps serverList, a lookup by id, in step with the list, so assign a new
    /// list rather than editing the old one in place.
    /// </summary>
    public class ServerListConfigData
    {
        public List<string> recommond;
        public Dictionary<string,ServerConfigData> serverList = new Dictionary<string,ServerConfigData>();
    
        private List<ServerConfigData> _list;
        public List<ServerConfigData> list
        {
            get { return _list; }
            set
            {
                _list = value;
                // The lookup is cleared first, so assigning null leaves an empty dictionary
                // instead of stale entries.
                serverList.Clear();
                if(value == null)
                    return;

                foreach(var item in value)
                {
                    // Dictionary.Add throws on a duplicate id, which aborts the assignment partway
                    // with the lookup half filled.
                    serverList.Add(item.id, item);
                }

            }
        }

    }

    public enum ConfigMode
    {
        LocalConfigText = 0,    //will using embedded GameConfig text
        WwwConfigFile = 1,      //Gameconfig text will load by www
    }
    /// <summary>
    /// The same file name is combined with both the local bundle root and the streaming URL to
    /// locate the catalog.
    /// </summary>
    public const string calalogNameInLocal = "assets.xml";
    public enum ConfigErrorType
    {
        NoErr = 0,
        Err_Other,
        Err_invalid_gameconfig_url,
        Err_invalid_gameconfig,
        Err_invalid_network,
    }

    private static GameConfig s_instance;
    /// <summary>
    /// Awake sets this from the first instance, and later instances destroy themselves, so it stays
    /// null until Awake has run.
    /// </summary>
    public static GameConfig Instance {
        get { return s_instance; }
        protected set { s_instance = value; }
    }

    public GameConfigData gameConfigData { get; private set;}
    public VersionConfigData currentAppVersion { get; private set;}
    public ServerListConfigData serverListConfigData { get; private set; }
    public GameType gameType = GameType.CJYX_2;
    /// <summary>
    /// Compared against the server's app version in CheckAndUpdateApplication and sent as the
    /// version query parameter.
    /// </summary>
    public float AppVersion = 1.0f;
    public string sAppVersion = "1.0";
    public string GameServerUrl
    {
        // Returns an empty string, not null, when no server is chosen, so callers can concatenate
        // without checking.
        get { return currentServer != null ? string.Format("http://{0}", currentServer.url) : string.Empty; }
    }
    /// <summary>
    /// loadConfigFileFromWWW tries these in order. Awake replaces the inspector value with two
    /// entries when the platform supplies a GameConfigUrlType.
    /// </summary>
    public string[] ConfigFileUrl = new string[] { string.Empty };

    public ChannelType channelType = ChannelType.Normal;
    public ConfigMode ConfigLoadMode = ConfigMode.LocalConfigText;
    public ResourceMode ResourceLoadMode = ResourceMode.LocalResources;
    public bool ReleaseFullPackageByZip = false;
    /// <summary>
    /// Awake may overwrite this with Never, depending on ResourceLoadMode, before copying it to
    /// GameAssetConfig.UpdateTypes.
    /// </summary>
    [HideInInspector]   public GameAssetConfig.AssetbundleUpdateTypes AssetbundleUpdateMode = GameAssetConfig.AssetbundleUpdateTypes.Never;

    [HideInInspector]   public TextAsset ConfigFile;
    [HideInInspector]   public GameObject AssetUpdaterPrefab;
    [HideInInspector]   public string appointAssetBundleRoot = "/sdcard/fy/assetbundles";
    /// <summary>
    /// Raw config text from the last load. loadConfigFileFromWWW empties it before each fetch, so
    /// it stays empty after a failed fetch.
    /// </summary>
    string txtGameConfigJson = string.Empty;
    [HideInInspector]   public bool isAppointAssetbundlePath = false;
    public bool IsInitComplete { get; private set; }

    public ServerConfigData currentServer;
    public string streamingUrl
    {
        get
        {
            // Path.Combine joins the data path and "!/assets/" into a URL that points inside the
            // package archive.
            return System.IO.Path.Combine("jar:File://" + Application.dataPath, "!/assets/");
        }
    }

	public string streamingAssetsUrl
	{
		get { 
			// Reads the singleton rather than this instance, so it needs Instance to be set, which
			// Awake does before using it.
			if(Instance.ReleaseFullPackageByZip == false)
			{
                return streamingUrl + "assets_android/";
            }
			return streamingUrl; 
		}
	}

    /// <summary>
    /// Makes StartReCheckConfigVersion skip its first call.
    /// </summary>
    static bool isFirstTime = true;


    //==========================================================================
    // Writable Directory
    //==========================================================================
    public static string writablePath
    {
        get
        {
            // Falls back to the platform helper's persistent path when Unity reports an empty one.
            // Either way the result ends in the "fy/" subfolder.
            if (string.IsNullOrEmpty(Application.persistentDataPath))
                return System.IO.Path.Combine(PlatformUtils.GetPersistentPath(), "fy/");
            return System.IO.Path.Combine(Application.persistentDataPath, "fy/");
        }
    }

    //==========================================================================
    // ASSET CONFIGURE URLS
    //==========================================================================
    public string calalogUrlInServer
    {
        // With assetVersion.url "base" and version "12", this gives "base/12.xml". LoadGameConfig
        // trims trailing slashes from url, so exactly one separator is added. It needs
        // gameConfigData to be loaded.
        get { return System.IO.Path.Combine(gameConfigData.assetVersion.url + "/", gameConfigData.assetVersion.version + ".xml"); }
    }
    public string calalogPathInLocal
    {
        get { return System.IO.Path.Combine(GameAssetConfig.assetBundleRoot, GameConfig.calalogNameInLocal); }
    }
    public string calalogUrlInLocal
    {
        // Prefixes the local catalog path with a file URL scheme so it can be loaded as a URL.
        get { return "file:///" + calalogPathInLocal; }
    }
    public string calalogUrlInStreaming
    {
        get { return System.IO.Path.Combine(streamingUrl, GameConfig.calalogNameInLocal); }
    }


    //==========================================================================
    // Accessor
    //==========================================================================
    public bool EnableAssetPreUpdate
    {
        // Pre-update applies only when bundles come over the network; Awake forces Never for the
        // other modes.
        get { return ResourceLoadMode == GameConfig.ResourceMode.WwwAssetbundles && AssetbundleUpdateMode == GameAssetConfig.AssetbundleUpdateTypes.Pre; }
    }

    public string GetGameConfigText()
    {
        // Prefers the exact text that was loaded; it re-serializes gameConfigData only when no
        // text is kept, and returns an empty string when neither exists.
        if (!string.IsNullOrEmpty(txtGameConfigJson))
            return txtGameConfigJson;
        if (gameConfigData != null)
            return JsonHelper.ToJson(gameConfigData);
        return string.Empty;
    }

    public string GetCurrentServerText()
    {
        if (currentServer != null)
            return JsonHelper.ToJson(currentServer);
        return string.Empty;
    }

    //==========================================================================
    // NetWork config wrap
    //==========================================================================

    public string errMessage
    {
        get;
        private set;
    }

    public ConfigErrorType errorType
    {
        get;
        private set;
    }

    void ClearError()
    {
        errorType = ConfigErrorType.NoErr;
        errMessage = string.Empty;
    }

    /// <summary>
    /// Writes to the log only, without touching errorType or errMessage. ReCheckConfigVersion uses
    /// it so a background check leaves the startup error state alone.
    /// </summary>
    void DoLogError(ConfigErrorType err , string errMsg, bool isWarning = false)
    {
        if (isWarning)
            Debug.LogWarning(string.Format("Error >> GameConfig Err:{0},Detail:{1} ", err, errMsg));
        else
            Debug.LogError(string.Format("Error >> GameConfig Err:{0},Detail:{1} ", err, errMsg));
    }

    void LogError(ConfigErrorType err, bool isWarning = false)
    {
        // For Err_Other this overload keeps the current errMessage; other codes replace it with
        // the enum name.
        if (err != ConfigErrorType.Err_Other)
            errMessage = err.ToString();
        errorType = err;
        DoLogError(errorType, errMessage, isWarning);
    }

    void LogError(ConfigErrorType err, string errMsg, bool isWarning = false)
    {
        errorType = err;
        errMessage = errMsg;
        DoLogError(errorType, errMessage, isWarning);
    }

    /// <summary>
    /// Free-text errors are always recorded as Err_Other.
    /// </summary>
    void LogError(string err, bool isWarning = false)
    {
        LogError(ConfigErrorType.Err_Other, err, isWarning);
    }


    /// <summary>
    /// Runs once per instance. A duplicate instance is destroyed before any setup. Leaving the
    /// component disabled at the end stops Update, and with it GameAsset.Update.
    /// </summary>
    private void Awake()
    {
        GameObject.DontDestroyOnLoad(this);

        // When the platform supplies a URL type, the two-entry URL list built here replaces
        // whatever was set in the inspector.
        var urlType = PlatformUtils.GetServerConfig("GameConfigUrlType", string.Empty, string.Empty);
        if (!string.IsNullOrEmpty(urlType))
        {
            ConfigFileUrl = new string[2];
            if (urlType == "android2t1")
            {
                ConfigFileUrl[0] = "https://primary1.config.example/game/android/gameconfig.php";
                ConfigFileUrl[1] = "https://primary1b.config.example/game/android/gameconfig.php";
            }
            else if (urlType == "hualu2")
            {
                ConfigFileUrl[0] = "https://region2.config.example/game/android/gameconfig.php";
                ConfigFileUrl[1] = "https://region2b.config.example/game/android/gameconfig.php";
            }
            else if (urlType == "android2t2")
            {
                ConfigFileUrl[0] = "https://primary2.config.example/game/android/gameconfig.php";
                ConfigFileUrl[1] = "https://primary2b.config.example/game/android/gameconfig.php";
            }
            else
            {
                // Any other type string is inserted into the host name of both URLs, with "2"
                // added for the second one.
                ConfigFileUrl[0] = string.Format("https://{0}.config.example/game/android/gameconfig.php", urlType);
                ConfigFileUrl[1] = string.Format("https://{0}2.config.example/game/android/gameconfig.php", urlType);
            }
        }

        // The URL selection above still runs on a duplicate instance before this check destroys
        // it.
        if (GameConfig.Instance != null)
        {
            GameObject.Destroy(gameObject);
            return;
        }

        GameConfig.Instance = this;
        IsInitComplete = false;

        ClearError();

        // Initializes the asset system before the checks below, which may still disable this
        // component.
        GameAsset.Init();

        bool initState = true;

        // Config mode
        if (ConfigLoadMode == ConfigMode.LocalConfigText)
        {
            // In local mode a missing config only logs and does not clear initState.
            // LoadGameConfig would then fail when it reads ConfigFile.text.
            if (ConfigFile == null || string.IsNullOrEmpty(ConfigFile.text))
            {
                LogError(" Invalid Local Config File In Prefab! ");
            }
        }

        if (ConfigLoadMode == ConfigMode.WwwConfigFile)
        {
            if (ConfigFileUrl == null || ConfigFileUrl.Length == 0)
            {
                LogError("Invalid Config File Urls In Prefab! ");
                initState = false;
            }
        }

        // In network mode the embedded config is not needed, so the asset is unloaded and the
        // field cleared. Switching back to local mode afterwards would find ConfigFile null.
        if (initState && ConfigLoadMode == ConfigMode.WwwConfigFile && ConfigFile != null )
        {
            Resources.UnloadAsset(ConfigFile);
            ConfigFile = null;
        }

        // Asset mode
        if (isAppointAssetbundlePath)
        {
            // An appointed root skips setting assetZipRoot, which is assigned only in the default
            // branch.
            GameAssetConfig.assetBundleRoot = appointAssetBundleRoot;
        }
        else
        {
            GameAssetConfig.assetBundleRoot = System.IO.Path.Combine(writablePath, "assetbundles");
            GameAssetConfig.assetZipRoot = GameAssetConfig.assetBundleRoot + "/";
        }

        // The Lua root is always under writablePath, even when an appointed bundle root is used.
        GameAssetConfig.assetLuaRoot = System.IO.Path.Combine(writablePath, "assetbundles/lua");

        GameAssetConfig.assetBundleStreamingRoot = streamingAssetsUrl;

        // Each resource mode picks a bundle load type. Only WwwAssetbundles keeps the inspector
        // update mode; the others force Never.
        if (ResourceLoadMode == ResourceMode.LocalAssetbundles)
        {
            GameAssetConfig.AssetBundleLoadType = GameAssetConfig.AssetBundleLoadTypes.File;
            AssetbundleUpdateMode = GameAssetConfig.AssetbundleUpdateTypes.Never;
        }
        else if (ResourceLoadMode == ResourceMode.WwwAssetbundles)
        {
            GameAssetConfig.AssetBundleLoadType = GameAssetConfig.AssetBundleLoadTypes.WWW;
        }
        else
        {
            AssetbundleUpdateMode = GameAssetConfig.AssetbundleUpdateTypes.Never;
            GameAssetConfig.AssetBundleLoadType = GameAssetConfig.AssetBundleLoadTypes.Resource;
        }

        // Copied after the overrides above, so GameAssetConfig sees the final update mode.
        GameAssetConfig.UpdateTypes = AssetbundleUpdateMode;

        // Any bundle-based mode needs the updater prefab. Without it an error is logged and the
        // component ends disabled.
        if (ResourceLoadMode != ResourceMode.LocalResources)
        {
            if (AssetUpdaterPrefab == null)
            {
                LogError("Invalid Asset Updater Prefab !!");
                initState = false;
            }
            else
            {
                GameObject go = GameObject.Instantiate(AssetUpdaterPrefab) as GameObject;
                go.name = "_AssetUpdater";
                GameObject.Destroy(AssetUpdaterPrefab);
            }
        }
        
        // Disabling the component stops Update, so GameAsset.Update no longer runs each frame.
        enabled = initState;
    }

    void Update()
    {
        GameAsset.Update();
    }

    /// <summary>
    /// Waits one frame at a time until the platform reports that all plugins are ready, with no
    /// time limit.
    /// </summary>
    public IEnumerator InitPlatform()
    {
        PlatformUtils.StartSetupPlugins();
        while (!PlatformUtils.isAllPluginReadied)
            yield return null;
		
        yield break;
    }

    /// <summary>
    /// Fetches the config text into txtGameConfigJson. Each URL gets up to tryTimes attempts. A
    /// timeout moves to the next attempt on the same URL, while an HTTP error or an empty body
    /// moves on to the next URL. The first non-empty body ends the whole coroutine. If every
    /// attempt fails, txtGameConfigJson stays empty.
    /// </summary>
    IEnumerator loadConfigFileFromWWW(float timeOut, int tryTimes, bool reportError = true)
    {
        txtGameConfigJson = string.Empty;
        // Sets a floor of one second, so a zero or negative timeout still allows a request to run.
        timeOut = Mathf.Max(1f, timeOut);

        foreach (var url in ConfigFileUrl)
        {
            for (int i = 0; i < tryTimes; i++)
            {
                // urlConfigParam contains the current tick count, so each attempt requests a
                // different URL.
                string urladdr = url + "?" + urlConfigParam;
                Debug.Log(string.Format("Try Connect to {0} at {1} times !!", urladdr, i));

                WWW w3 = new WWW(urladdr);
                bool isFailed = false;
                float fTimeOut = timeOut;

                while (!w3.isDone)
                {
                    // The budget is reduced by frame time after each yield. With 4 seconds and
                    // frames of about 0.1 seconds, the request is abandoned after roughly 40
                    // frames.
                    if (fTimeOut < 0f)
                    {
                        isFailed = true;
                        if (reportError)
                            LogError(ConfigErrorType.Err_invalid_gameconfig_url, "TimeisOut", true);
                        break;
                    }

                    yield return null;
                    fTimeOut -= Time.deltaTime;
                }

                if (isFailed)
                {
                    w3.Dispose();
                    // Moves to the next attempt on the same URL; the loop counter still advances.
                    continue;
                }

                if(!string.IsNullOrEmpty(w3.error))
                {
                    if (reportError)
                        LogError(ConfigErrorType.Err_invalid_gameconfig_url, w3.error);
                    w3.Dispose();
                    // An HTTP error skips the remaining attempts for this URL and moves on to the
                    // next one.
                    break;
                }

                // This branch logs even when reportError is false.
                if (w3.bytes == null || w3.bytes.Length == 0)
                {
                    LogError(ConfigErrorType.Err_invalid_gameconfig_url, "w3.bytes is null or length is zero");
                    w3.Dispose();
                    break;
                }

                // A success clears any error that earlier failed attempts recorded.
                ClearError();
                txtGameConfigJson = Encoding.UTF8.GetString(w3.bytes);

                w3.Dispose();
                yield break;
            }
        }
    }

    /// <summary>
    /// Must complete before InitAssetsCatalog and the server-list calls. IsInitComplete becomes
    /// true only when every step succeeds; any failure stops early, leaving the error in errorType
    /// and errMessage.
    /// </summary>
    public IEnumerator LoadGameConfig()
    {
        ClearError();
        txtGameConfigJson = string.Empty;
        gameConfigData = null;

        if (ConfigLoadMode == ConfigMode.LocalConfigText)
        {
            // Needs ConfigFile to be non-null, which holds only in local mode because Awake
            // releases it in network mode.
            txtGameConfigJson = ConfigFile.text;
        }
        else if (ConfigLoadMode == ConfigMode.WwwConfigFile)
        {
            // Four seconds and three attempts per URL, so with two URLs a fully failing fetch can
            // take about 24 seconds.
            yield return StartCoroutine(loadConfigFileFromWWW(4f, 3));

            if (string.IsNullOrEmpty(txtGameConfigJson))
            {
                // Uses the overload that sets errMessage to the enum name, as a warning.
                LogError(ConfigErrorType.Err_invalid_gameconfig_url, true);
                yield break;
            }

            txtGameConfigJson = JsonHelper.TrimJson(txtGameConfigJson);
        }

        Debug.Log(txtGameConfigJson);
        // A quick text check before parsing: the text must look like a JSON object and mention
        // both required keys.
        if (!txtGameConfigJson.StartsWith("{") || !txtGameConfigJson.Contains("assetVersion") || (!txtGameConfigJson.Contains("serverList")))
        {
            // The alert coroutine is awaited before the error is recorded.
            yield return StartCoroutine(GameLaunch.ShowMobileAlert(null , string.Empty , GameLaunch.GetErrorText("ErrConnectHTTP") , GameLaunch.GetErrorText("Retry")));
            LogError(ConfigErrorType.Err_invalid_gameconfig,"Error ConfigFile Data:" + txtGameConfigJson);
            yield break;
        }

        try
        {
            gameConfigData = JsonHelper.ToObject<GameConfigData>(txtGameConfigJson, false);
            if (gameConfigData == null)
                throw new Exception("Error Json Format ...");

            // Removes any trailing slashes, so "base//" becomes "base" and calalogUrlInServer adds
            // a single separator.
            gameConfigData.assetVersion.url = gameConfigData.assetVersion.url.TrimEnd('/');
        }
        catch (Exception ex)
        {
            LogError(ConfigErrorType.Err_invalid_gameconfig, "Can't Parse JsonStruct From ConfigFile ! " + ex.ToString());
            yield break;
        }

        try
        {
            // On non-mobile platforms currentAppVersion is left unset, and
            // CheckAndUpdateApplication relies on it.
            if(PlatformUtils.IsMobilePlatform)
            {
                if (gameConfigData.appVersion == null || gameConfigData.appVersion.Count == 0)
                {
                    throw new System.Exception("GameConfig Error : Can not read 'appVersion' From ConfigFile ! ");
                }
                VersionConfigData data = null;
                // The key is the name of Application.platform. A missing key or an entry without
                // both version and url counts as a parse error.
                if (!gameConfigData.appVersion.TryGetValue(Application.platform.ToString(), out data) || !data.isValid)
                {
                    throw new System.Exception("GameConfig Error : Can not read 'appVersion' From ConfigFile with platform: " + Application.platform.ToString());
                }
                currentAppVersion = data;
            }
        }
        catch (Exception ex)
        {
            LogError(ConfigErrorType.Err_invalid_gameconfig, "Can't Parse JsonStruct From ConfigFile ! " + ex.ToString());
            yield break;
        }


        // If GameAssetConfig cannot initialize, IsInitComplete stays false and this coroutine ends
        // without recording an error of its own.
        if (!GameAssetConfig.Init())
        {
            yield break;
        }

        IsInitComplete = true;

        yield return null;
    }

    /// <summary>
    /// Only checks that LoadGameConfig has finished and records an error if it has not. errMessage
    /// is reset to null first, not to an empty string.
    /// </summary>
    public IEnumerator InitAssetsCatalog()
    {
        errMessage = null;
        if (!IsInitComplete)
        {
            LogError("Call StartGameConfig First!!!");
            yield break;
        }
    }


    /// <summary>
    /// The first call, and any call made before an instance exists, only clears the flag. Later
    /// calls start ReCheckConfigVersion on the singleton.
    /// </summary>
    public static void StartReCheckConfigVersion()
    {
        if (GameConfig.Instance == null || isFirstTime) {
            isFirstTime = false;
            return;
        }

        (GameConfig.Instance as GameConfig).StartCoroutine( (GameConfig.Instance as GameConfig).ReCheckConfigVersion());
    }

    /// <summary>
    /// Re-reads and parses the config the same way LoadGameConfig does, but logs only through
    /// DoLogError, so errorType and errMessage keep their values. If the app or asset version
    /// entries differ from the loaded ones, it shows an alert whose callback quits the application.
    /// </summary>
    public IEnumerator ReCheckConfigVersion()
    {
        string txt = string.Empty;
        GameConfigData gameConfigDataNew = null;
        if (ConfigLoadMode == ConfigMode.LocalConfigText)
        {
            txt = ConfigFile.text;
        }
        else if (ConfigLoadMode == ConfigMode.WwwConfigFile)
        {
            // reportError is false, so a timeout or HTTP error leaves the error state untouched.
            yield return StartCoroutine(loadConfigFileFromWWW(4f , 3 , false));
            // The fetch also writes txtGameConfigJson, so the stored text is emptied or replaced
            // even if the checks below fail.
            txt = txtGameConfigJson;
                
            if (string.IsNullOrEmpty(txt))
            {
                DoLogError(ConfigErrorType.Err_invalid_gameconfig_url , string.Empty , true);
                yield break;
            }

            txt = JsonHelper.TrimJson(txt);
        }

        Debug.Log(txt);
        if (!txt.StartsWith("{") || !txt.Contains("assetVersion") || (!txt.Contains("serverList")))
        {
            yield return StartCoroutine(GameLaunch.ShowMobileAlert(null , string.Empty , GameLaunch.GetErrorText("ErrConnectHTTP") , GameLaunch.GetErrorText("Retry")));
            DoLogError(ConfigErrorType.Err_invalid_gameconfig,"Error ConfigFile Data:" + txt);
            yield break;
        }
        try
        {
            gameConfigDataNew = JsonHelper.ToObject<GameConfigData>(txt, false);
            if (gameConfigDataNew == null)
                throw new Exception("Error Json Format ...");

            gameConfigDataNew.assetVersion.url = gameConfigDataNew.assetVersion.url.TrimEnd('/');
            // Compares the serialized JSON of the appVersion and assetVersion fields, so any
            // change in version or url in either one triggers the alert.
            if((JsonHelper.ToJson(gameConfigDataNew.appVersion) != JsonHelper.ToJson(gameConfigData.appVersion))
                ||(JsonHelper.ToJson(gameConfigDataNew.assetVersion) != JsonHelper.ToJson(gameConfigData.assetVersion)))
            {
                GameProcedure.Instance().StartCoroutine(GameLaunch.ShowMobileAlert(
                    delegate (int result1)
                    {
                        Application.Quit();
                    }
                    , GameLaunch.GetErrorText("OnFindUpdateVersionTitle")
                    , GameLaunch.GetErrorText("OnFindUpdateVersionMsg")
                    , GameLaunch.GetErrorText("OK")
                    , string.Empty
                    , true
                ));
                
            }
            // The new data replaces the old one even while the quit alert is showing.
            gameConfigData = gameConfigDataNew;
            txtGameConfigJson = txt;
        }
        catch (Exception ex)
        {
            DoLogError(ConfigErrorType.Err_invalid_gameconfig, "Can't Parse JsonStruct From ConfigFile ! " + ex.ToString());
            yield break;
        }

        try
        {
            if (PlatformUtils.IsMobilePlatform)
            {
                if (gameConfigData.appVersion == null || gameConfigData.appVersion.Count == 0)
                {
                    throw new System.Exception("GameConfig Error : Can not read 'appVersion' From ConfigFile ! ");
                }
                VersionConfigData data = null;
                if (!gameConfigData.appVersion.TryGetValue(Application.platform.ToString(), out data) || !data.isValid)
                {
                    throw new System.Exception("GameConfig Error : Can not read 'appVersion' From ConfigFile with platform: " + Application.platform.ToString());
                }
                currentAppVersion = data;
            }
        }
        catch (Exception ex)
        {
            DoLogError(ConfigErrorType.Err_invalid_gameconfig, "Can't Parse JsonStruct From ConfigFile ! " + ex.ToString());
        }


    }


    /// <summary>
    /// Returns false when the app cannot or need not be upgraded, and true otherwise, including
    /// when GameLaunch is missing or the version fails to parse. Needs currentAppVersion, which
    /// LoadGameConfig sets on mobile.
    /// </summary>
    public bool CheckAndUpdateApplication()
    {
        ClearError();
        if (!PlatformUtils.CanUpgradeApp)
            return false;

        GameLaunch gameLaunch = FindObjectOfType<GameLaunch>();
        if (gameLaunch == null)
            return true;

        float versionCode = 0f;
        if (!float.TryParse(currentAppVersion.version, out versionCode))
        {
            LogError("Error GameConfigData .... version code is a float number");
            return true;
        }

        // With AppVersion 1.0 and a server version of "1.2", 1.2 > 1.0, so the upgrade runs; a
        // server version of "1.0" returns false.
        if (versionCode <= AppVersion)
            return false;

        // On a mobile data connection the upgrade starts only from the confirmation alert's
        // callback. On other connections it starts at once.
        if (PlatformUtils.GetNetworkStatus() == PlatformUtils.NetworkStatus.ReachableViaWWAN)
        {
            PlatformUtils.ShowAlert(string.Empty, GameLaunch.GetErrorText("DownloadAppOn3G"),
                gameLaunch.updatePanel.GetLocalText(UpdatePanel.LocalText.Yes, new string[0]), string.Empty,
                (int res) =>
                {
                    // With url "base/game_{0}.apk" and versionCode 1.2, this gives
                    // "base/game_1.2.apk".
                    string apkUrlInServer = string.Format(currentAppVersion.url, versionCode);
                    PlatformUtils.UpgradeApplication(gameLaunch.updatePanel.GetLocalText(UpdatePanel.LocalText.App_Upgrade_Request, new string[] { versionCode.ToString() }), apkUrlInServer);
                }
            );
        }
        else
        {
            string apkUrlInServer = string.Format(currentAppVersion.url, versionCode);
            PlatformUtils.UpgradeApplication(gameLaunch.updatePanel.GetLocalText(UpdatePanel.LocalText.App_Upgrade_Request, new string[] { versionCode.ToString() }), apkUrlInServer);
        }

        return true;
    }

    /// <summary>
    /// Parses a server JSON string with LitJson and makes it current. It returns early when there
    /// is no instance or the string is empty. update also refreshes the login panel if one exists.
    /// </summary>
    public static void SetCurrentServer(string currentServerStr, bool update = false)
    {
        if (GameConfig.Instance == null || string.IsNullOrEmpty(currentServerStr))
            return;

        var server = LitJson.JsonMapper.ToObject<ServerConfigData>(currentServerStr);

        SetCurrentServer(server);

        if (update && LoginPanel.Instance != null)
        {
            LoginPanel.Instance.ShowCurServerData(server);
        }

    }

    public static void SetCurrentServer(ServerConfigData currentServer)
    {
        if (GameConfig.Instance == null)
            return;

        GameConfig.Instance.currentServer = currentServer;
        // Also passes the server's url to LuaHelp, so the two stay in step; a null server throws
        // here.
        LuaHelp.serverUrl = currentServer.url;
    }

    public static void SetServerList(string text)
    {
        if (GameConfig.Instance != null && !string.IsNullOrEmpty(text))
        {
            // Replaces the whole list without sorting, unlike requestServerList.
            GameConfig.Instance.serverListConfigData = JsonHelper.ToObject<ServerListConfigData>(text, true);
        }
    }

    public void InitServerList(Action<bool> onResult)
    {
        StartCoroutine(requestServerList(onResult));
    }

    public IEnumerator requestServerList(Action<bool> onResult)
    {
        // id -1 asks the endpoint for the full list; the other parameters identify the device and
        // account.
        string strURL = string.Format("{0}?id={1}&{2}&{3}", GameConfig.Instance.gameConfigData.serverList, -1, urlConfigParam, PlatformUtils.GetAccountUrlParam());

        WWW w3 = new WWW(strURL);
        float requestTimer = 0f;
        while (!w3.isDone)
        {
            requestTimer += Time.deltaTime;
            // The wait panel appears only after the request has taken at least one second. The
            // loop has no timeout.
            if (!UIUtility.IsPanelShowing(UIUtility.RESERVED_SCREEN, "WaitPanel") && requestTimer >= 1.0f)
            {
                UIUtility.ShowPanel(UIUtility.RESERVED_SCREEN, "WaitPanel");
            }
            yield return null;
        }

        // Hides the panel on every exit path, including errors.
        if (UIUtility.IsPanelShowing(UIUtility.RESERVED_SCREEN, "WaitPanel"))
        {
            UIUtility.HidePanel(UIUtility.RESERVED_SCREEN, "WaitPanel");
        }

        if (!string.IsNullOrEmpty(w3.error))
        {
            w3.Dispose();
            onResult(false);
            yield break;
        }

        serverListConfigData = JsonHelper.ToObject<ServerListConfigData>(w3.text, true);
        // The comparer returns -1 when left's id is larger, so servers sort by descending id: ids
        // 3, 10, 7 become 10, 7, 3. An id that is not an integer throws from int.Parse.
        serverListConfigData.list.Sort((left, right) =>
        {
            return int.Parse(left.id) >= int.Parse(right.id) ? int.Parse(left.id) == int.Parse(right.id) ? 0 : -1 : 1;
        });
        // Recommended ids are sorted the same way, from highest to lowest.
        serverListConfigData.recommond.Sort((left, right) =>
        {
            return int.Parse(left) >= int.Parse(right) ? int.Parse(left) == int.Parse(right) ? 0 : -1 : 1;
        });
        w3.Dispose();
        // Waits one frame before reporting success.
        yield return null;
        onResult(true);
    }

    /// <summary>
    /// Re-queries the current server by id and replaces currentServer with the response. It reports
    /// false on an HTTP error or when the server is not yet open or is under maintenance. Needs
    /// currentServer and gameConfigData to be set.
    /// </summary>
    public IEnumerator CheckServerStatus(Action<bool> onResult)
    {
        string strURL = string.Format("{0}?id={1}&{2}&{3}", GameConfig.Instance.gameConfigData.serverList, currentServer.id, urlConfigParam, PlatformUtils.GetAccountUrlParam());
        WWW w3 = new WWW(strURL);
        float requestTimer = 0f;
        while (!w3.isDone)
        {
            requestTimer += Time.deltaTime;
            if (!UIUtility.IsPanelShowing(UIUtility.RESERVED_SCREEN, "WaitPanel") && requestTimer >= 1.0f)
            {
                UIUtility.ShowPanel(UIUtility.RESERVED_SCREEN, "WaitPanel");
            }
            yield return null;
        }

        if (UIUtility.IsPanelShowing(UIUtility.RESERVED_SCREEN, "WaitPanel"))
        {
            UIUtility.HidePanel(UIUtility.RESERVED_SCREEN, "WaitPanel");
        }

        if (!string.IsNullOrEmpty(w3.error))
        {
            w3.Dispose();
            onResult(false);
            yield break;
        }

        currentServer = JsonHelper.ToObject<ServerConfigData>(w3.text, true);
        w3.Dispose();
        yield return null;
        // Compares the raw byte with the first two ServerStatus values, 0 and 1.
        if (currentServer.status == (byte)ServerStatus.UnOpend || currentServer.status == (byte)ServerStatus.Maintenance)
        {
            onResult(false);
            yield break;
        }

        onResult(true);
    }

    /// <summary>
    /// Values run 0 through 4 in declaration order, matching the byte in ServerConfigData.status.
    /// </summary>
    public enum ServerStatus
    {
        UnOpend,  //还没开启
        Maintenance,  //维护
        Normal,  //正常
        Busy,  //繁忙
        Glamor, //火爆状态
    }
    //是不是竖屏
    public bool isPortrait
    {
        // True for the three game types from GUAJI_FZYX through GUAJI_LMSHZ, which sit at
        // positions 3 to 5.
        get { return (int)gameType >= (int)GameType.GUAJI_FZYX && (int)gameType <= (int)GameType.GUAJI_LMSHZ; }
    }
    //是不是竖屏
    public static bool IsPortraitScreen
    {
        get {
              return (Instance != null) && Instance.isPortrait;
        }
    }
    public static bool IsTcpJsonNet
    {
        get {
              // True for positions 2 to 5, HANGHAI through GUAJI_LMSHZ.
              return (Instance != null) && ((int)Instance.gameType >= (int)GameType.HANGHAI && (int)Instance.gameType <= (int)GameType.GUAJI_LMSHZ);
        }
    }
    //是不是普通账号
    public bool isNormalAccountLogin 
    {
        // True for the Normal channel, the five NormalTest channels and BANSHU.
        get { return channelType == ChannelType.BANSHU || channelType == ChannelType.Normal || channelType == ChannelType.NormalTest || channelType == ChannelType.NormalTest_1 || channelType == ChannelType.NormalTest_2 || channelType == ChannelType.NormalTest_3 || channelType == ChannelType.NormalTest_4; }
    }
    //是否要审核样式
    public bool isCheckStyle
    {
        // Needs gameConfigData; anything other than exactly "1", including null, counts as true.
        get { return gameConfigData.itunesFlag != "1"; }
    }
    
    public string chargeConfigParam
    {
        get 
        {
            // Returns an empty string when there is no main player, so the other fields are never
            // read then.
            if (Player.mainPlayer == null) 
                return string.Empty;

            // Joins five fields with "|": server id, player id, full account name, the area flag
            // of the current server (empty if none) and bundle id.
            return string.Format("{0}|{1}|{2}|{3}|{4}",
                                Player.mainPlayer.idServer.ToString(),
                                Player.mainPlayer.pid.ToString(),
                                PlatformUtils.GetFullPlatformAccountName(),
                                currentServer != null ? currentServer.areaFlag : string.Empty,
                                LuaHelp.BundleId);
        }
    }

    public string urlConfigParam
    {
        get
        {
            // The system parameter is always "android", whatever the real platform is.
            string sPlatform = "android";
            // channelType and gameType are sent by name. The x parameter is the current tick
            // count, so every call produces a different query string.
            return string.Format("platform={0}&game={1}&version={2}&system={3}&imei={4}&devicemodel={5}&deviceidfa={6}&x={7}&bundleid={8}",
                                channelType,
                                gameType,
                                AppVersion,
                                sPlatform,
                                LuaHelp.DeviceID,
                                WWW.EscapeURL(LuaHelp.DeviceModel),
                                WWW.EscapeURL(LuaHelp.DeviceIDFA),
                                System.DateTime.Now.Ticks.ToString(),
                                WWW.EscapeURL(LuaHelp.BundleId));
        }
    }

}
