/*
 * Monster config row keyed by entry. It holds paths to the monster, avatar and icon assets plus a
 * display name and description, and Init leaves them as loaded.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class MonsterTemplate : ITemplate<int>
{
    public int entry;

    [AssetManager.AssetPathAttr]
    public string monsterAsset;

    [AssetManager.AssetPathAttr]
    public string avatarAsset;

    [AssetManager.AssetPathAttr]
    public string iconAsset;

    public string name;
    public string description;

    public void Init()
    {

    }

    public int GetKey()
    {
        return entry;
    }
}

public class MonsterTemplateData : TemplateDict<int, MonsterTemplate>
{
}
