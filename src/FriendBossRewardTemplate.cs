/*
 * Friend-boss reward row keyed by entry, pairing a total damage value with a reward string. Init
 * passes that string to TypeParser.ParseDictionary with ';' and ',' to fill the non-serialized
 * rewardMap.
 */
using System;
using System.Collections.Generic;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class FriendBossRewardTemplate : ITemplate<int>
{
    public int entry;
    public int totalDmg;
    public string rewards;

    [NonSerialized]
    public Dictionary<int, int> rewardMap = new Dictionary<int, int>();

    public void Init()
    {
        rewardMap = TypeParser.ParseDictionary<int, int>(rewards, ';', ',');
    }

    public int GetKey()
    {
        return entry;
    }
}


public class FriendBossRewardTemplateData : TemplateDict<int, FriendBossRewardTemplate>
{
}
