/*
 * Holds one UI texture row keyed by its name string, with an asset path and a description.
 */
using System;
using AssetManager;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class UITextureTemplate:ITemplate<string>
{
    public string name;
    [AssetPathAttr]
    public string assetPath;
    public string description;

    public void Init()
    {
    }
    public string GetKey()
    {
        return name;
    }
}
