/*
 * Maps a name, which is also the lookup key, to a GameObject asset path. Init does nothing.
 */
using System;

/// <summary>
/// 特定用用的GameObject数据结构
/// </summary>
[Serializable]
[GameDataSet.ConfigStructAttr]
public class MiscGameObjectTemplate : ITemplate<string>
{
    public string name;

    [AssetManager.AssetPathAttr]
    public string assetPath;

    public void Init()
    {

    }

    public string GetKey()
    {
        return name;
    }
}


public class MiscGameObjectTemplateData : TemplateDict<string, MiscGameObjectTemplate>
{
}
