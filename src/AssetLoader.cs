/*
 * Wraps GameAsset loading behind a callback of type Action<UnityEngine.Object>, so callers pass a
 * path and get the loaded object back. Each method forwards the path, progress callback and unload
 * flag, and all but LoadAsync also forward the priority. The wrapper lambda skips the call only
 * when onLoaded is null, or, in LoadBy, when the owner is gone.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// GameAsset的辅助类，方便GameAsset的调用.
/// 编写AssetLoader的原则是: 尽可能少的暴露AssetBundle和加载错误等问题
/// </summary>
public class AssetLoader
{
    //异步资源加载
    public static void LoadBy(GameObject go, string assetPath, Action<UnityEngine.Object> onLoaded = null, GameAsset.AssetLoadPriority priority = GameAsset.AssetLoadPriority.Middle, GameAsset.OnLoadProgress loadProgress = null, bool unloadAsset = true)
    {
        GameAsset.LoadAsset(assetPath, delegate(UnityEngine.Object asset)
        {
            // go is checked when the load completes, not when it starts. Unity's overloaded null
            // test treats a destroyed GameObject as null, so callbacks for owners destroyed in the
            // meantime are dropped.
            if (go != null)
            {
                if (onLoaded != null)
                    onLoaded(asset);
            }
        }, loadProgress, unloadAsset, priority);
    }

    /// <summary>
    /// 加载资源素材.
    /// </summary>
    public static void Load(string assetPath, Action<UnityEngine.Object> onLoaded = null, GameAsset.AssetLoadPriority priority = GameAsset.AssetLoadPriority.Middle, GameAsset.OnLoadProgress loadProgress = null, bool unloadAsset = true)
    {
        GameAsset.LoadAsset(assetPath, delegate(UnityEngine.Object asset)
        {
            if (onLoaded != null)
                onLoaded(asset);
        }, loadProgress, unloadAsset, priority);
    }

    /// <summary>
    /// 异步加载资源素材.
    /// </summary>
    public static IEnumerator LoadAsync(string assetPath, Action<UnityEngine.Object> onLoaded = null, GameAsset.AssetLoadPriority priority = GameAsset.AssetLoadPriority.Middle, GameAsset.OnLoadProgress loadProgress = null, bool unloadAsset = true)
    {
        return GameAsset.LoadAssetAsync(assetPath, delegate(UnityEngine.Object asset)
        {
            if (onLoaded != null)
                onLoaded(asset);
        }, loadProgress, unloadAsset);
    }
}
