/*
 * Rows of the audio clip table, keyed by entry, each giving an asset path that the bundle build
 * can find.
 */
using System;
using AssetManager;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class AudioClipTemplate : ITemplate<int>
{
    public int entry;
    [AssetPathAttr]
    public string assetPath;

    public void Init()
    {
    }

    public int GetKey()
    {
        return entry;
    }
}


public class AudioClipTemplateData : TemplateDict<int, AudioClipTemplate>
{
}
