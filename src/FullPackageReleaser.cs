/*
 * Copies or unpacks the assets bundled inside the app package into the local asset folders when
 * the local catalog is missing, older than the packaged one, or below the configured minimum
 * version. CheckAndReleaseAssetbundleFromApp spawns a GameObject carrying the component. Awake
 * picks the streaming source folder, and Start runs ReleaseFromFullPackage, then clears isRunning
 * and destroys the object. The release loads both catalogs and checks free space on mobile. It
 * then either reads one zip and extracts it with UnZipMemory or copies each .lua entry through
 * CopyAssetsFromStreamingAssets with limited concurrency, and finally writes the packaged catalog
 * to the local path; progress goes to the static onProcess callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;

public class FullPackageReleaser : MonoBehaviour {		
	/// <summary>
	/// True from spawning until Start's release finishes; stops a second releaser from being
	/// started.
	/// </summary>
	public static bool isRunning { get; private set; }    
    public static Action<long, long, string> onProcess;

	/// <summary>
	/// Returns true only when a new releaser was started; returns false in WwwAssetbundles mode or
	/// while one is already running.
	/// </summary>
	static public bool CheckAndReleaseAssetbundleFromApp()
  	{
  		if (GameConfig.Instance.ResourceLoadMode == GameConfig.ResourceMode.WwwAssetbundles)
  			return false; // Now Don't decomposite assetbundle from fullpackage

		if (isRunning) return false;

		// Adding the component runs Awake at once; Start, and with it the release, begins on a
		// later frame.
		GameObject go = new GameObject();
        go.AddComponent<FullPackageReleaser>();           
        isRunning = true;

        return true;
	}

    /// <summary>
    /// Base location for packaged assets; in per-file mode it points into the assets_android
    /// subfolder.
    /// </summary>
    public string streamingAssetsUrl = string.Empty;        
    void Awake() 
    {
		Current = this;
        streamingAssetsUrl = GameConfig.Instance.streamingUrl;
        if (!GameConfig.Instance.ReleaseFullPackageByZip)
		{
			streamingAssetsUrl += "assets_android/";   
		}
        Debug.Log(string.Format("FullPackageReleaser Info streamingAssetsUrl:{0}", streamingAssetsUrl));
    }
    
    /// <summary>
    /// Clears isRunning only after the release coroutine, including the catalog copy, has finished.
    /// </summary>
    IEnumerator Start()
    {
        yield return StartCoroutine( ReleaseFromFullPackage() );
        isRunning = false;
        yield return null;
        
        Resources.UnloadUnusedAssets();
        GC.Collect();
        yield return null;   
        Destroy(this.gameObject.gameObject);
        Destroy(this.gameObject);
    }

    void Update()
    {

    }
    
    /// <summary>
    /// Loads the packaged catalog, and loads the local catalog only when its file already exists,
    /// so on a first install CatalogInLocal is not loaded here.
    /// </summary>
    IEnumerator GetCatalogData()
    {
        string urlLstNew = GameConfig.Instance.calalogUrlInStreaming;
        Debug.Log(string.Format("GetListFromStreamingAssets url:{0}", urlLstNew));
        yield return StartCoroutine( GameAssetConfig.CatalogInStreaming.LoadFromWWW(urlLstNew) );

        if (File.Exists(GameConfig.Instance.calalogPathInLocal))
        {
            string urlLstOld = GameConfig.Instance.calalogUrlInLocal;
            Debug.Log(string.Format("GetListFromLocal url:{0}", urlLstOld));
            yield return StartCoroutine( GameAssetConfig.CatalogInLocal.LoadFromWWW(urlLstOld) );
        }
        else
        {
            Debug.Log("Dose Not Exists calalog in local : " + GameConfig.Instance.calalogPathInLocal);            
        }
    }
    
    /// <summary>
    /// Overwrites the local catalog file with the packaged one and clones its data into
    /// CatalogInLocal; on a read error it logs and leaves both untouched.
    /// </summary>
    IEnumerator CopyCatalogFile()
    {
        string urlLstNew = GameConfig.Instance.calalogUrlInStreaming;
        WWW w3 = new WWW(urlLstNew);
        yield return w3;
        if (!string.IsNullOrEmpty(w3.error))
        {
            Debug.LogError(w3.error);
            w3.Dispose();
            yield break;
        } 
        File.WriteAllBytes( GameConfig.Instance.calalogPathInLocal, w3.bytes );
        w3.Dispose();
        GameAssetConfig.CatalogInStreaming.CloneDataTo(GameAssetConfig.CatalogInLocal);
        Debug.Log("Replace Asset.xml To " + GameConfig.Instance.calalogPathInLocal);
    }

    /// <summary>
    /// Limit on parallel copies; the launch loop waits only while copingSize is above it, so with
    /// 15 up to 16 copies run at once.
    /// </summary>
    public static int MAX_COPING_SIZE = 15;
    int copingSize = 0;
    /// <summary>
    /// Extracts every entry of an in-memory zip under assetZipRoot, reading in 1 MB chunks.
    /// </summary>
    public IEnumerator UnZipMemory(byte[] data, string txt = "")
    {
        long totalLength = data.Length;
        long zipsize = 0;
        byte[] fdata = new byte[1024 * 1024];        
        int nZipFileNum = 0;
        using (ZipInputStream s = new ZipInputStream(new MemoryStream(data)))
        {
            ZipEntry theEntry;
            while ((theEntry = s.GetNextEntry()) != null)
            {
                string directoryName = Path.GetDirectoryName(theEntry.Name);
                string fileName = Path.GetFileName(theEntry.Name);
                

                // Target paths are built by plain string concatenation with assetZipRoot.
                if (directoryName.Length > 0)
                {
                    Directory.CreateDirectory(GameAssetConfig.assetZipRoot + directoryName);
                }
                if (fileName != string.Empty)
                {
                    string extension = Path.GetExtension(theEntry.Name);
                    bool isBundle = extension == ".unity3d";

                    string filename = GameAssetConfig.assetZipRoot + theEntry.Name;
                    string dir = Path.GetDirectoryName(filename);
                    // Removes any existing file with the entry's base name and any extension,
                    // including the destination itself, before recreating it.
                    if (Directory.Exists(dir))
                    {
                        string assetname = Path.GetFileNameWithoutExtension(theEntry.Name);
                        DirectoryInfo di = new DirectoryInfo(dir);
                        FileInfo[] fis = di.GetFiles(assetname + ".*");
                        foreach (FileInfo fi in fis)
                        {
                            File.Delete(fi.FullName);
                        }
                    }
                    long fileSize = 0;
                    using (FileStream streamWriter = File.Create(filename))
                    {
                        int size = 0;
                        while (true)
                        {
                            size = s.Read(fdata, 0, fdata.Length);
                            if (size > 0)
                            {
                                // Only the first chunk of a .unity3d entry (fileSize still 0) has
                                // its leading 'A' (65) turned into 'U' (85).
                                if (isBundle && fileSize == 0 && fdata[0] == 65) //ENC->UNT
                                {
                                    fdata[0] = 85;
                                }
                                streamWriter.Write(fdata, 0, size);
                                fileSize += size;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    // zipsize adds uncompressed sizes but is compared with the compressed buffer
                    // length, so it is clamped to keep progress at or below the total.
                    zipsize += fileSize;
                }
                if (zipsize > totalLength)
                {
                    zipsize = totalLength;
                }
                ++nZipFileNum;
                // Reports progress and yields once every three entries, directory entries
                // included, so frames keep running during extraction.
                if(nZipFileNum % 3 == 0)
                {
                    LogProcess(zipsize, totalLength, fileName);
                    yield return null;
                }
            }
        }
        yield return null;
    }

    /// <summary>
    /// Copies one packaged .unity3d or .lua file into the bundle or lua root; other extensions are
    /// skipped without touching copingSize.
    /// </summary>
    IEnumerator CopyAssetsFromStreamingAssets(AssetbundleCatalog.GameAssetNode asset)
    {
        if (Path.GetExtension(asset.AssetName) == ".unity3d"
            || Path.GetExtension(asset.AssetName) == ".lua")
        {
            var lua = Path.GetExtension(asset.AssetName) == ".lua";
            string destFile = lua ? Path.Combine(GameAssetConfig.assetLuaRoot, asset.AssetName) :
                Path.Combine(GameAssetConfig.assetBundleRoot, asset.AssetName);            
            if (File.Exists(destFile))
                File.Delete(destFile);

            // Incremented before the first yield, so the caller's copingSize check already sees it
            // when StartCoroutine returns.
            ++copingSize;
            string srcFile = Path.Combine(streamingAssetsUrl, asset.AssetName);

            WWW www = new WWW(srcFile);            
            yield return www; 
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
                --copingSize;
                www.Dispose();
                yield break;
            }

            var path = Path.GetDirectoryName(destFile);
            var createTimes = 1;
            // Retries directory creation every 0.1 s; after more than ten failed attempts, each
            // further try first shows a SystemDirError alert.
            while (true)
            {
                try
                {                
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.ToString());
                }
                if (Directory.Exists(path))
                {
                    break;
                }
                Debug.LogWarning("createTimes:" + createTimes);
                if (createTimes++ > 10)
                {
                    yield return StartCoroutine(GameLaunch.ShowMobileAlert(null, "", GameLaunch.GetErrorText("SystemDirError")  , GameLaunch.GetErrorText("Retry"), string.Empty, false));
                }
                yield return new WaitForSeconds(0.1f);
            }

            // Same first-byte 'A' to 'U' rewrite as in UnZipMemory; write failures are only
            // logged, and the copy still counts as finished.
            try
            {
                byte[] data = www.bytes;
                if (data[0] == (int)'A')
                {
                    data[0] = (int)'U';
                }
                File.WriteAllBytes(destFile, data);
                Debug.Log(string.Format("Copy Asset From :{0} To:{1}",
                    srcFile,
                    destFile));
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.ToString());
            }

            // Unloads the asset bundle if the request produced one, before disposing of the
            // request.
            if (www.assetBundle)
            {
                www.assetBundle.Unload(true);
            }
            www.Dispose();   
            --copingSize;   
        }
    }
    
    /// <summary>
    /// Main release sequence; on every early exit, Start still clears isRunning afterwards.
    /// </summary>
    IEnumerator ReleaseFromFullPackage()
    {        
        yield return StartCoroutine( GetCatalogData() );

        if (!GameAssetConfig.CatalogInStreaming.Valid)
        {
            Debug.Log("Skip Release Assets From Package , No Catalog In StreamingAssets");
            yield break;
        }

        // Skips the release when the local catalog is at least as new as the packaged one, unless
        // its version is below minAssetVersion.
        if (GameAssetConfig.CatalogInLocal.Valid)
        {
            var minAssetVersion = GameConfig.Instance.gameConfigData == null ? string.Empty : GameConfig.Instance.gameConfigData.minAssetVersion;
            var isForceRelease = !string.IsNullOrEmpty(minAssetVersion) && GameAsset.CompareVersion(GameAssetConfig.CatalogInLocal.Version, minAssetVersion) < 0;
            if (!isForceRelease && GameAsset.CompareVersion(GameAssetConfig.CatalogInLocal.Version, GameAssetConfig.CatalogInStreaming.Version) >= 0)
            {
            
                   // Even when skipping, a .b or .zip node whose MD5 field is "+lua" still sets
                   // isForceLocal.
                   GameAssetConfig.CatalogInStreaming.Visit((AssetbundleCatalog.GameAssetNode node) =>
                    {
                        string extension = Path.GetExtension(node.AssetName);
                        switch (extension)
                        {
                            case ".b":
                            case ".zip":
                                if (node.AssetMd5 == "+lua")
                                {
                                    GameAssetConfig.isForceLocal = true;
                                }
                                break;
                        }
                    });
                Debug.Log(string.Format("Skip Release Assets From Package ,The Lastest Assets version:{0}",
                    GameAssetConfig.CatalogInStreaming.Version));
                yield break;
            } 
        }      

        // The release uses the GameLaunch object for status text and alerts; without it nothing is
        // released.
        var launch = FindObjectOfType<GameLaunch>();        
        if (launch == null)
            yield break;
        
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
                // Requires at least 200 MB free and at least the local catalog's totalSize plus
                // 50, shifted down to MB and capped at 1024. Example: totalSize 629145600 gives
                // 600, so 600 MB is needed. Answering 1 to the alert quits the app; otherwise the
                // check repeats, and a negative reading skips it.
                if (lspace < 200 || lspace < Mathf.Min((50 + GameAssetConfig.CatalogInLocal.totalSize) >> 20, 1024))
                {
                    yield return StartCoroutine(GameLaunch.ShowMobileAlert(delegate (int result)
                    {
                        if (result == 1)
                        {
                            Application.Quit();
                        }
                    }, "", GameLaunch.GetErrorText("NotEnoughSpace"), GameLaunch.GetErrorText("Retry"), "", false));
                }
                else
                {
                    break;
                }
            }
        }         

		// Zip mode: the whole package is one assets_android.zip, read into memory and then
		// extracted; read progress is reported as a percentage.
		if (GameConfig.Instance.ReleaseFullPackageByZip) 
		{			
			launch.SetUpdateText ("ReadCompressZip" );
			string url = Path.Combine( streamingAssetsUrl, "assets_android.zip");			
			WWW wZip = new WWW (url);			
            while (!wZip.isDone)
            {
                LogProcess((int)(wZip.progress * 100), 100, "read assets_android zip");                
                yield return null;
            }
            if (!string.IsNullOrEmpty(wZip.error))
            {
                Debug.LogError(wZip.error);
                wZip.Dispose();
                yield break;
            }
			launch.SetUpdateText ("Decompression");
			yield return StartCoroutine (UnZipMemory (wZip.bytes, string.Empty));
			wZip.Dispose ();
		} 
		else
		{
            List<AssetbundleCatalog.GameAssetNode> lst = new List<AssetbundleCatalog.GameAssetNode>();
            List<AssetbundleCatalog.GameAssetNode> lstZIP = new List<AssetbundleCatalog.GameAssetNode>();
            var luaZIP = false;
            // Sorts packaged nodes by extension: .b and .zip go into lstZIP (a "+lua" MD5 also
            // sets isForceLocal) and .lua into lst; other extensions are not collected.
            GameAssetConfig.CatalogInStreaming.Visit((AssetbundleCatalog.GameAssetNode node) =>
            {
                string extension = Path.GetExtension(node.AssetName);
                switch (extension)
                {
                    case ".b":
                    case ".zip":
                        {
                            lstZIP.Add(node);
                            if (node.AssetMd5 == "+lua")
                            {
                                luaZIP = true;
                                GameAssetConfig.isForceLocal = true;
                            }
                            break;
                        }                    
                    case ".lua":
                        {
                            lst.Add(node);
                            break;
                        }
                }
            });

            copingSize = 0;
            launch.SetUpdateText ("Decompression");                            
		    // Copies the .lua nodes, reporting progress by index.
		    for (int i = 0; i < lst.Count; ++i)
    		{
                while (copingSize > MAX_COPING_SIZE)
                {
                    yield return null;        
                }
                StartCoroutine(CopyAssetsFromStreamingAssets(lst[i]));
                LogProcess(i, lst.Count, Path.GetFileNameWithoutExtension(lst[i].AssetName));
            }
            // Waits for all copies to finish before the catalog is written, so the local catalog
            // is replaced only once the files are in place.
            while (copingSize > 0)
            {
                yield return null;        
            }
		}

        // Runs after both modes; in zip mode it is not reached if the zip could not be read.
        yield return StartCoroutine( CopyCatalogFile() );
    }

    /// <summary>
    /// Forwards (done, total, message) to onProcess when one is registered.
    /// </summary>
    private void LogProcess(long sub, long main, string msg)
    {
        if (onProcess == null)
        {
            return;
        }
        onProcess(sub, main, msg);
    }

    /// <summary>
    /// Set in Awake to the latest releaser.
    /// </summary>
    public static FullPackageReleaser Current;
}
