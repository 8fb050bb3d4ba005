/*
 * Keeps a catalog of game assets parsed from a GameAssetSummary XML, with each asset's md5,
 * version, size and two ids, a map from positive ids to names, and the laterAssets name list.
 * LoadFromWWW fetches the text and LoadWithXml parses it. UpdateAssetNodeState changes one node,
 * UpdateCatalogToXML then rebuilds innerXml, and Save writes innerXml to disk. GetNode and
 * GetDefaultAssetName lowercase the name they are given, but parsing stores names as written, so
 * only names stored in lower case can be found.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System;
using UnityEngine;
using LitJson;
using ICSharpCode.SharpZipLib.Zip;
public class AssetbundleCatalog : MonoBehaviour
{
	/// <summary>
	/// Loaded assets are required, since a null assets makes the Dictionary constructor throw. The
	/// collections are new, so later adds and removes in one catalog don't reach the other. The
	/// GameAssetNode objects are still shared.
	/// </summary>
	public void CloneDataTo(AssetbundleCatalog dest)
	{
        dest.assets = new Dictionary<string, GameAssetNode>(assets);
		if(defaultAssets != null)
            dest.defaultAssets = new Dictionary<int, string>(defaultAssets);
		if(laterAssets != null)
            dest.laterAssets = new List<string>(laterAssets);
		dest.Version = Version;
		dest.FileUrl = FileUrl;
		dest.innerXml = innerXml;

        dest.isDataChanged = isDataChanged;
	}
    /// <summary>
    /// A tid of 0 or below -5 takes the asset off laterAssets. Any other tid, positive or -1 to -5,
    /// puts it on once. The node then replaces the stored entry, and the change flag lets
    /// UpdateCatalogToXML rebuild.
    /// </summary>
    public void UpdateAssetNodeState(GameAssetNode node)
    {
        if (node.tid == 0 || node.tid < -5)
        {
            laterAssets.Remove(node.AssetName);
        }
        else
        {
            if (!laterAssets.Contains(node.AssetName))
                laterAssets.Add(node.AssetName);
        }
        assets[node.AssetName] = node;
        isDataChanged = true;
    }
    /// <summary>
    /// For example, version "12" gives ".12". An unknown asset gives an empty string after a logged
    /// warning.
    /// </summary>
    public string GetAssetVersion(string assetName)
    {
        GameAssetNode node = GetNode(assetName, false);
        if (node == null)
            return string.Empty;

        return "." + node.AssetVersion;
    }

    /// <summary>
    /// 获取assets中的资源
    /// </summary>
    /// <param name="assetName">资源名</param>
    /// <param name="isTry">是否是尝试性查找（不存在的话不打印警告）</param>
    public GameAssetNode GetNode(string assetName, bool isTry = false)
    {
        if (assets == null)
            return null;

        GameAssetNode node;
        // isTry only silences the log. A missing asset returns null either way.
        if (!assets.TryGetValue(assetName.ToLower(), out node) && !isTry)
        {
            Debug.Log("Cant find Game asset: " + assetName);
        }
        return node;
    }

    /// <summary>
    /// For an asset with tid above 0, this returns the name of the asset whose id equals that tid:
    /// tid 7 yields the asset with id 7. Otherwise the given name comes back unchanged.
    /// </summary>
    public string GetDefaultAssetName(string assetName)
    {
        if (assets == null || defaultAssets == null)
            return assetName;

        GameAssetNode node;
        if (!assets.TryGetValue(assetName.ToLower(), out node) )
        {
            Debug.Log("Cant find Game asset: " + assetName);
        }
        if (node != null && node.tid > 0)
        {
            return GetDefaultAssetNameByID(node.tid); }
        else
            return assetName;
    }
    /// <summary>
    /// This gives an empty string only when no catalog is loaded. A loaded catalog without the id
    /// returns null, because TryGetValue leaves assetname null.
    /// </summary>
    public string GetDefaultAssetNameByID(int id)
    {
        if (defaultAssets == null )
            return string.Empty;

        string assetname;
        if (!defaultAssets.TryGetValue(id, out assetname))
        {
            Debug.Log("Cant find default Game asset id: " + id);
        }
        
        return assetname;
    }

    /// <summary>
    /// 加载本地或远程服务器上的配置文件
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public IEnumerator LoadFromWWW(string url)
    {
		// The URL is tried up to three times. An error or an empty body disposes the request and
		// tries again, and the first good body is parsed and ends the loop.
		for ( int i = 0; i < 3; i++ )
		{
			WWW www = new WWW( url );
	        yield return www;
	        Debug.Log( string.Format( "Assets >> Load Catalog From:{0} times:{1}", url, i ) );
			if ( !string.IsNullOrEmpty(www.error) || www.bytes == null || www.bytes.Length <= 0)
			{
	            if (!string.IsNullOrEmpty(www.error))
	                Debug.Log("Warning! Can not load GameAssets Catalog File xml! From " + url + " error:" + www.error);
	            else
	                Debug.Log("Warning! Can not load GameAssets Catalog File xml! From " + url);
				www.Dispose();
			}
			else
			{
				string xml = Encoding.UTF8.GetString( www.bytes );
				LoadWithXml( xml );
				www.Dispose();
				break;
			}
		}
        // Valid also holds for a catalog loaded earlier, so FileUrl gets this url even if all
        // three tries failed then.
        FileUrl = Valid ? url : string.Empty;
    }
    /// <summary>
    /// A null or empty string changes nothing. Each GameAssetSummary root replaces all three
    /// collections and resets totalSize. innerXml takes the text even when no such root exists.
    /// </summary>
    public void LoadWithXml(string xml)
    {
        if(!string.IsNullOrEmpty(xml))
        {
            ArrayList arr = XMLHandler.ParseXML(xml);

            foreach (Hashtable rootht in arr)
            {
                string nodename = rootht[XMLHandler.NODE_NAME] as string;
                if (nodename == "GameAssetSummary")
                {
                    Version = (string)rootht["Version"];

                    assets = new Dictionary<string, GameAssetNode>();
                    defaultAssets = new Dictionary<int, string>();
                    laterAssets = new List<string>();
                    this.totalSize = 0;
                    ArrayList assetnodes = rootht[XMLHandler.NODES] as ArrayList;
                    object tid = null;
                    foreach (Hashtable htnode in assetnodes)
                    {
                        string AssetName = (string)htnode["name"];
                        string AssetMd5 = (string)htnode["md5"];
                        string AssetVersion = (string)htnode["version"];
                        // size must be present and numeric, otherwise int.Parse throws and the
                        // catalog is left half filled.
                        int AssetSize = int.Parse((string)htnode["size"]);
                        int id = 0;
                        int upTid = 0;
                        // A tid attribute takes precedence, so its node keeps id 0. A tid above 0,
                        // or exactly -1, goes onto laterAssets. Only a positive id enters
                        // defaultAssets.
                        tid = htnode["tid"];

                        if (tid != null)
                        {
                            upTid = int.Parse((string)tid);

                            if (upTid > 0 || upTid == -1)
                            {
                                laterAssets.Add(AssetName);
                            }
                        }
                        else
                        {
                            tid = htnode["id"];
                            if (tid != null)
                            {
                                id = int.Parse((string)tid);
                                if (id > 0) { defaultAssets[id] = AssetName; }
                            }
                        }
                        
                        GameAssetNode node = new GameAssetNode(AssetName, AssetMd5, AssetVersion, AssetSize, id, upTid);
                        // A duplicate name overwrites the earlier node, but its size is still
                        // added to totalSize.
                        assets[AssetName] = node;
                        this.totalSize += AssetSize;
                    }
                }
            }

            innerXml = xml;
        }
    }
    /// <summary>
    /// Keys are sorted, so the output order is stable. id and tid are written only when nonzero.
    /// </summary>
    public void ConvertCatalogToXML()
    {
        if (assets == null)
            return;
        ArrayList assetnodes = new ArrayList();
        ArrayList keyarr = new ArrayList(assets.Keys);
        keyarr.Sort();
        for (int i = 0; i < keyarr.Count; i++)
        {
            GameAssetNode node = assets[keyarr[i] as string];
            Hashtable htn = new Hashtable();
            htn[XMLHandler.NODE_NAME] = "asset";
            htn["name"] = node.AssetName;
            htn["md5"] = node.AssetMd5;
            htn["version"] = node.AssetVersion;
            htn["size"] = node.AssetSize;
            if (node.id != 0) htn["id"] = node.id.ToString();
            if (node.tid != 0) htn["tid"] = node.tid.ToString();
            assetnodes.Add(htn);
        }

        ArrayList keyval = new ArrayList();
        Hashtable hts = new Hashtable();
        hts[XMLHandler.NODE_NAME] = "GameAssetSummary";
        hts["Version"] = Version;
        hts["Count"] = assets.Count.ToString();
        hts[XMLHandler.NODES] = assetnodes;
        keyval.Add(hts);

        string strConfigXML = XMLHandler.ParseArrayList(keyval);

        innerXml = strConfigXML;

        return;
    }

    /// <summary>
    /// This gives the same summary, built by hand. A node with both id and tid nonzero writes only
    /// id.
    /// </summary>
    public void ConvertCatalogToXMLSimple()
    {
        if (assets == null)
            return;
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("<GameAssetSummary Version=\"{0}\" Count=\"{1}\">\n", Version, assets.Count);
        ArrayList keyarr = new ArrayList(assets.Keys);
        keyarr.Sort();
        for (int i = 0; i < keyarr.Count; i++)
        {
            GameAssetNode node = assets[keyarr[i] as string];
            if (node.id != 0)
                sb.AppendFormat("<asset name=\"{0}\" md5=\"{1}\" version=\"{2}\" size=\"{3}\" id=\"{4}\"/>\n", node.AssetName, node.AssetMd5, node.AssetVersion, node.AssetSize, node.id);
            else if (node.tid != 0)
                sb.AppendFormat("<asset name=\"{0}\" md5=\"{1}\" version=\"{2}\" size=\"{3}\" tid=\"{4}\"/>\n", node.AssetName, node.AssetMd5, node.AssetVersion, node.AssetSize, node.tid);
            else
                sb.AppendFormat("<asset name=\"{0}\" md5=\"{1}\" version=\"{2}\" size=\"{3}\"/>\n", node.AssetName, node.AssetMd5, node.AssetVersion, node.AssetSize);

        }
        sb.Append("</GameAssetSummary>");
        innerXml = sb.ToString();
    }

    /// <summary>
    /// Nothing happens unless data changed. Each call cancels any pending rebuild, along with that
    /// call's action, and starts a fresh one, so a burst of changes rebuilds once, wait seconds
    /// after the last call. A wait of 0 or less rebuilds immediately and runs the action.
    /// </summary>
    public void UpdateCatalogToXML( System.Action action = null, float wait = 3.0f)
    {
        if (!isDataChanged)
            return;
        if (lastUpdateCatalogCoroutine != null)
        {
            StopCoroutine(lastUpdateCatalogCoroutine);
            lastUpdateCatalogCoroutine = null;
        }
        if (wait > 0)
        {
            lastUpdateCatalogCoroutine = StartCoroutine(DelayUpdateCatalogToXML(action, wait));
        }
        else
        {
            ConvertCatalogToXMLSimple();
            isDataChanged = false;
            if (action != null)
                action();
        }
    }
    Coroutine lastUpdateCatalogCoroutine;
    /// <summary>
    /// The handle is cleared first so the zero-wait call below does not stop this running
    /// coroutine.
    /// </summary>
    IEnumerator DelayUpdateCatalogToXML(System.Action action = null, float wait = 3.0f)
    {
        yield return new WaitForSeconds(wait);
        lastUpdateCatalogCoroutine = null;
        UpdateCatalogToXML(action, 0);
    }

    /// <summary>
    /// Only a loaded catalog is written, as UTF-8 innerXml. Changed nodes reach the file only after
    /// a rebuild has run.
    /// </summary>
    public void Save(string fullname)
    {
        if (Valid)
        {
            string floder = Path.GetDirectoryName(fullname);
            if (!Directory.Exists(fullname))
            {
                Directory.CreateDirectory(floder);
            }
            File.WriteAllBytes(fullname, Encoding.UTF8.GetBytes(innerXml));
        }
    }
    /// <summary>
    /// visit all item
    /// </summary>
    public delegate void visit_fun(GameAssetNode node);
    /// <summary>
    /// _func must not add assets, because adding to a dictionary while it is being enumerated
    /// throws.
    /// </summary>
    public void Visit(visit_fun _func)
    {
        if (assets == null)
        {
            Debug.Log("wrong assets empty!!");
            return;
        }
        var itor = assets.Values.GetEnumerator();
        try
        {
           while( itor.MoveNext())
           {
               _func(itor.Current);
           }
        }
        finally
        {
            itor.Dispose();
        }
    }

    /// <summary>
    /// Name, md5, version and size are fixed once built, while id and tid stay settable. GetCopy
    /// gives a separate node, so changing the copy leaves the stored one as it was.
    /// </summary>
    public class GameAssetNode
    {
        public string AssetName { get; private set; }
        public string AssetMd5 { get; private set; }
        public string AssetVersion { get; private set; }
        public int AssetSize { get; private set; }
        public int id { get; set; }
        public int tid { get; set; }


        public GameAssetNode(string assetName, string assetMd5, string assetVersion, int assetSize, int id = 0, int tid = 0)
        {
            AssetName = assetName;
            AssetMd5 = assetMd5;
            AssetVersion = assetVersion;
            AssetSize = assetSize;
            this.id = id;
            this.tid = tid;
        }

        public GameAssetNode(GameAssetNode other)
        {
            AssetName = other.AssetName;
            AssetMd5 = other.AssetMd5;
            AssetVersion = other.AssetVersion;
            AssetSize = other.AssetSize;
            this.id = other.id;
            this.tid = other.tid;
        }

        public GameAssetNode GetCopy()
        {
            return new GameAssetNode(this);
        }


    }
    /// <summary>
    /// This is null until a catalog is parsed, which is exactly what Valid tests.
    /// </summary>
    Dictionary<string, GameAssetNode> assets;
    Dictionary<int, string> defaultAssets;
    /// <summary>
    /// Parsing fills it from tid, and UpdateAssetNodeState keeps it in step. It is null until a
    /// catalog is parsed.
    /// </summary>
    public List<string> laterAssets;
    /// <summary>
    /// The sum of parsed sizes. UpdateAssetNodeState leaves it unchanged.
    /// </summary>
    public long totalSize = 0;

    public bool isDataChanged=false;

    /// <summary>
    /// 目录文件的Url
    /// </summary>
    public string FileUrl { get; private set; }

    /// <summary>
    /// 文件内容
    /// </summary>
    public string innerXml { get; private set; }

    /// <summary>
    /// 目录是否有效的标志
    /// </summary>
    public bool Valid { get { return assets != null; } }

    public int AssetsCount
    {
        get
        {
            return assets != null ? assets.Count : 0;
        }
    }

    /// <summary>
    /// 版本标识
    /// </summary>
    public string Version { get; private set; }
}
