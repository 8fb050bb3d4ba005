/*
 * Downloads the catalog's deferred ("later") assets in the background after launch, reporting byte
 * progress and saving the catalog as it goes. Awake registers the instance as Current and starts
 * StartUpdate. StartUpdate gathers the later nodes from the server catalog into files, optionally
 * waits for enough free space on mobile, then takes nodes off the front of files and launches a
 * DownloadAsset coroutine for each, keeping at most MAX_DOWNLOADING_SIZE in flight. The downloads
 * share downloadingSize, dicDownloadBytes and error with that loop, and each marks its node in the
 * server catalog, which is saved locally every saveStep files and once more at the end. Any error
 * stops further launches, and the component then destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;

public class AssetsUpdaterLater : MonoBehaviour
{
    /// <summary>
    /// Receives (bytes done, total bytes, file name); the name is null during downloads and is the
    /// local catalog path on the final call.
    /// </summary>
    public delegate void OnUpdateProgress(long mainProgress, long subProgress, string fileName);
    public OnUpdateProgress handleUpdateProgress;

    int _MAX_DOWNLOADING_SIZE = 5;
    /// <summary>
    /// Limits how many DownloadAsset coroutines run at once; the setter clamps to at least 1 so the
    /// launch loop in StartUpdate can always move on.
    /// </summary>
    public int MAX_DOWNLOADING_SIZE
    {
        get { return _MAX_DOWNLOADING_SIZE; }
        set { _MAX_DOWNLOADING_SIZE = Mathf.Max(1, value); }
    }
    /// <summary>
    /// Points at the most recently awoken instance; set in Awake.
    /// </summary>
    public static AssetsUpdaterLater Current { get; private set; }
    /// <summary>
    /// Shared by all running downloads: if any of them sets a value other than NoError, StartUpdate
    /// stops launching new ones.
    /// </summary>
    public UpdateError error { get; private set; }
    public string errorMsg { get; private set; }
    public enum UpdateError
    {
        NoError = 0,
        Unknown = 1,
        InvalidCatalogUrlInServer = 2,
        WriteCatalgFileError = 3,
        NoDatas = 4,
    }

    float mainProgress = 0.0f;
    int downloadingSize = 0;
    long allAssetsSize = 0;
    long totalDownload = 0;    
    /// <summary>
    /// Pending nodes; StartUpdate always takes the head, so the order here is the download order
    /// (see RearrangeUpdate).
    /// </summary>
    List<AssetbundleCatalog.GameAssetNode> files = new List<AssetbundleCatalog.GameAssetNode>();
    /// <summary>
    /// Bytes received per download URL; GetDownloadSize sums these for progress.
    /// </summary>
    Dictionary<string, long> dicDownloadBytes = new Dictionary<string, long>();

    void Awake()
    {
        Current = this;
        error = UpdateError.NoError;
        errorMsg = string.Empty;        
        StartCoroutine(StartUpdate());
    }	

	/// <summary>
	/// errorMsg is overwritten with the enum name only for specific errors; for Unknown the caller
	/// fills errorMsg first, so the logged text keeps that detail.
	/// </summary>
	void LogError( UpdateError err )
	{
		error = err;
        if (error != UpdateError.Unknown && error != UpdateError.NoError)
        {
            errorMsg = err.ToString();
        }
        Debug.LogError("Got Error On AssetsUpdateLater: " + errorMsg);
	}

    /// <summary>
    /// Removes only this component, which ends its coroutines; the GameObject stays.
    /// </summary>
    void StopUpdate()
    {
        Destroy(this);
    }

    /// <summary>
    /// Moves a still-pending node to the front so the next free slot downloads it; nodes already
    /// launched or not in the list are ignored.
    /// </summary>
    public void RearrangeUpdate(AssetbundleCatalog.GameAssetNode node)
    {
        if (files.Contains(node))
        {
            files.Remove(node);
            files.Insert(0, node);
        }
    }

    public IEnumerator StartUpdate()
    {
        Debug.Log("Try Update Later Assets: ");
        error = UpdateError.NoError;
        this.allAssetsSize = 0;
        if (GameAssetConfig.CatalogInServer == null || !GameAssetConfig.CatalogInServer.Valid)
        {
            this.LogError(UpdateError.InvalidCatalogUrlInServer);
            StopUpdate();
            yield break;
        }

        List<string> laterAssets = GameAssetConfig.CatalogInServer.laterAssets;
        if (laterAssets == null || laterAssets.Count == 0)
        {
            Debug.Log("No Later Assets, Now Skip Update !");
            StopUpdate();
            yield break;
        }

        files.Clear();
        foreach (var assetName in laterAssets)
        {
            var node = GameAssetConfig.CatalogInServer.GetNode(assetName, false);
            if (node != null)
            {
                Debug.Log("Later Asset Need Update >> " + node.AssetName + " Version >> " + node.AssetVersion);
                files.Add(node);
                this.allAssetsSize += node.AssetSize;
            }
        }
        Debug.Log(string.Format("Find {0}s Later Assets (size:{1}bytes), Now Will Update!", files.Count, this.allAssetsSize));
        // On mobile, free space in MB must exceed the total later size plus 10 MB. A negative
        // reading skips the check; otherwise an alert repeats with Retry until there is room or
        // the user answers 1, which proceeds anyway.
        if (PlatformUtils.IsMobilePlatform)
        {
            while (true)
            {
                var lspace = PlatformUtils.GetFreeSpace();
                Debug.LogWarning("FreeSpace:" + lspace + "MB");
                if (lspace < 0)
                {
                    break;
                }
                if (lspace <= this.allAssetsSize / (1024d * 1024d) + 10)
                {
                    var skip = false;
                    yield return StartCoroutine(GameLaunch.ShowMobileAlert(delegate (int result)
                    {
                        if (result == 1)
                        {
                            skip = true;
                        }
                    }, "", GameLaunch.GetErrorText("NotEnoughSpace"), GameLaunch.GetErrorText("Retry"), "", false));
                    if (skip)
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
        }

        dicDownloadBytes.Clear();
        error = UpdateError.NoError;        
        int fileCount = files.Count;
        // Catalog save interval. Example: 1000 files give saveStep 100, maxSaveIndex 900 (1000 %
        // 100 = 0 is at most 50) and nextSaveIndex 105, so intermediate saves happen at i = 106,
        // 206, ... 806; saves near the end are left to the final copy.
        int saveStep = Mathf.Clamp(fileCount / 10, 80, 200);
        float maxSaveIndex = fileCount % saveStep <= saveStep / 2 ? fileCount - saveStep : fileCount;
        int nextSaveIndex = MAX_DOWNLOADING_SIZE + saveStep;
        for (int i = 0; i < fileCount; i++)
        {
            // Waits for a free slot; each DownloadAsset increments downloadingSize when started
            // and decrements it when finished.
            while (downloadingSize >= MAX_DOWNLOADING_SIZE)
                yield return null;
            mainProgress = (float)i / fileCount;
            // Takes the head rather than files[i] so that reordering by RearrangeUpdate takes
            // effect; the loop still runs fileCount times.
            StartCoroutine(DownloadAsset(files[0]));
            files.RemoveAt(0);
            // error reflects downloads that have already failed; downloads still in flight are
            // allowed to finish before stopping.
            if (error != UpdateError.NoError)
            {
                while (downloadingSize > 0)
                    yield return null;
                Debug.LogError("Later Update Error : " + errorMsg);
                StopUpdate();
                yield break;
            }
            if(i > nextSaveIndex && i < maxSaveIndex)
            {
                SaveCatalogFileToLocal(this.mainProgress);
                nextSaveIndex += saveStep;
            }
        }
        // Drains the remaining downloads before the final save so that their node updates are
        // included.
        while (downloadingSize > 0)
            yield return null;

        if (error != UpdateError.NoError)
        {
            StopUpdate();
            yield break;
        }
        yield return StartCoroutine(CopyCatalogFileToLocal());
        StopUpdate();
        GC.Collect();
    }

    void SaveCatalogFileToLocal(float progress)
    {
        // The save and the clone into the local catalog run inside the callback passed to
        // UpdateCatalogToXML.
        GameAssetConfig.CatalogInServer.UpdateCatalogToXML(() =>
        {
            GameAssetConfig.CatalogInServer.Save(GameConfig.Instance.calalogPathInLocal);
            GameAssetConfig.CatalogInServer.CloneDataTo(GameAssetConfig.CatalogInLocal);
        }, 3f);
        Debug.Log(string.Format("Later Update {0} To {1} progress:{2}", 
			GameAssetConfig.CatalogInServer.FileUrl,
            GameConfig.Instance.calalogPathInLocal,
            progress
		));
    }

    /// <summary>
    /// Saves the server catalog directly to the local path, mirrors it into CatalogInLocal, then
    /// reports completion as allAssetsSize of allAssetsSize.
    /// </summary>
    IEnumerator CopyCatalogFileToLocal()
    {
        GameAssetConfig.CatalogInServer.UpdateCatalogToXML(null, 0f);
        GameAssetConfig.CatalogInServer.Save(GameConfig.Instance.calalogPathInLocal);
        GameAssetConfig.CatalogInServer.CloneDataTo(GameAssetConfig.CatalogInLocal);
        Debug.Log(string.Format("Later Update Save {0} To {1}",
           GameAssetConfig.CatalogInServer.FileUrl,
            GameConfig.Instance.calalogPathInLocal
        ));
        if (this.handleUpdateProgress != null)
        {
            this.handleUpdateProgress(allAssetsSize, allAssetsSize, GameConfig.Instance.calalogPathInLocal);
        }
        yield break;
    }

    /// <summary>
    /// Sum of per-URL progress across active and finished downloads.
    /// </summary>
    long GetDownloadSize()
    {
        var size = 0L;
        foreach(var value in dicDownloadBytes.Values)
        {
            size += value;
        }
        return size;
    }

    /// <summary>
    /// Downloads one node from &lt;asset url&gt;/&lt;version&gt;/&lt;name&gt; into the lua root or
    /// the bundle root, chosen by the .lua extension.
    /// </summary>
    IEnumerator DownloadAsset(AssetbundleCatalog.GameAssetNode assetNode)
    {
        string url = string.Format("{0}/{1}/{2}"
            , GameConfig.Instance.gameConfigData.assetVersion.url, assetNode.AssetVersion, assetNode.AssetName);

        Debug.Log("Later Download: " + url);
        ++downloadingSize;
        if (handleUpdateProgress != null)
        {
            handleUpdateProgress(GetDownloadSize(), this.allAssetsSize, null);
        }
        // Yields once before registering the URL; Add throws if the same URL is already tracked.
        yield return null;        
        dicDownloadBytes.Add(url, 0);

        string destFile = Path.Combine(Path.GetExtension(assetNode.AssetName) == ".lua" ? GameAssetConfig.assetLuaRoot : GameAssetConfig.assetBundleRoot, assetNode.AssetName);
        string dir = Path.GetDirectoryName(destFile);
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        else
        {
            // Deletes other files in the target directory that share the asset's base name with a
            // different extension, keeping the destination path itself.
            string assetname = Path.GetFileNameWithoutExtension(assetNode.AssetName);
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

        int tempTryTimes = 0;
        string errorMsgDetail = string.Empty;        
        WWW www = new WWW(url);
        // Retry loop: a transport error ends it at once with error set, an MD5 mismatch or an
        // empty body retries with a new request, and a successful write ends it.
        while (true)
        {                    	
            ++tempTryTimes;
            var tempError = UpdateError.NoError;
            dicDownloadBytes[url] = 0;
            while (!www.isDone)
            {                
                if (!string.IsNullOrEmpty(www.error))
                {
                    break;
                }

                // Estimates bytes from progress, capped at AssetSize so that this entry never
                // counts more than the asset's size.
                int fdownloadsize = (int)(assetNode.AssetSize * www.progress);
                dicDownloadBytes[url] = assetNode.AssetSize <= fdownloadsize ? assetNode.AssetSize : fdownloadsize;
                if (this.handleUpdateProgress != null)
                {
                    handleUpdateProgress(GetDownloadSize(), this.allAssetsSize, null);
                }
                yield return null;
            }

            if (!string.IsNullOrEmpty(www.error))
            {
                tempError = UpdateError.Unknown;
                errorMsgDetail = www.error + " Later file: " + assetNode.AssetName;
                errorMsg = errorMsgDetail;
                LogError(tempError);
                break;
            }

            if (tempError == UpdateError.NoError)
            {
                byte[] data = www.bytes;
                if (data != null && data.Length > 0)
                {
                    // The checksum is enforced only when the catalog MD5 is a 32-character string;
                    // the comparison ignores case.
                    if (!string.IsNullOrEmpty(assetNode.AssetMd5) && assetNode.AssetMd5.Length == 32
                        && !assetNode.AssetMd5.Equals(GameProcedure.GetMd5String(data), System.StringComparison.OrdinalIgnoreCase))
                    {
                        tempError = UpdateError.Unknown;
                        errorMsgDetail = "Download Asset Data check fail:" + assetNode.AssetName;
                    }
                    else
                    {
                        // A leading 'A' byte is rewritten to 'U' before writing, the same rewrite
                        // FullPackageReleaser applies.
                        if (data[0] == (int)'A')
                        {
                            data[0] = (byte)'U';
                        }

                        try
                        {
                            File.WriteAllBytes(destFile, data);
                        }
                        catch (Exception e)
                        {
                            errorMsg = e.Message + " Later file: " + assetNode.AssetName;
                            LogError(UpdateError.Unknown);
                            break;
                        }
                        Debug.Log(string.Format("Write Later Asset From :{0} ",
                            destFile));

                        // Records a copy with tid set to 0 in the server catalog;
                        // SaveCatalogFileToLocal and CopyCatalogFileToLocal later write that
                        // catalog to disk.
                        var newNode = assetNode.GetCopy();
                        newNode.tid = 0;
                        GameAssetConfig.CatalogInServer.UpdateAssetNodeState(newNode);                                
                        break;
                    }
                }
                else
                {
                    tempError = UpdateError.NoDatas;
                    errorMsgDetail = "Download Later Asset Data length 0:" + assetNode.AssetName + ", " + tempTryTimes;
                }
            }

            // Back-off from the fourth attempt: waits tempTryTimes seconds (4, 5, ... 10). The
            // value is capped at 10 after waiting, so from the eleventh attempt on each wait is 11
            // seconds.
            if (tempTryTimes > 3)
            {
                Debug.LogError(errorMsgDetail);
                yield return new WaitForSeconds(tempTryTimes);
                if (tempTryTimes > 10)
                {
                    tempTryTimes = 10;
                }
            }
            www.Dispose();
            www = new WWW(url);
        }        
        www.Dispose();
        // Counts the asset as fully downloaded for progress on every exit path, including
        // failures.
        dicDownloadBytes[url] = assetNode.AssetSize;
        if (handleUpdateProgress != null)
        {
            handleUpdateProgress(GetDownloadSize(), this.allAssetsSize, null);
        }
        
        yield return null;        
        --downloadingSize;
    }
}
