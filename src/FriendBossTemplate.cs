/*
 * Friend-boss rows keyed by entry. Each row holds a level, a type, a team level and a team reward,
 * linked entries for combat props, scene, name and character, and avatar and icon paths. Init
 * parses killRewards with ';' and ',' into killRewardMap. While rows load, FriendBossTemplateData
 * keeps the highest level seen in the static maxLevel.
 */
using System;
using System.Collections.Generic;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class FriendBossTemplate : ITemplate<int>
{
    public int entry;
    public int level;
    public int fbType;
    public int teamLevel;
    public int teamReward;

    public int combatPropEntry;
    public int sceneEntry;
    public int nameEntry;
    public int characterEntry;

    public string killRewards;

    [NonSerialized]
    public Dictionary<int, int> killRewardMap = new Dictionary<int, int>();

    [AssetManager.AssetPathAttr]
    public string avatarPath;

    [AssetManager.AssetPathAttr]
    public string iconPath;

    public FriendBossType GetFBType()
    {
        return (FriendBossType)fbType;
    }

    public void Init()
    {
        killRewardMap = TypeParser.ParseDictionary<int, int>(killRewards, ';', ',');
    }

    public int GetKey()
    {
        return entry;
    }
}


public class FriendBossTemplateData : TemplateDict<int, FriendBossTemplate>
{
    /// <summary>
    /// Starts at 0, so it stays 0 if no row has a positive level. It is static and is only ever
    /// raised.
    /// </summary>
    public static int maxLevel = 0;

    protected override void OnRowFinished(FriendBossTemplate template)
    {
        if (maxLevel < template.level)
        {
            maxLevel = template.level;
        }
    }
}
