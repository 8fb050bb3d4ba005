/*
 * Schedules asset loads over a fixed pool of AssetBundleLoader components. Init builds 16 hidden
 * loaders. Immediate requests, which include every LoadScene, each get their own loader set to
 * auto-destroy; other requests wait in High, Middle or Low queues. CheckLoadQueue runs on every
 * enqueue and from Update, handing the next queued item to each idle loader in priority order.
 * LoadAsset wraps the caller's callbacks so that a missing asset is logged and an exception thrown
 * by a callback is logged rather than passed into the loader. Because the class is static, Update
 * runs only when other code calls it each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class GameAsset
{
    public enum AssetTypes
    {
        Object,
        Scene,
    }

    public enum AssetLoadPriority
    {
        Immediate = 1,
        High,
        Middle,
        Low,
        NOCache,
    }

    /// <summary>
    /// Number of pooled loaders CreateLoader builds, and so the most queued loads that can run at
    /// once.
    /// </summary>
    private static int loaderCount = 16;

    public class WWWRef
    {
        public int refCount;
        public WWW www;

        public WWWRef(WWW www, int refCount)
        {
            this.www = www;
            this.refCount = refCount;
        }
    }

    public delegate void OnLoadFinished(UnityEngine.Object asset);

    public delegate void OnLoadProgress(int step, float progress);

    class LoadItem
    {
        public string assetName;
        public AssetTypes assetType;
        public OnLoadFinished loadFinished;
        public AssetLoadPriority loadPriority;
        public OnLoadProgress loadProgress;
        public bool unloadAsset;
    }

    private static List<AssetBundleLoader> loaders = new List<AssetBundleLoader>();

    private static Queue<LoadItem> loadQueueHigh = new Queue<LoadItem>();

    private static Queue<LoadItem> loadQueueLow = new Queue<LoadItem>();

    private static Queue<LoadItem> loadQueueMiddle = new Queue<LoadItem>();

    public static Dictionary<string, WWWRef> wwwMap = new Dictionary<string, WWWRef>();

    /// <summary>
    /// Busy loaders are skipped, and the loop stops at the first idle loader for which no item is
    /// left. With an empty loader list, as before Init, items stay queued.
    /// </summary>
    private static void CheckLoadQueue()
    {
        if (loadQueueHigh.Count > 0 || loadQueueMiddle.Count > 0 || loadQueueLow.Count > 0)
        {
            foreach (var item in loaders)
            {
                if (item.IsLoading)
                    continue;

                LoadItem li = GetLoadInfo();
                if (li == null)
                    break;

                LoadAsset(item, li, false);
            }
        }
    }

    /// <summary>
    /// Items already dispatched are not put back: stopping busy loaders' coroutines and clearing
    /// the queues drops all pending work.
    /// </summary>
    public static void StopLoaders()
    {
        foreach (var item in loaders)
        {
            if (item.IsLoading)
            {
                item.StopAllCoroutines();
            }
        }

        ClearLoadQueue();
    }

    public static void ClearLoadQueue()
    {
        loadQueueHigh.Clear();
        loadQueueMiddle.Clear();
        loadQueueLow.Clear();
    }

    /// <summary>
    /// Compares versions as 64-bit integers, not as text, so "120" against "99" gives 1. A string
    /// that fails to parse, such as null or "1.2", counts as 0.
    /// </summary>
    public static int CompareVersion(string versionL, string versionR)
    {
        long lVersion = 0;
        long rVersion = 0;
        long.TryParse(versionL, out lVersion);
        long.TryParse(versionR, out rVersion);
        return lVersion.CompareTo(rVersion);
    }

    /// <summary>
    /// Destroys any existing pool first, so calling Init again replaces the loaders instead of
    /// adding another 16.
    /// </summary>
    private static void CreateLoader()
    {
        DestroyLoader();
        for (int i = 0; i < loaderCount; i++ )
        {
            AssetBundleLoader loader;
            GameObject go = new GameObject("_AssetLoaderBuildin");
            go.hideFlags = HideFlags.HideAndDontSave;
            loader = go.AddComponent<AssetBundleLoader>();
            loaders.Add(loader);
        }
    }

    private static void DestroyLoader()
    {
        foreach (var item in loaders)
        {
            UnityEngine.Object.Destroy(item.gameObject);
        }
        loaders.Clear();
    }

    /// <summary>
    /// Drains High completely before Middle, and Middle before Low, so a steady stream of High
    /// items keeps lower ones waiting.
    /// </summary>
    private static LoadItem GetLoadInfo()
    {
        if (loadQueueHigh.Count > 0)
        {
            return loadQueueHigh.Dequeue();
        }
        else if (loadQueueMiddle.Count > 0)
        {
            return loadQueueMiddle.Dequeue();
        }
        else if (loadQueueLow.Count > 0)
        {
            return loadQueueLow.Dequeue();
        }
        return null;
    }

    public static void Init()
    {
        CreateLoader();
    }

    /// <summary>
    /// Copies the request into the loader's LoadInfo. destroyLoader becomes autoDestroy, which is
    /// true only for the one-off loaders made for Immediate requests.
    /// </summary>
    private static void LoadAsset(AssetBundleLoader loader, LoadItem li, bool destroyLoader = false)
    {
        var loadInfo = new AssetBundleLoader.LoadInfo
        {
            assetName = li.assetName,
            assetType = li.assetType,
            unloadAsset = li.unloadAsset,
            autoDestroy = destroyLoader,
            loadPriority = li.loadPriority,
            loadProgress = delegate(int step, float progress)
            {
                if (li.loadProgress != null)
                    li.loadProgress(step, progress);
            },
            loadFinished = delegate(UnityEngine.Object asset)
            {
                // Scene loads are left out of the warning, so a null result for a scene is passed
                // on without a log.
                if (asset == null && li.assetType != AssetTypes.Scene)
                {
                    Debug.LogWarning("Can't load asset [" + li.assetName + "]");
                }

                try
                {
                    if (li.loadFinished != null)
                        li.loadFinished(asset);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Load asset [" + li.assetName + "] failed. " + e);
                }
            }
        };
        loader.StartLoad(loadInfo);
    }

    public static void LoadAsset(string assetName, OnLoadFinished loadFinished = null,
        OnLoadProgress loadProgress = null, bool unloadAsset = true, AssetLoadPriority priority = AssetLoadPriority.Middle)
    {
        LoadItem li = new LoadItem()
        {
            assetName = assetName,
            unloadAsset = unloadAsset,
            loadPriority = priority,
            loadFinished = loadFinished,
            loadProgress = loadProgress,
        };

        TryLoadAsset(li);
    }

    /// <summary>
    /// Bypasses the queues by building a one-off auto-destroying loader and returning its Loading
    /// enumerator, which the caller must run itself. Unlike the queued path, it warns on any null
    /// result, scenes included.
    /// </summary>
    public static IEnumerator LoadAssetAsync(string assetName, OnLoadFinished loadFinished = null,
        OnLoadProgress loadProgress = null, bool unloadAsset = true)
    {
        GameObject go = new GameObject("_AssetLoaderImm");
        go.hideFlags = HideFlags.HideAndDontSave;
        var loader = go.AddComponent<AssetBundleLoader>();

        var loadInfo = new AssetBundleLoader.LoadInfo
        {
            assetName = assetName,
            unloadAsset = unloadAsset,
            autoDestroy = true,
            loadPriority = AssetLoadPriority.Middle,
            loadProgress = delegate(int step, float progress)
            {
                if (loadProgress != null)
                    loadProgress(step, progress);
            },
            loadFinished = delegate(UnityEngine.Object asset)
            {
                if (asset == null)
                {
                    Debug.LogWarning("Can't load asset [" + assetName + "]");
                }

                try
                {
                    if (loadFinished != null)
                        loadFinished(asset);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Load asset [" + assetName + "] failed. " + e);
                }
            }
        };
        return loader.Loading(loadInfo);
    }

    public static void LoadScene(string assetName, OnLoadFinished loadFinished = null,
        OnLoadProgress loadProgress = null, bool unloadAsset = true)
    {
        LoadItem li = new LoadItem()
        {
            assetName = assetName,
            assetType = AssetTypes.Scene,
            unloadAsset = unloadAsset,
            loadPriority = AssetLoadPriority.Immediate,
            loadFinished = loadFinished,
            loadProgress = loadProgress,
        };

        TryLoadAsset(li);
    }

    /// <summary>
    /// Immediate starts at once on a new loader. High and Middle go to their own queues, while Low
    /// and NOCache both fall into the Low queue. After enqueueing, CheckLoadQueue may start the
    /// item within this same call if a loader is idle.
    /// </summary>
    private static void TryLoadAsset(LoadItem li)
    {
        if (li.loadPriority == AssetLoadPriority.Immediate)
        {
            GameObject go = new GameObject("_AssetLoaderImm");
            go.hideFlags = HideFlags.HideAndDontSave;
            var loader = go.AddComponent<AssetBundleLoader>();
            LoadAsset(loader, li, true);
        }
        else
        {
            if (li.loadPriority == AssetLoadPriority.High)
            {
                loadQueueHigh.Enqueue(li);
            }
            else if (li.loadPriority == AssetLoadPriority.Middle)
            {
                loadQueueMiddle.Enqueue(li);
            }
            else
            {
                loadQueueLow.Enqueue(li);
            }

            CheckLoadQueue();
        }
    }

    public static void Update()
    {
        CheckLoadQueue();
    }
}
