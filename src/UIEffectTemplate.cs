/*
 * Holds one UI effect row, an asset path looked up by int entry.
 */
using System;
using AssetManager;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class UIEffectTemplate : ITemplate<int>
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
