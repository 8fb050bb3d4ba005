/*
 * Boots the game. Awake reads the memory size and message tables and creates the config, system
 * and UI root objects. Then the Start coroutine runs the launch steps strictly in order: it waits
 * for the network, loads remote config, unpacks bundled assets, runs the asset update with retry
 * prompts, loads the catalog, shared data and data sets, waits for the UI layer, and opens the
 * login scene before destroying itself. Text lookups fall back to the key, and ShowMobileAlert
 * turns a native alert into a coroutine that ends once the user picks a button.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameLaunch : MonoBehaviour
{
    const string BuglyAppIDForiOS = "YOUR_BUGLY_APP_ID_IOS";
    const string BuglyAppIDForAndroid = "YOUR_BUGLY_APP_ID_ANDROID";
    public UpdatePanel updatePanel { get; private set; }
    public GameObject ConfigPrefab;
    public GameObject SystemPrefab;
    public GameObject UIRootPrefab;
    public string SharedData;
    public string[] DataSets;
    public TextAsset txtErrorMessage;
    public TextAsset txtMessage;
    /// <summary>
    /// Key-to-text tables filled once in Awake from the two text assets. A table stays null when
    /// its asset is not assigned.
    /// </summary>
    static Dictionary<string, string> errorMsgTable;
    static Dictionary<string, string> msgTable;

    /// <summary>
    /// Returns the key itself when the table is missing or lacks the key. TryGetValue sets text to
    /// null on a miss, so the key must be returned explicitly.
    /// </summary>
    public static string GetErrorText(string key)
    {
        if (errorMsgTable == null) return key;

        string text = key;
        if (errorMsgTable.TryGetValue(key, out text))
            return text;
        return key;
    }

    /// <summary>
    /// Same fallback as GetErrorText, but it reads msgTable.
    /// </summary>
    public string GetText(string key)
    {
        if (msgTable == null) return key;

        string text = key;
        if (msgTable.TryGetValue(key, out text))
            return text;
        return key;
    }

    void OnDestroy()
    {
        updatePanel = null;
    }

    void Awake()
    {
        // show memory info
        DateTime starttime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        Debug.Log(starttime.Ticks.ToString() + "memorysize:" + SystemInfo.systemMemorySize + "MB");

        //1G以下机型
        if (SystemInfo.systemMemorySize < 1025)
        {
            AssetBundleLoader.CacheDepth = 15;
            AssetBundleLoader.CacheHighDepth = 10;
            AssetBundleLoader.CachePreLoaderDepth = 10;
        }     

        // A fixed step of about 1/30 s, so physics runs about 30 times per second.
        Time.fixedDeltaTime = 0.0333333f;

        if (txtErrorMessage != null)
        {
            ByteReader reader = new ByteReader(txtErrorMessage);
            errorMsgTable = reader.ReadDictionary();
        }

        if (txtMessage != null)
        {
            ByteReader reader = new ByteReader(txtMessage);
            msgTable = reader.ReadDictionary();
        }

        // Lets LitJson fill long fields from JSON integers that are read as int.
        LitJson.JsonMapper.RegisterImporter<int, long>(JsonHelper.Int32toInt64);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        GameObject configObj = Instantiate(ConfigPrefab) as GameObject;
        configObj.name = "_Config";

        GameObject systemObj = Instantiate(SystemPrefab) as GameObject;
        systemObj.name = "_System";

        // Start later reaches this component through GameProcedure.Instance() to add
        // AssetsUpdaterLater.
        systemObj.AddComponent<GameProcedure>();

        GameObject roomInstance = Instantiate(UIRootPrefab) as GameObject;
        roomInstance.name = "_UIRoot";
        LuaHelp.AddTalkingLog("启动");
    }

    void InitBuglySDK()
    {
        BuglyAgent.ConfigDebugMode(true);
        BuglyAgent.ConfigDefault("Bugly", null, "tester", 0);
        BuglyAgent.EnableExceptionHandler();
        BuglyAgent.SetUserId(LuaHelp.DeviceID);
    }

    IEnumerator Start()
    {
        InitBuglySDK();
        // The update panel is taken from the updater object and re-parented under the UI root so
        // it shows during launch. One frame is yielded after attaching.
        if (AssetsUpdater.Current != null)
        {
            UIUtility uiroot = FindObjectOfType<UIUtility>();
            AssetsUpdater.Current.transform.AttachTo(uiroot.rootPivotInstance.transform);
            updatePanel = AssetsUpdater.Current.GetComponent<UpdatePanel>();
            yield return null;
        }

        SetUpdateText("InitNet");
        if (updatePanel != null) updatePanel.SetVersion(GameConfig.Instance.sAppVersion.ToString());

        // On mobile, the no-network alert repeats until the network is reachable. Any answer just
        // re-checks.
        while (PlatformUtils.IsMobilePlatform && PlatformUtils.GetNetworkStatus() == PlatformUtils.NetworkStatus.NotReachable)
        {
            yield return StartCoroutine(ShowMobileAlert(null, string.Empty, GetErrorText("NotReachable"), GetErrorText("Retry"), string.Empty));
        }

        yield return StartCoroutine(GameConfig.Instance.InitPlatform());

        // Config loading is retried only for an invalid config URL error. Any other result leaves
        // the loop.
        while (true)
        {
            yield return StartCoroutine(GameConfig.Instance.LoadGameConfig());
            if (updatePanel != null) updatePanel.SetVersion(GameConfig.Instance.sAppVersion.ToString());

           if (GameConfig.Instance.errorType == GameConfig.ConfigErrorType.Err_invalid_gameconfig_url &&
                updatePanel != null)
            {
               yield return StartCoroutine(ShowMobileAlert(null, string.Empty, GetErrorText("ErrConnectResServer"), GetErrorText("Retry"), string.Empty));
            }
            else
            {
                break;
            }
        }

        if (!GameConfig.Instance.IsInitComplete)
        {
            yield return StartCoroutine(ShowMobileAlert(null, string.Empty, GetErrorText("ErrLaunchGame"), GetErrorText("OK"), string.Empty));
            yield break;
        }

        SetUpdateText("CheckUpdate");
        // A true result stops the launch here.
        if (GameConfig.Instance.CheckAndUpdateApplication())
            yield break;

        LuaHelp.AddTalkingLog("解压");
        // Bundled asset bundles are unpacked from the app package unless assets load from the
        // server, and the loop waits while the releaser runs. Progress passes sub divided by main,
        // plus a random value between 0.4 and 0.9.
        if (GameConfig.Instance.ResourceLoadMode != GameConfig.ResourceMode.WwwAssetbundles) // 屏蔽不需要的东西
        {
            FullPackageReleaser.CheckAndReleaseAssetbundleFromApp();
            FullPackageReleaser.onProcess = (sub,main,msg) =>
                {
                    if (updatePanel != null) updatePanel.SetProgress(sub / (float)main, UnityEngine.Random.Range(0.4f, 0.9f), msg);
                };
            while (FullPackageReleaser.isRunning)
                yield return null;
        } 
       
        LuaHelp.AddTalkingLog("更新");
        if (AssetsUpdater.Current != null)
        {
            var isPreUpdate = GameConfig.Instance.EnableAssetPreUpdate;
            AssetsUpdater.Current.handleUpdateProgress = (mainP, subP, fname) =>
             {
                 updatePanel.SetDownloadProgress(mainP, subP, fname);
             };

            // Each failed update shows the error and a retry alert, then runs the whole update
            // again. The loop exits only when error is None.
            while (true)
            {
                yield return StartCoroutine(AssetsUpdater.Current.StartUpdate(isPreUpdate));
                if (AssetsUpdater.Current.error == AssetsUpdater.UpdateError.NoError)
                    break;

                updatePanel.ShowError(AssetsUpdater.Current.errorMsg);
                yield return StartCoroutine(ShowMobileAlert(null, string.Empty, GetErrorText("ErrConnectResServer"), GetErrorText("Retry"), string.Empty));
            }

            if (AssetsUpdater.Current.error != AssetsUpdater.UpdateError.NoError)
            {
                updatePanel.ShowError(AssetsUpdater.Current.errorMsg);
                yield break;
            }

            // 等更新界面消失后destroy updater
            yield return new WaitForSeconds(0.1f);
            // Removes only the updater component. Its GameObject, which carries the update panel,
            // stays until the end of Start.
            Destroy(AssetsUpdater.Current);
        }

        GameProcedure.Instance().gameObject.AddComponent<AssetsUpdaterLater>();

        // 显示正在读取资源
        LuaHelp.AddTalkingLog("加载");
        SetUpdateText("LoadRes");

        LuaSystem.Instance();

        yield return StartCoroutine(GameConfig.Instance.InitAssetsCatalog());

        if (!string.IsNullOrEmpty(GameConfig.Instance.errMessage) && updatePanel != null)
            updatePanel.ShowError(GameConfig.Instance.errMessage); // 通用素材读取

        // Shared data loads at high priority. The instance is hidden from the hierarchy and kept
        // across scene loads.
        yield return StartCoroutine(AssetLoader.LoadAsync(SharedData, (UnityEngine.Object asset) =>
        {
            if (asset != null)
            {
                GameObject obj = Instantiate(asset) as GameObject;
                obj.hideFlags = HideFlags.HideInHierarchy;
                DontDestroyOnLoad(obj);
            }
        }, GameAsset.AssetLoadPriority.High, null, false));


        // 读取配置表
        for (int i = 0; i < DataSets.Length; i++)
        {
            // Each data set loads in array order at middle priority and is kept the same way as
            // the shared data.
            yield return StartCoroutine(AssetLoader.LoadAsync(DataSets[i], (UnityEngine.Object asset) =>
            {
                if (asset != null)
                {
                    GameObject obj = Instantiate(asset) as GameObject;
                    obj.hideFlags = HideFlags.HideInHierarchy;
                    DontDestroyOnLoad(obj);
                }
            }, GameAsset.AssetLoadPriority.Middle, null, true));
        }

        // After the tables are built, unused assets are unloaded and a garbage collection is
        // forced before the UI layer starts.
        GameAssetConfig.Init();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        UIUtility.Init();

        while (!UIUtility.IsInitFinished())
            yield return null;

        Scene.LoadScene(Scene.LOGIN_ID);
        LuaHelp.SetTalkingAdEvent(1, "");

        // One frame passes after the login scene load starts, then the update panel and this
        // launcher object are destroyed.
        yield return null;

        if (updatePanel != null)
            Destroy(updatePanel.gameObject);
        Destroy(gameObject);
    }

    public void SetUpdateText(string key)
    {
        if (updatePanel != null) updatePanel.SetLocalText(GetText(key));
    }
    public static bool bWaitAlert = false;
    /// <summary>
    /// An alert started with wait set makes later alerts wait until it is answered. choose stays -1
    /// until the native callback gives the button index, which is then passed to onAccept when one
    /// is given.
    /// </summary>
    public static IEnumerator ShowMobileAlert(Action<int> onAccept, string title = "", string tips = "", string ok = "", string cancel = "", bool wait = false)
    {
        while (bWaitAlert)
        {
            yield return null;
        }

        bWaitAlert = wait;
        int choose = -1;
        PlatformUtils.ShowAlert(title, tips, ok, cancel, (cho) => choose = cho);

        while (choose == -1)
            yield return null;

        bWaitAlert = false;
        if (onAccept != null)
            onAccept(choose);
    }
}
