/*
 * Describes one effect config row keyed by entry. It holds an asset path and raw int create and
 * bind codes, which the two properties cast to the EffectCreateTypes and EffectBindTypes enums.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class EffectTemplate : ITemplate<int>
{
    public int entry;
    [AssetManager.AssetPathAttr]
    public string assetPath;
    public int createType;
    public int bindType;

    public EffectCreateTypes CreateType
    {
        get { return (EffectCreateTypes)createType; }
    }

    public EffectBindTypes BindType
    {
        get { return (EffectBindTypes)bindType; }
    }

    public void Init()
    {

    }

    public int GetKey()
    {
        return entry;
    }
}


public class EffectTemplateData : TemplateDict<int, EffectTemplate>
{
}
