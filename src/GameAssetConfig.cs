/*
 * Holds asset bundle path settings and turns asset names into file paths and URLs. Init fixes the
 * ".unity3d" suffix and the remote root URL, and picks the URL-building delegate that GetUrl
 * calls, based on AssetBundleLoadType and UpdateTypes. It also creates the local, streaming and
 * server catalog components once. isReadFromLocal compares the local and streaming catalogs to
 * choose between the downloaded copy and the streaming copy, and GetWwwPath builds the remote URL
 * from the local catalog's version. Init should run before the path helpers, since the suffix is
 * unset until then.
 */
using System;
using UnityEngine;

public static class GameAssetConfig
{
    public enum AssetBundleLoadTypes
    {
        Resource,
        File,
        WWW,
    }

    public enum AssetbundleUpdateTypes
    {
        Never,
        Pre,
        Require,
    }

    /// <summary>
    /// Resource is the default; for it, Init assigns no URL delegate.
    /// </summary>
    public static AssetBundleLoadTypes AssetBundleLoadType = AssetBundleLoadTypes.Resource;

    public static string assetBundleRoot = System.IO.Path.Combine(Application.persistentDataPath, "fy/assetbundles/");
    public static string assetZipRoot = System.IO.Path.Combine(Application.persistentDataPath, "fy/");
    private static Dlgt_GetAssetbundleUrl handleGetAssetbundleUrl = null;

    public static AssetbundleUpdateTypes UpdateTypes = AssetbundleUpdateTypes.Never;

    public static string assetLuaRoot = System.IO.Path.Combine(Application.dataPath, "StreamingAssets/lua/");
    /// <summary>
    /// Built from the same persistentDataPath subfolder as assetBundleRoot, so GetStreamingPath and
    /// GetLocalPathWithoutVersion return the same path for a name.
    /// </summary>
    public static string assetBundleStreamingRoot = System.IO.Path.Combine(Application.persistentDataPath, "fy/assetbundles/");

    public static string GetLocalPath(string assetName)
    {
        return GetLocalPathWithoutVersion(assetName);
    }

    public static string GetStreamingPath(string assetName)
    {
        if (Application.platform != RuntimePlatform.Android &&
           Application.platform != RuntimePlatform.IPhonePlayer &&
           Application.platform != RuntimePlatform.WindowsPlayer &&
           Application.platform != RuntimePlatform.OSXPlayer &&
           !Application.isEditor)
        {
            return string.Empty;
        }
        int suffixIndex = assetName.LastIndexOf('.');
        if (suffixIndex > 0)
        {
            assetName = assetName.Substring(0, suffixIndex);
        }
        string assnameWithSuffix = string.Format("{0}{1}", assetName, Prefix);
        return System.IO.Path.Combine(assetBundleStreamingRoot, assnameWithSuffix);
    }

    /// <summary>
    /// Drops the text from the last dot onward and appends Prefix, so after Init "ui/login.prefab"
    /// becomes assetBundleRoot plus "ui/login.unity3d". A dot at index 0 is kept. On platforms
    /// other than the listed players and the editor, the result is empty. Before Init, Prefix is
    /// null, which string.Format writes as empty.
    /// </summary>
    public static string GetLocalPathWithoutVersion(string assetName)
    {
        if (Application.platform != RuntimePlatform.Android &&
           Application.platform != RuntimePlatform.IPhonePlayer &&
           Application.platform != RuntimePlatform.WindowsPlayer &&
           Application.platform != RuntimePlatform.OSXPlayer &&
           !Application.isEditor)
        {
            return string.Empty;
        }
        int suffixIndex = assetName.LastIndexOf('.');
        if (suffixIndex > 0)
        {
            assetName = assetName.Substring(0, suffixIndex);
        }
        string assnameWithSuffix = string.Format("{0}{1}", assetName, Prefix);
        return System.IO.Path.Combine(assetBundleRoot, assnameWithSuffix);
    }

