/*
 * Holds one scene row, looked up by entry: the scene asset name, display text, loading picture,
 * logic and minimap asset paths, and the minimap size as an unparsed string.
 */
using AssetManager;
using GameDataSet;
using System;

[Serializable]
[ConfigStructAttr]
public class SceneTemplate : ITemplate<int>
{
    public int entry;
    [SceneAssetPathAttr]
    public string assetName;
    public string title;
    public string description;
    public string loadingpicname;
    [AssetPathAttr]
    public string gameLogicPath;
    [AssetPathAttr]
    public string minimapPath;
    public string minimapSize;

    public void Init()
    {
    }

    public int GetKey()
    {
        return entry;
    }
}
