/*
 * Maps a missile avatar name, which is its lookup key, to an asset path; nothing is computed on
 * load.
 */
using System;


[Serializable]
[GameDataSet.ConfigStructAttr]
public class MissileAvatarTemplate : ITemplate<string>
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


public class MissileAvatarTemplateData : TemplateDict<string, MissileAvatarTemplate>
{
}