    /// <summary>
    /// Forced local, or a streaming entry that is missing or has a nonzero tid, means local.
    /// Otherwise local wins only if its version is numerically newer: "12" over "10" is true, "10"
    /// over "10" is false. Without a local catalog entry, the answer is false unless forced.
    /// </summary>
    public static bool isReadFromLocal(string assetName)
    {
        if (isForceLocal)
        {
            return true;
        }

        AssetbundleCatalog.GameAssetNode localNode = CatalogInLocal.GetNode(assetName, false);
        if (localNode == null)
        {
            return false;
        }

        AssetbundleCatalog.GameAssetNode streamingNode = CatalogInStreaming.GetNode(assetName, true);
        if (streamingNode == null || streamingNode.tid != 0)
        {//streamingassets里没有现在的assetbundle 或者是被动态改变过
            return true;
        }

        if (GameAsset.CompareVersion(localNode.AssetVersion, streamingNode.AssetVersion) > 0)//local的版本号比streaming的版本号新
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Scenes map to "assets/scenes/" plus the name, with its extension kept. Other names lose
    /// their extension. Both results are lowercased, so "UI/Login.prefab" gives "ui/login".
    /// </summary>
    public static string GetAssetName(string assetName, GameAsset.AssetTypes assetType)
    {
        string name = string.Empty;
        if (assetType == GameAsset.AssetTypes.Scene)
        {
            name = string.Format("assets/scenes/{0}", assetName);
        }
        else
        {
            name = assetName;
            int suffixIndex = name.LastIndexOf('.');
            if (suffixIndex > 0)
            {
                name = name.Substring(0, suffixIndex);
            }
        }
        return name.ToLower();
    }

    public static string GetFullAssetName(string assetName, GameAsset.AssetTypes assetType = GameAsset.AssetTypes.Object)// 传进来的assetName 带 Suffix 上面的函数去掉尾椎
    {
        return GetAssetName(assetName, assetType) + GameAssetConfig.Prefix;
    }

    public static string GetDefaultAssetNameByID(int id)
    {
        return CatalogInLocal.GetDefaultAssetNameByID(id);
    }

    public static string GetDefaultAssetName(string fullAssetName)
    {
        return CatalogInLocal.GetDefaultAssetName(fullAssetName);
    }

    public static AssetbundleCatalog.GameAssetNode GetAssetNode(string fullAssetName)
    {
        return CatalogInLocal.GetNode(fullAssetName, false);
    }

    /// <summary>
    /// Windows paths start with a drive letter, so they need three slashes to form a file URL;
    /// elsewhere the absolute path supplies its own leading slash.
    /// </summary>
    public static string GetLocalUrl(string fullAssetName, GameAsset.AssetTypes assetType = GameAsset.AssetTypes.Object)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            return "file:///" + GameAssetConfig.GetLocalPath(fullAssetName);
        }
        return "file://" + GameAssetConfig.GetLocalPath(fullAssetName);
    }

    /// <summary>
    /// Needs a delegate assigned by Init. If none has been assigned, as with load type Resource on
    /// a first Init, this call throws NullReferenceException.
    /// </summary>
    public static string GetUrl(string fullAssetName)
    {
        return handleGetAssetbundleUrl(fullAssetName);
    }

    /// <summary>
    /// With version "12" and name "ui/login.unity3d", this gives RootUrl + "/12/ui/login.unity3d".
    /// Names without a local catalog entry give an empty string.
    /// </summary>
    public static string GetWwwPath(string assName)
    {
        AssetbundleCatalog.GameAssetNode node = CatalogInLocal.GetNode(assName, false);
        if (node == null)
        {
            return string.Empty;
        }
        return string.Format("{0}/{1}/{2}", RootUrl, node.AssetVersion, node.AssetName);
    }

    public static bool Init()
    {
        Prefix = ".unity3d";
        RootUrl = GameConfig.Instance.gameConfigData.assetVersion.url;
		// For WWW with Pre, a name uses the local file URL when isReadFromLocal agrees, and
		// otherwise the streaming path, which carries no file scheme. Require first checks
		// IsNewestAsset and falls back to the remote GetWwwPath when no local file exists. Never
		// yields empty URLs. File always uses the local file URL.
		if (AssetBundleLoadType == AssetBundleLoadTypes.WWW)
		{
            if (UpdateTypes == AssetbundleUpdateTypes.Pre)
            {
                if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    handleGetAssetbundleUrl = delegate(string assName)
                    {
                        return (isReadFromLocal(assName)) ? "file:///" + GetLocalPath(assName) : GetStreamingPath(assName);
                    };
                }
                else
                {
                    handleGetAssetbundleUrl = delegate(string assName)
                    {
                        return (isReadFromLocal(assName)) ? "file://" + GetLocalPath(assName) : GetStreamingPath(assName);
                    };
                }
            }
            else if (UpdateTypes == AssetbundleUpdateTypes.Require)
            {
                if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    handleGetAssetbundleUrl = delegate(string assName)
                    {
                        return (IsNewestAsset(assName)) ? (isReadFromLocal(assName) ? "file:///" + GetLocalPath(assName) : GetStreamingPath(assName)) : GetWwwPath(assName);
                    };
                }
                else
                {
                    handleGetAssetbundleUrl = delegate(string assName)
                    {
                        return (IsNewestAsset(assName)) ? (isReadFromLocal(assName) ? "file://" + GetLocalPath(assName) : GetStreamingPath(assName)) : GetWwwPath(assName);
                    };
                }
            }
            else
            {
                handleGetAssetbundleUrl = delegate(string assName)
                {
                    return string.Empty;
                };
            }
		}
		else if (AssetBundleLoadType == AssetBundleLoadTypes.File)
		{
			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
			{
				handleGetAssetbundleUrl = delegate(string assName)
				{
					return "file:///" + GetLocalPath(assName);
				};
			}
			else
			{
				handleGetAssetbundleUrl = delegate(string assName)
				{
					return "file://" + GetLocalPath(assName);
				};
			}
        }
        // Each catalog is created only when missing and is kept across scene loads, so calling
        // Init again reuses the same three components.
        if (CatalogInStreaming == null)
        {
            CatalogInStreaming = new GameObject("CatalogInStreaming").AddComponent<AssetbundleCatalog>();
            GameObject.DontDestroyOnLoad(CatalogInStreaming.gameObject);
        }
        if (CatalogInServer == null)
        {
            CatalogInServer = new GameObject("CatalogInServer").AddComponent<AssetbundleCatalog>();
            GameObject.DontDestroyOnLoad(CatalogInServer.gameObject);
        }
        if (CatalogInLocal == null)
        {
            CatalogInLocal = new GameObject("CatalogInLocal").AddComponent<AssetbundleCatalog>();
            GameObject.DontDestroyOnLoad(CatalogInLocal.gameObject);
        }
        return true;
    }

    /// <summary>
    /// True when a file exists at the local path built for the name.
    /// </summary>
    public static bool IsNewestAsset(string assetName)
    {
        return !string.IsNullOrEmpty(AssetsCache.FindAssetFileInLocal(assetName, CurrentVersion));
    }

    public static string Prefix
    {
        get;
        set;
    }

    public static string RootUrl
    {
        get;
        set;
    }

    public static AssetbundleCatalog CatalogInLocal
    {
        get;
        set;
    }

    public static AssetbundleCatalog CatalogInStreaming
    {
        get;
        set;
    }

    public static AssetbundleCatalog CatalogInServer
    {
        get;
        set;
    }

    /// <summary>
    /// Empty until Init has created the local catalog.
    /// </summary>
    public static string CurrentVersion
    {
        get
        {
            if (CatalogInLocal == null)
            {
                return string.Empty;
            }
            return CatalogInLocal.Version;
        }
    }

    private delegate string Dlgt_GetAssetbundleUrl(string assetName);

    public static bool isForceLocal = false;
}
