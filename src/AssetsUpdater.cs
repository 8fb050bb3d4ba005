/*
 * Brings local Lua scripts and asset bundles up to date with a catalog from the server.
 * StartUpdate, run as a coroutine, loads the server catalog through GetCatalogData, selects the
 * nodes IsNewVersion reports, checks mobile data and free space, then starts a DownloadAsset
 * coroutine per file with at most MAX_DOWNLOADING_SIZE in flight. The downloads share
 * downloadingSize, dicDownloadBytes and error with StartUpdate, which waits for them to drain.
 * Only when all downloads end without error is the server catalog saved and copied over the local
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using System;

public class AssetsUpdater : MonoBehaviour
{
    /// <summary>
    /// Gets the summed downloaded bytes, the total of all selected files and, from the final
    /// catalog step only, the local catalog path; it is invoked without a null check, so it must be
    /// assigned before StartUpdate.
    /// </summary>
    public delegate void OnUpdateProgress(long mainProgress, long subProgress, string fileName);

	public OnUpdateProgress handleUpdateProgress;

	private float mainProgress;

	/// <summary>
	/// Number of running DownloadAsset coroutines; each raises it before its first yield and lowers
	/// it as its last step, and StartUpdate throttles on it and waits for zero.
	/// </summary>
	private int downloadingSize;

    private long allAssetsSize;

    private long totalDownload;
    private int _MAX_DOWNLOADING_SIZE = 5;

    /// <summary>
    /// Bytes per download URL, summed by GetDownloadSize; each entry ends at the full asset size,
    /// on success or failure, so the sum reaches allAssetsSize.
    /// </summary>
    private Dictionary<string, long> dicDownloadBytes = new Dictionary<string, long>();
    public int MAX_DOWNLOADING_SIZE {
        get { 
            return _MAX_DOWNLOADING_SIZE;
        }
        set {
            // Clamped to at least 1, since a limit of 0 would keep StartUpdate's throttle loop
            // from ever starting a download.
            _MAX_DOWNLOADING_SIZE = Mathf.Max(1, value);
        }
    }

    public static AssetsUpdater Current { get; private set; }

	public UpdateError error { get; private set; }

	public string errorMsg { get; private set; }

	public enum UpdateError
	{
		NoError = 0,
		Unknown = 1,
		InvalidCatalogUrlInServer = 2, //Not Found Or Parse Error
		WriteCatalgFileError = 3,
		NoDatas = 4,
	}

    private List<AssetbundleCatalog.GameAssetNode> listTidChange = new List<AssetbundleCatalog.GameAssetNode>();

    void Awake()
    {
        Current = this;
        error = UpdateError.NoError;
        errorMsg = string.Empty;
    }
    
	private void LogError(UpdateError err, string errorMsgDetail = "" , string errorMsgDetailShow = "")
	{
		// Unknown and NoError keep the previous errorMsg, which lets the exception text set just
		// before LogError(UpdateError.Unknown) reach the log and the GameLaunch text; other codes
		// replace it with the enum name.
		error = err;

		if (error != UpdateError.Unknown && error != UpdateError.NoError)
		{
			errorMsg = err.ToString();
		}

		Debug.LogError("Got Error On AssetsUpdate: " + errorMsg + " " + errorMsgDetail);

		GameLaunch tab = FindObjectOfType<GameLaunch>();

		if (tab != null)
		{
            tab.SetUpdateText("Please Retry, AssetsUpdate Error:" + errorMsg + " " + errorMsgDetailShow) ;
		}
	}

	/// <summary>
	/// 获取最新Assets列表
	/// </summary>
	/// <returns>The assets list.</returns>
	private IEnumerator GetCatalogData()
	{

        // The network is skipped when the local catalog is valid and not older than the configured
        // asset version by CompareVersion; its data is cloned into CatalogInServer, so StartUpdate
        // then finds equal versions and stops without downloading.
        if (GameAssetConfig.CatalogInLocal.Valid && GameAsset.CompareVersion(GameAssetConfig.CatalogInLocal.Version, GameConfig.Instance.gameConfigData.assetVersion.version) >= 0)
        {
            GameAssetConfig.CatalogInLocal.CloneDataTo(GameAssetConfig.CatalogInServer);
            yield break;
        }
		string urlInServer = GameConfig.Instance.calalogUrlInServer;
		Debug.Log(string.Format("GetListFromServer new url:{0}", urlInServer));
		yield return StartCoroutine(GameAssetConfig.CatalogInServer.LoadFromWWW(urlInServer));
	}

	private void StopUpdate()
	{
	}

	public IEnumerator StartUpdate(bool allUpdate = true)
	{
        Debug.Log("Try Update Assets: ");
		error = UpdateError.NoError;
        allAssetsSize = 0;
		yield return StartCoroutine(GetCatalogData());
		if (GameAssetConfig.CatalogInServer == null || !GameAssetConfig.CatalogInServer.Valid)
		{
			LogError(UpdateError.InvalidCatalogUrlInServer);
			StopUpdate();
			yield break;
		}

		if (GameAssetConfig.CatalogInLocal != null &&
		   GameAssetConfig.CatalogInLocal.Valid &&
		   GameAsset.CompareVersion(GameAssetConfig.CatalogInServer.Version, GameAssetConfig.CatalogInLocal.Version) <= 0)
		{
			Debug.Log(string.Format("Got the Assets Version In Server:{0} Is Older than Local{1} , Now Skip Update !", GameAssetConfig.CatalogInServer.Version, GameAssetConfig.CatalogInLocal.Version));
			StopUpdate();
			yield break;
		}

        Debug.Log(string.Format("Find New Version From Server :{0} Is Newer Than Local :{1};", GameAssetConfig.CatalogInServer.Version, GameAssetConfig.CatalogInLocal.Version));
        List<AssetbundleCatalog.GameAssetNode> files = new List<AssetbundleCatalog.GameAssetNode>();
        listTidChange.Clear();
        // With allUpdate false only .lua nodes count, otherwise .lua and .unity3d nodes, and
        // IsNewVersion decides each one. It also fills listTidChange, which the next loop applies
        // to the server catalog.
        GameAssetConfig.CatalogInServer.Visit((AssetbundleCatalog.GameAssetNode node)=>{
            if (!allUpdate)
            {
                if (Path.GetExtension(node.AssetName) == ".lua" && IsNewVersion(node))
                {
                    Debug.Log("Asset Need Update >> " + node.AssetName + " Version >> " + node.AssetVersion);
                    files.Add(node);
                    allAssetsSize += node.AssetSize;
                }
            }
            else
            {
                var ext = Path.GetExtension(node.AssetName);
                if(ext == ".unity3d" || ext == ".lua")
                {
                    if (IsNewVersion(node))
                    {
                        files.Add(node);
                        allAssetsSize += node.AssetSize;
                    }
                }
            }
        });

        foreach (var node in listTidChange)
        {
            GameAssetConfig.CatalogInServer.UpdateAssetNodeState(node);
        }

        Debug.Log(string.Format("Find {0}s Different Assets (size:{1}bytes), Now Will Update!", files.Count, allAssetsSize));
		GameLaunch launch = FindObjectOfType<GameLaunch>();
        if (launch == null)
        {
            yield break;
        }
		//先判断3G
		if (files.Count > 0 && PlatformUtils.IsMobilePlatform && PlatformUtils.GetNetworkStatus() == PlatformUtils.NetworkStatus.ReachableViaWWAN)
		{

		    // On mobile data the size is shown in megabytes, e.g. 3,145,728 bytes as 3.000, and
		    // the coroutine polls each frame until the alert callback clears wait; the button
		    // chosen is not examined.
		    bool wait = true;

		    try
		    {
		        PlatformUtils.ShowAlert(string.Empty, 
		            string.Format(GameLaunch.GetErrorText("DownloadResOn3G"), (allAssetsSize/(1024.0*1024)).ToString("0.000")), GameLaunch.GetErrorText("OK"), string.Empty,
		            (int choose) =>
		            {
		                wait = false;
		            }
		        );
		    }
		    catch (Exception ex)
		    {
		        errorMsg = ex.Message;
                LogError(UpdateError.Unknown);
		        yield break;
		    }

		    while (wait)
		        yield return null;
		}
        //判断空间大小
		if (PlatformUtils.IsMobilePlatform)
		{
			// Loops until GetFreeSpace returns a negative value, which lets the update go on, or
			// more megabytes than the download plus 10: 52,428,800 bytes is 50 MB, so 60 MB or
			// less free shows the alert. Result 1 quits, anything else checks again.
			while (true)
			{
				int lspace = PlatformUtils.GetFreeSpace();
				Debug.LogWarning("FreeSpace:" + lspace + "MB");
				if (lspace < 0)
				{
					break;
				}
                if (lspace <= (allAssetsSize / (1024.0 * 1024.0) + 10) )
                {
                    yield return StartCoroutine(GameLaunch.ShowMobileAlert((int result) =>
                    {
                        if (result == 1)
                        {
                            Application.Quit();
                        }
                    }, string.Empty, GameLaunch.GetErrorText("NotEnoughSpace"), GameLaunch.GetErrorText("Retry"), string.Empty, false));
                }else
                    break;
			}
		}

		if (files.Count > 0)
		{
			launch.SetUpdateText("Downloading");
		}

        dicDownloadBytes.Clear();

        error = UpdateError.NoError;

		for (int i = 0; i < files.Count; ++i)
		{
			while (downloadingSize >= MAX_DOWNLOADING_SIZE)
			{
				yield return null;
			}
		    mainProgress = i / (float)files.Count;

            // StartCoroutine runs DownloadAsset up to its first yield, so downloadingSize is
            // already raised here and the error test below sees failures of earlier downloads. On
            // error no new file starts, and StartUpdate ends only after every started download has
            // finished.
            StartCoroutine(DownloadAsset(files[i]));

            if (error != UpdateError.NoError)
            {
                while (downloadingSize > 0)
                {
                    yield return null;
                }
                Debug.LogError("Update Error : " + errorMsg.ToString());
                StopUpdate();
                yield break;    
            }
		}

        while (downloadingSize > 0)
        {
            yield return null;
        }

        if (error != UpdateError.NoError)
            yield break;

        yield return StartCoroutine(CopyCatalogFileToLocal());

        StopUpdate();
	}

    private IEnumerator CopyCatalogFileToLocal(){
        // The catalog is written to the local path and then cloned into CatalogInLocal, so the
        // file and the in-memory copy both carry the new versions.
        GameAssetConfig.CatalogInServer.UpdateCatalogToXML(null);
        GameAssetConfig.CatalogInServer.Save(GameConfig.Instance.calalogPathInLocal);
        GameAssetConfig.CatalogInServer.CloneDataTo(GameAssetConfig.CatalogInLocal);
        Debug.Log(string.Format("Sava {0} To {1}",GameAssetConfig.CatalogInServer.FileUrl, GameConfig.Instance.calalogPathInLocal));
        handleUpdateProgress(allAssetsSize, allAssetsSize, GameConfig.Instance.calalogPathInLocal);
        yield break;
    }

	private IEnumerator DownloadAsset(AssetbundleCatalog.GameAssetNode assetNode)
	{
        string url = string.Format("{0}/{1}/{2}", GameConfig.Instance.gameConfigData.assetVersion.url, assetNode.AssetVersion,assetNode.AssetName);
        Debug.Log("Download: " + url);
        downloadingSize++;
        handleUpdateProgress(GetDownloadSize(), allAssetsSize, null);
        yield return null;
        dicDownloadBytes.Add(url, 0);
        //保存路径
        string destFile = Path.Combine(Path.GetExtension(assetNode.AssetName) == ".lua" ? GameAssetConfig.assetLuaRoot : GameAssetConfig.assetBundleRoot, assetNode.AssetName);
        // A rejected path still marks its bytes complete and lowers downloadingSize, so
        // StartUpdate's waits can end.
        if (!IsUnderAssetRoot(destFile))
        {
            LogError(UpdateError.Unknown, "Invalid asset path: " + assetNode.AssetName, Path.GetFileName(assetNode.AssetName));
            dicDownloadBytes[url] = assetNode.AssetSize;
            handleUpdateProgress(GetDownloadSize(), allAssetsSize, null);
            downloadingSize--;
            yield break;
        }
        string dir = Path.GetDirectoryName(destFile);
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        else//处理了重复文件的问题。
        {
            // Other files in the target folder with the same base name and any extension are
            // deleted, keeping the destination itself; e.g. for ui/main.unity3d a ui/main.bak is
            // removed.
            string assetname = Path.GetFileNameWithoutExtension(assetNode.AssetName);
            DirectoryInfo di = new DirectoryInfo(dir);
            FileInfo[] fis = di.GetFiles(assetname+".*");
            foreach(FileInfo fi in fis)
            {
                if (string.Equals(fi.FullName, Path.GetFullPath(destFile), StringComparison.Ordinal))
                    continue;
                Debug.Log("Delete File:" + fi.FullName);
                File.Delete(fi.FullName);
            }
        }

        int tempTryTimes = 0;
        string errorMsgDetail = string.Empty;
        WWW www = new WWW(url);
        // Allows attempts 1 to 4. After a failed attempt 1, 2 or 3 the coroutine waits that many
        // seconds and opens a fresh request; only a failure on attempt 4 goes to LogError, and a
        // good write breaks out early.
        while (++tempTryTimes < 5)
        {
            UpdateError tempError = UpdateError.NoError;
            dicDownloadBytes[url] = 0;
            while (!www.isDone)
            {
                if (!string.IsNullOrEmpty(www.error))
                {
                    break;
                }
                int fdownloadsize = (int)(assetNode.AssetSize * www.progress);
                dicDownloadBytes[url] = assetNode.AssetSize <= fdownloadsize ? assetNode.AssetSize : fdownloadsize;
                handleUpdateProgress(GetDownloadSize(), allAssetsSize, null);
                yield return null;
            }

            if (!string.IsNullOrEmpty(www.error))
            {
                tempError = UpdateError.Unknown;
                errorMsgDetail = www.error + " file: " + assetNode.AssetName;
            }

            if (tempError == UpdateError.NoError)
            {
                byte[] data = www.bytes;
                if (data != null && data.Length > 0)
                {
                    // The hash check runs only for a 32-character AssetMd5, compared
                    // case-insensitively with the hash of the downloaded bytes; any other AssetMd5
                    // lets the data through unchecked.
                    if (!string.IsNullOrEmpty(assetNode.AssetMd5) && assetNode.AssetMd5.Length == 32 && !assetNode.AssetMd5.Equals(GameProcedure.GetMd5String(data), StringComparison.OrdinalIgnoreCase))
                    {
                        tempError = UpdateError.Unknown;
                        errorMsgDetail = "Download Asset Data check fail:" + assetNode.AssetName;
                    }
                    else
                    {
                        // A leading 'A' byte is rewritten to 'U' before saving, so the stored file
                        // differs from the bytes just hashed.
                        if (data[0] == 'A') data[0] = (byte)'U';
                        File.WriteAllBytes(destFile, data);
                        Debug.Log(string.Format("Write Asset From :{0} ", destFile));
                        break;//如果数据正确写入就退出这个循环
                    }
                }
                else
                {
                    tempError = UpdateError.NoDatas;
                    errorMsgDetail = "Download Asset Data length 0:" + assetNode.AssetName;
                }
            }
            
            if (tempTryTimes < 4)//重试前中间等待一下
            {
                yield return new WaitForSeconds(tempTryTimes);
                www.Dispose();
                www = new WWW(url);
            }
            else if (tempError != UpdateError.NoError)
            {
                LogError(tempError, errorMsgDetail, Path.GetFileName(assetNode.AssetName));
            }
        }
        www.Dispose();
        // The entry is set to full size whatever the outcome, and downloadingSize drops only after
        // one more frame, so StartUpdate counts this download as running until its progress is
        // final.
        dicDownloadBytes[url] = assetNode.AssetSize;        
        handleUpdateProgress(GetDownloadSize(), allAssetsSize, null);
        yield return null;
        System.GC.Collect();
        downloadingSize--;
    }

    /// <summary>
    /// Both paths are made absolute and the root gets exactly one trailing separator, so a root of
    /// /data/assets does not accept /data/assets2/x; an empty root means the working directory, and
    /// any exception from path resolution gives false.
    /// </summary>
    private static bool IsUnderAssetRoot(string path)
    {
        try
        {
            string root = GameAssetConfig.assetBundleRoot;
            root = Path.GetFullPath(string.IsNullOrEmpty(root) ? "." : root);
            root = root.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    private long GetDownloadSize()
    {
        long totalsize = 0;
        foreach (long fsize in dicDownloadBytes.Values)
        {
            totalsize += fsize;
        }
        return totalsize;
    }

    private bool IsAssetExsits(AssetbundleCatalog.GameAssetNode assetNode)
    {
        string localAssetFile = Path.Combine(GameAssetConfig.assetBundleRoot, assetNode.AssetName);
        if (IsUnderAssetRoot(localAssetFile) && File.Exists(localAssetFile))
        {
            return true;
        }
        return false;
    }

	/// <summary>
	/// No local node: download only when the server tid is AssetsDownloadRoot.None. Equal versions:
	/// download when only the local tid is not None; in the reverse case nothing downloads and a
	/// copy of the server node with tid None is queued in listTidChange. CompareVersion(local,
	/// server) negative: download only when the server tid is None. Otherwise false.
	/// </summary>
	private bool IsNewVersion(AssetbundleCatalog.GameAssetNode serverNode)
	{
        AssetbundleCatalog.GameAssetNode localNode = GameAssetConfig.CatalogInLocal.GetNode(serverNode.AssetName, true);
	    if (localNode == null)
	    {
            return serverNode.tid == (int)AssetsDownloadRoot.None;
	    }
	    int version = GameAsset.CompareVersion(localNode.AssetVersion, serverNode.AssetVersion);
	    if (version == 0)
	    {
	        if (localNode.tid == (int)AssetsDownloadRoot.None && serverNode.tid != (int)AssetsDownloadRoot.None)
	        {
	            AssetbundleCatalog.GameAssetNode tempNode = serverNode.GetCopy();
	            tempNode.tid = (int) AssetsDownloadRoot.None;
	            listTidChange.Add(tempNode);
	        }
	        else if (localNode.tid != (int) AssetsDownloadRoot.None && serverNode.tid == (int) AssetsDownloadRoot.None)
	        {
	            return true;
	        }
	    }
	    else if (version < 0)
	    {
            return serverNode.tid == (int)AssetsDownloadRoot.None;
	    }
		return false;
	}

    private void SaveAssetsDataToLocal(byte[] bytes, AssetbundleCatalog.GameAssetNode assetNode, bool replace = true)
    {
        string destFile = Path.Combine(GameAssetConfig.assetBundleRoot, assetNode.AssetName);
        if (!IsUnderAssetRoot(destFile))
        {
            Debug.LogError("Invalid asset path: " + assetNode.AssetName);
            return;
        }
        if (File.Exists(destFile))
        {
            if (!replace)
                return;
            else
            {
                Debug.Log("Delete File:"+ destFile);
                File.Delete(destFile);
            }
        }
        string dir = Path.GetDirectoryName(destFile);
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        File.WriteAllBytes(destFile, bytes);
        Debug.Log(string.Format("Write Asset From :{0} ",destFile));
    }
}
