/*
 * Loads a Unity asset or scene through a coroutine on this component and keeps three static,
 * first-in-first-out lists of loaded bundles keyed by name. StartLoad runs Loading at once, or
 * stores the request until Start runs. Loading picks LoadAssetFromWWW or LoadAssetFromResource
 * from the configured load type, and both end in OnAssetLoadFinished, which hands the asset to the
 * callback or loads a scene. Before fetching, LoadAssetFromWWW checks the caches and may first
 * write a missing bundle to disk through DownloadOnLoadAsset. It shares in-flight WWW requests
 * through a reference-counted map, so concurrent loaders of one name wait on a single request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// AssetBundle异步加载器
/// 同一时间只能运行一个加载过程
/// 返回Asset对象
/// </summary>
public class AssetBundleLoader : MonoBehaviour
{
    /// <summary>
    /// Amount of bundles must be stored in memory
    /// Default = 30
    /// </summary>
    public static int CacheDepth = 30;
    /// <summary>
    /// Caps the high-priority list the same way CacheDepth caps the normal one; zero turns that
    /// list off.
    /// </summary>
    public static int CacheHighDepth = 20;
    /// <summary>
    /// Caps the preloader list; zero turns it off.
    /// </summary>
    public static int CachePreLoaderDepth = 20;

    // cached bundles in memory
    static List<KeyValuePair<string, AssetBundle>> memCachedBundles = new List<KeyValuePair<string, AssetBundle>>();
    /// <summary>
    /// Entries are appended, so index 0 always holds the oldest bundle, which eviction and clearing
    /// unload first.
    /// </summary>
    static List<KeyValuePair<string, AssetBundle>> memHighCachedBundles = new List<KeyValuePair<string, AssetBundle>>();
    static List<KeyValuePair<string, AssetBundle>> memPreLoaderCachedBundles = new List<KeyValuePair<string, AssetBundle>>();

    // 加载状态
    public bool IsLoading = false;

    /// <summary>
    /// Counts non-scene loads in progress across every loader; Loading raises it before the load
    /// and lowers it after.
    /// </summary>
    static int loadingCount = 0;
    /// <summary>
    /// 正在加载asset（不包含场景）
    /// </summary>
    public static bool IsObjLoading()
    {
        return loadingCount > 0; 
    }

    /// <summary>
    /// 加载结束回调委托定义
    /// </summary>
    /// <param name="asset">返回加载完的内容</param>
    public delegate void OnLoadFinished(UnityEngine.Object asset);
    /// <summary>
    /// 加载进度回调委托定义
    /// </summary>
    /// <param name="step">加载阶段 * 加载阶段根据资源来源不同而不同 * 1.加载资源；2.读取资源</param>
    /// <param name="progress">进度 * 范围：[0 ~ 1]</param>
    public delegate void OnLoadProgress(int step, float progress);

    /// <summary>
    /// 加载参数定义类
    /// </summary>
    public class LoadInfo
    {
        /// <summary>
        /// Asset中后缀名为.txt的部分称为资源类型
        /// 为通过点分割的最后部分
        /// 不同类型的资源有不同的加载方式
        /// </summary>
        public GameAsset.AssetTypes assetType; 
        /// <summary>
        /// 资源名称
        /// 以.的方式分割多级目录，最后为类型
        /// 如：
        /// UIView.startup.prefab
        /// GameStage.map.quests01.txt
        /// </summary>
        public string assetName;
        /// <summary>
        /// 是否自动销毁负责生成这个对象的AssetBundleLoader脚本宿主对象
        /// </summary>
        public bool autoDestroy = false;
        /// <summary>
        /// 加载结束回调委托
        /// 可以将加载进度方法加入OnLoadFinished中，可以制作进度条
        /// </summary>
        public OnLoadFinished loadFinished;
        /// <summary>
        /// 加载过程中的进度回调委托
        /// 可以在这个方法中更新UI进度条
        /// </summary>
        public OnLoadProgress loadProgress;

        /// <summary>
        /// Chooses whether the High list or the normal list is searched and filled; NOCache makes
        /// the final holder unload the bundle instead of caching it.
        /// </summary>
        public GameAsset.AssetLoadPriority loadPriority;
        /// <summary>
        /// Only when true does the last holder of the request cache or unload the bundle; when
        /// false the bundle is left loaded and no list tracks it.
        /// </summary>
        public bool unloadAsset;
    }

    /// <summary>
    /// Names currently being written by DownloadOnLoadAsset; another coroutine asking for a listed
    /// name waits until it is removed.
    /// </summary>
    public static List<string> s_listDownloadOnLoadAssets = new List<string>();

    /// <summary>
    /// 将url对应的bundle缓存到内存总，并管理好内存
    /// </summary>
    static void CacheBundle2Mem(string url, AssetBundle bundle)
    {
        // With a depth of zero the bundle is neither stored nor unloaded here, so the caller's
        // bundle stays loaded.
        if (CacheDepth == 0)
            return;

        // A name already present is not added twice, and the bundle passed in is left as it is.
        if (QueryCachedBundle(url) != null)
            return;
        memCachedBundles.Add(new KeyValuePair<string, AssetBundle>(url, bundle));
        // Example: with CacheDepth 30, adding a 31st entry unloads the entry at index 0 with
        // Unload(false), which keeps objects already taken from it, and removes it, leaving 30.
        while (memCachedBundles.Count > CacheDepth)
        {
            memCachedBundles[0].Value.Unload(false);
            memCachedBundles.RemoveAt(0);
        }
    }

    static void CachePreLoaderBundle2Mem(string url,AssetBundle bundle)
    {
        if (CachePreLoaderDepth == 0)
            return;

        if (QueryPreLoaderCachedBundle(url) != null)
            return;
        memPreLoaderCachedBundles.Add(new KeyValuePair<string, AssetBundle>(url, bundle));
        while (memPreLoaderCachedBundles.Count > CachePreLoaderDepth)
        {
            memPreLoaderCachedBundles[0].Value.Unload(false);
            memPreLoaderCachedBundles.RemoveAt(0);
        }
    }
    /// <summary>
    /// 将url对应的bundle缓存到内存总，并管理好内存
    /// </summary>
    static void CacheHighBundle2Mem(string url, AssetBundle bundle)
    {
        if (CacheHighDepth == 0)
            return;

        if (QueryHighCachedBundle(url) != null)
            return;
        memHighCachedBundles.Add(new KeyValuePair<string, AssetBundle>(url, bundle));
        while (memHighCachedBundles.Count > CacheHighDepth)
        {
            memHighCachedBundles[0].Value.Unload(false);
            memHighCachedBundles.RemoveAt(0);
        }
    }

    /// <summary>
    /// Unload cached bundles and clear list
    /// </summary>
    public static void ClearCachedBundles()
    {
        // Empties all three lists, unloading each bundle with false so assets already loaded from
        // them stay alive.
        while (memCachedBundles.Count > 0)
        {
            var pair = memCachedBundles[0];
            pair.Value.Unload(false);
            memCachedBundles.RemoveAt(0);
        }

        while (memHighCachedBundles.Count > 0)
        {
            var pair = memHighCachedBundles[0];
            pair.Value.Unload(false);
            memHighCachedBundles.RemoveAt(0);
        }
        while (memPreLoaderCachedBundles.Count > 0)
        {
            memPreLoaderCachedBundles[0].Value.Unload(false);
            memPreLoaderCachedBundles.RemoveAt(0);
        }
    }

    /// <summary>
    /// Returns the bundle's main asset only for the Object type; any other type yields null.
    /// </summary>
    UnityEngine.Object GetAssetFromAssetBundle(AssetBundle bundle, GameAsset.AssetTypes assetType)
    {
        // try load main asset
        UnityEngine.Object asset = null;
        if (assetType == GameAsset.AssetTypes.Object)
        {
            if (bundle.mainAsset != null)
                asset = bundle.mainAsset;
        }

        return asset;
    }

    /// <summary>
    /// Loads by path through Resources, reporting step 0 at 0 and at 1 with a frame between so a
    /// progress bar can redraw; any type other than Object produces a null asset.
    /// </summary>
    IEnumerator LoadAssetFromResource(LoadInfo li)
    {
    	if (li.loadProgress != null)
            li.loadProgress(0, 0.0f);
        yield return null;

        UnityEngine.Object asset = null;
        if (li.assetType == GameAsset.AssetTypes.Object)
        {
            asset = Resources.LoadAssetAtPath(li.assetName, typeof(UnityEngine.Object));
        }
        if (li.loadProgress != null)
            li.loadProgress(0, 1.0f);
        yield return null;

        // Waits for the callback or scene load to finish before destroying the host, since
        // destroying it stops the coroutines running on it.
        yield return StartCoroutine(OnAssetLoadFinished(li, asset));
        yield return null;
        if (li.autoDestroy)
            GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Writes a bundle to assetBundleRoot and updates both catalogs, or waits for another path that
    /// already handles the name; used when a catalog node is marked for download.
    /// </summary>
    IEnumerator DownloadOnLoadAsset(AssetbundleCatalog.GameAssetNode assetNode)
    {
        // Nodes with id -1 are handed to the deferred updater, and this coroutine polls every 0.1
        // s until the name leaves laterAssets.
        if (assetNode.id == -1 && AssetsUpdaterLater.Current != null)
        {
            AssetsUpdaterLater.Current.RearrangeUpdate(assetNode);
            while (GameAssetConfig.CatalogInServer.laterAssets.Contains(assetNode.AssetName))
            {
                yield return new WaitForSeconds(0.1f);
            }
            yield break;
        }

        // Another coroutine is already downloading this name, so wait for it to finish and return
        // without a second download.
        if (s_listDownloadOnLoadAssets.Contains(assetNode.AssetName))
        {
            while (s_listDownloadOnLoadAssets.Contains(assetNode.AssetName))
            {
                yield return new WaitForSeconds(0.1f);
            }
            yield break;
        }
        // Claims the name; each later exit removes it so waiters can continue.
        s_listDownloadOnLoadAssets.Add(assetNode.AssetName);

        // Holds back while this loader is already showing the low-space alert.
        while (isSpaceNotEnough)
        {
            yield return new WaitForSeconds(0.1f);
        }
        if (PlatformUtils.IsMobilePlatform)
        {
            while (true)
            {
                int freeSpace = PlatformUtils.GetFreeSpace();
                Debug.LogWarning("FreeSpace:" + freeSpace + "MB");
                // A negative value means free space is unknown, and the download goes ahead.
                if (freeSpace < 0)
                {
                    break;//未知，认为万无一失
                }
                // Example: a 5 MB asset needs more than 15 MB free; at 15 or less the alert is
                // shown and the check repeats after the user retries.
                if (freeSpace <= ((double)assetNode.AssetSize) / (1024.0 * 1024.0) + 10)
                {
                    isSpaceNotEnough = true;
                    yield return StartCoroutine(GameLaunch.ShowMobileAlert(null,
                        string.Empty,
                        GameLaunch.GetErrorText("NotEnoughSpace"),
                        GameLaunch.GetErrorText("Retry"),
                        string.Empty,
                        false));
                    isSpaceNotEnough = false;
                }
                else
                {
                    break;
                }
            }
        }


        // Builds the address as version url, then AssetVersion, then AssetName, joined by slashes.
        string url = string.Format("{0}/{1}/{2}"
                    , GameConfig.Instance.gameConfigData.assetVersion.url
                    , assetNode.AssetVersion
                    , assetNode.AssetName);
        Debug.Log("Try Download On Load Asset >>" + url);

        string destFile = Path.Combine(GameAssetConfig.assetBundleRoot, assetNode.AssetName);
        // Rejects names whose full path leaves assetBundleRoot, for example through "..", and
        // releases the claim before returning.
        if (!IsInsideFolder(GameAssetConfig.assetBundleRoot, destFile))
        {
            Debug.LogError("Invalid asset path: " + assetNode.AssetName);
            s_listDownloadOnLoadAssets.Remove(assetNode.AssetName);
            yield break;
        }
        string dir = System.IO.Path.GetDirectoryName(destFile);
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        else
        {
            // Deletes every other file in the directory with the same base name and any extension,
            // keeping only the destination file itself.
            string assetname = System.IO.Path.GetFileNameWithoutExtension(assetNode.AssetName);
            DirectoryInfo di = new DirectoryInfo(dir);
            FileInfo[] fis = di.GetFiles(assetname + ".*");
            foreach (FileInfo fi in fis)
            {
                if (string.Equals(fi.FullName, Path.GetFullPath(destFile), StringComparison.Ordinal))
                    continue;
                Debug.Log("Delete File:" + fi.FullName);
                File.Delete(fi.FullName);
            }
        }

        var tempTryTimes = 0;
        var errorMsgDetail = string.Empty;

        WWW www = new WWW(url);
        // The loop ends only after a verified write, so a failing download keeps retrying.
        while (true)
        {
            tempTryTimes++;
            // Leaves early once an error is reported rather than waiting for isDone.
            while (!www.isDone)
            {
                if (!string.IsNullOrEmpty(www.error))
                {
                    break;
                }
                yield return null;
            }

            if (!string.IsNullOrEmpty(www.error))
            {
                errorMsgDetail = www.error + " file: " + assetNode.AssetName;
            }
            else
            {
                byte[] data = www.bytes;
                if (data != null && data.Length > 0)
                {
                    // The digest is checked only when the stored value is non-empty and has the
                    // literal's length of 32 characters; otherwise the data is accepted unchecked.
                    // The comparison ignores case.
                    if (!string.IsNullOrEmpty(assetNode.AssetMd5) && assetNode.AssetMd5.Length == "0F230075E3FF361DD5764722F8332B40".Length
                        && !assetNode.AssetMd5.Equals(GameProcedure.GetMd5String(data),
                            StringComparison.OrdinalIgnoreCase))
                    {
                        errorMsgDetail = "Download Asset Data check fail:" + assetNode.AssetName;
                    }
                    else
                    {
                        // When the first byte is 'A' it is rewritten to 'U' before the file is
                        // saved.
                        if (data[0] == (byte)'A')
                        {
                            data[0] = (byte)'U';
                        }
                        File.WriteAllBytes(destFile, data);
                        Debug.Log(string.Format("Write Asset From :{0} ", destFile));

                        // A copy with tid 0 is stored; LoadAssetFromWWW downloads only for tid
                        // below zero and redirects only for tid above zero, so 0 means neither.
                        AssetbundleCatalog.GameAssetNode newNode = assetNode.GetCopy();
                        newNode.tid = 0;
                        GameAssetConfig.CatalogInServer.UpdateAssetNodeState(newNode);
                        GameAssetConfig.CatalogInLocal.UpdateAssetNodeState(newNode);
                        // Saving is deferred to UpdateCatalogToXML; its callback writes the server
                        // catalog to the local path and then clones it into the local catalog.
                        GameAssetConfig.CatalogInServer.UpdateCatalogToXML(() =>
                        {
                            GameAssetConfig.CatalogInServer.Save(GameConfig.Instance.calalogPathInLocal);
                            GameAssetConfig.CatalogInServer.CloneDataTo(GameAssetConfig.CatalogInLocal);
                        }, 3.0f);
                        Debug.Log(string.Format("Save {0} To {1}", GameAssetConfig.CatalogInServer.FileUrl, GameConfig.Instance.calalogPathInLocal));

                        break;
                    }
                }
                else
                {
                    errorMsgDetail = "Download Asset Data length 0:" + assetNode.AssetName + ", " + tempTryTimes;
                }
            }

            // Example: attempts 4 and 5 wait 4 and 5 seconds; attempt 6 waits 6, is reset to 5 and
            // then incremented again, so from then on every retry waits 6 seconds.
            if (tempTryTimes > 3)
            {
                Debug.LogError(errorMsgDetail);
                yield return new WaitForSeconds(tempTryTimes);
                if (tempTryTimes > 5)
                {
                    tempTryTimes = 5;
                }
            }
            // A finished WWW cannot be restarted, so each retry creates a new one.
            www.Dispose();
            www = new WWW(url);
        }
        // Any bundle the response produced is unloaded so it holds no memory; the caller loads the
        // bundle afterwards from its url.
        if (www.assetBundle)
        {
            www.assetBundle.Unload(false);
        }
        www.Dispose();
        // Releasing the claim lets coroutines waiting on this name continue.
        s_listDownloadOnLoadAssets.Remove(assetNode.AssetName);
    }

    private static bool IsInsideFolder(string root, string path)
    {
        // An empty root means the current directory.
        string fullRoot = Path.GetFullPath(string.IsNullOrEmpty(root) ? "." : root);
        // Adding a trailing separator stops "/data/ab" from matching "/data/abc/x"; the ordinal
        // test is case-sensitive.
        if (!fullRoot.EndsWith(Path.DirectorySeparatorChar.ToString()) && !fullRoot.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            fullRoot += Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(path);
        return fullPath.StartsWith(fullRoot, StringComparison.Ordinal);
    }

    IEnumerator LoadAssetFromWWW(LoadInfo li)
    {
        if (li.loadProgress != null)
            li.loadProgress(0, 0.0f);
        yield return null;

        // Waits until Unity's cache system is ready before anything else.
        while (!Caching.ready)
            yield return null;

        string fullAssetName = GameAssetConfig.GetFullAssetName(li.assetName, li.assetType);
        var assetNode = GameAssetConfig.GetAssetNode(fullAssetName);
        var tid = 0;
        // A positive tid redirects to the default asset name for that id, a negative tid triggers
        // a download below, and a missing node leaves tid at 0.
        if (assetNode != null)
        {
            tid = assetNode.tid;
            if (tid > 0)
            {
                fullAssetName = GameAssetConfig.GetDefaultAssetNameByID(tid);
            }
        }
        string url = GameAssetConfig.GetUrl(fullAssetName);

        AssetBundle bundle = null;      
        // The key is the possibly redirected name, and only the list matching the priority is
        // searched, so a bundle cached as High is not found by a normal load.
        if (li.loadPriority == GameAsset.AssetLoadPriority.High)
        {
            bundle = QueryHighCachedBundle(fullAssetName);
        }
        else
        {
            bundle = QueryCachedBundle(fullAssetName);
        }

        WWW www = null;
        GameAsset.WWWRef wwwRef = null;
        if (bundle == null)
        {
            // The download only writes to disk and does not fill the caches, so the lookup that
            // follows usually still misses and the code falls through to a WWW fetch.
            if (tid < 0)
            {
                yield return StartCoroutine(DownloadOnLoadAsset(assetNode));
            }
            if (li.loadPriority == GameAsset.AssetLoadPriority.High)
            {
                bundle = QueryHighCachedBundle(fullAssetName);
            }
            else
            {
                bundle = QueryCachedBundle(fullAssetName);
            }
        }
        if (bundle == null)
        {
            // The first loader of a name creates the request with a count of 1; later loaders take
            // the same WWW and raise the count.
            if (!GameAsset.wwwMap.TryGetValue(fullAssetName, out wwwRef))
            {
                www = new WWW(url);
                wwwRef = new GameAsset.WWWRef(www, 1);
                GameAsset.wwwMap[fullAssetName] = wwwRef;
            }
            else
            {
                www = wwwRef.www;
                wwwRef.refCount++;
            }

            while (!www.isDone)
            {
                if (!string.IsNullOrEmpty(www.error))
                    break;

                if (li.loadProgress != null)
                    li.loadProgress(0, www.progress);

                yield return null;
            }

            // On error the bundle stays null, the asset is null, and the callback still receives
            // null.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogWarning(www.error + " file: " + fullAssetName);
            }
            else
            {
                bundle = www.assetBundle;
            }
        }
        UnityEngine.Object asset = null;
        // Scene loads skip asset extraction, since the bundle only has to be loaded for the scene.
        if (li.assetType != GameAsset.AssetTypes.Scene)
        {
            if (bundle != null && bundle.mainAsset != null)
            {
                asset = GetAssetFromAssetBundle(bundle, li.assetType);
            }
            else
            {
                Debug.LogWarning("invalid bundle " + url);
            }
        }
        if (li.loadProgress != null)
            li.loadProgress(0, 1.0f);
        yield return null;

        // The callback runs before the count drops, so the shared bundle is still valid while it
        // runs.
        yield return StartCoroutine(OnAssetLoadFinished(li, asset));
        if (wwwRef != null)
        {
            wwwRef.refCount--;

            // Only the last holder cleans up: optional save, cache or unload, removal from the
            // map, and disposal.
            if (wwwRef.refCount <= 0)
            {
                if (  GameAssetConfig.UpdateTypes == GameAssetConfig.AssetbundleUpdateTypes.Require
                     && url.IndexOf("http://") == 0)
                {
                    MonoInstancePool.GetInstance<AssetsCache>(null).StartSaveAssetbundle(GameAssetConfig.GetAssetName(li.assetName,
                        li.assetType),
                        www.bytes);
                }

                if (li.unloadAsset && bundle != null)
                {
                    // Scenes and NOCache loads are unloaded at once with false; others go to the
                    // list matching their priority.
                    if (li.assetType == GameAsset.AssetTypes.Scene || li.loadPriority == GameAsset.AssetLoadPriority.NOCache)
                    {
                        Debug.Log("Unload " + url);
                        bundle.Unload(false);
                    }
                    else if (li.loadPriority == GameAsset.AssetLoadPriority.High)
                    {
                        CacheHighBundle2Mem(fullAssetName, bundle);
                    }
                    else
                    {
                        CacheBundle2Mem(fullAssetName, bundle);
                    }
                }

                GameAsset.wwwMap.Remove(fullAssetName);

                if (www != null)
                {
                    www.Dispose();
                }
            }
        }

        yield return null;
        if (li.autoDestroy)
            GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Marks this loader busy for one request; the File and WWW load types both use
    /// LoadAssetFromWWW, and any other type loads from Resources.
    /// </summary>
    public IEnumerator Loading(LoadInfo li)
    {
        IsLoading = true;

	    // Scenes are not counted, so IsObjLoading reports only object loads.
	    if (li.assetType != GameAsset.AssetTypes.Scene)
	        ++loadingCount;

      if( GameAssetConfig.AssetBundleLoadType != GameAssetConfig.AssetBundleLoadTypes.File )
        {
            if( GameAssetConfig.AssetBundleLoadType == GameAssetConfig.AssetBundleLoadTypes.WWW )
                yield return StartCoroutine(LoadAssetFromWWW(li));
            else
                yield return StartCoroutine(LoadAssetFromResource(li));
        }
        else
            yield return StartCoroutine(LoadAssetFromWWW(li));
	    if (li.assetType != GameAsset.AssetTypes.Scene)
	        --loadingCount;

        IsLoading = false;
    }

    /// <summary>
    /// Non-scene loads hand the asset straight to loadFinished; scene loads report step 1 progress
    /// while LoadLevelAsync runs and then call loadFinished with null.
    /// </summary>
    IEnumerator OnAssetLoadFinished(LoadInfo li, UnityEngine.Object asset)
    {
        if (li.assetType != GameAsset.AssetTypes.Scene)
        {
            if (li.loadFinished != null)
                li.loadFinished(asset);
        }
        else
        {
            if (li.loadProgress != null)
                li.loadProgress(1, 0.0f);
            yield return null;

            AsyncOperation asop = Application.LoadLevelAsync(li.assetName);
            // A null operation only logs a warning; progress 1.0 and the callback still follow.
            if (asop == null)
            {
                Debug.LogWarning("Can't load scene [" + li.assetName + "]");
            }
            else
            {
                while (true)
                {
                    if (asop.isDone)
                        break;
                    if (li.loadProgress != null)
                        li.loadProgress(1, asop.progress);
                    yield return null;
                }
            }

            if (li.loadProgress != null)
                li.loadProgress(1, 1.0f);
            yield return null;

            if (li.loadFinished != null)
                li.loadFinished(null);
        }
    }

    /// <summary>
    /// Find a cached bundle
    /// </summary>
    static AssetBundle QueryCachedBundle(string url)
    {
        // Find returns a default pair when no key matches, and its Value is null, so an unknown
        // name returns null.
        return memCachedBundles.Find(kv => kv.Key == url).Value;
    }
    static AssetBundle QueryHighCachedBundle(string url)
    {
        return memHighCachedBundles.Find(kv => kv.Key == url).Value;
    }
    static AssetBundle QueryPreLoaderCachedBundle(string url)
    {
        return memPreLoaderCachedBundles.Find(kv => kv.Key == url).Value;
    }

    /// <summary>
    /// Keeps the loader alive across scene loads, which OnAssetLoadFinished can start, then runs
    /// any request StartLoad stored before Start.
    /// </summary>
    void Start()
    {
        DontDestroyOnLoad(this);
        if (isStartForLoad)
        {
            StartCoroutine(Loading(cachedLoadInfo));
            isStartForLoad = false;
        }
        isStart = true;
    }
    /// <summary>
    /// Request stored by StartLoad before Start has run.
    /// </summary>
    LoadInfo cachedLoadInfo;
    bool isStart;
    bool isStartForLoad;
    /// <summary>
    /// Set while the low-space alert is shown, so another download on this loader waits.
    /// </summary>
    bool isSpaceNotEnough;
    /// <summary>
    /// Before Start the request is stored, and a second call replaces the first; after Start, a
    /// busy loader drops the request with a log message and its callbacks are never called.
    /// </summary>
    public void StartLoad(LoadInfo loadInfo)
    {
        if (isStart)
        {
            if (!IsLoading)
                StartCoroutine(Loading(loadInfo));
            else
                Debug.Log("Start load " + loadInfo.assetName + " failed : loader is busy.");
        }
        else
        {
            cachedLoadInfo = loadInfo;
            isStartForLoad = true;
        }
    }
}
