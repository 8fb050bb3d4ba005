/*
 * Mount card rank rows keyed by rank: an avatar path, a scene box offset, a dismount effect,
 * stats, a bless point range and a consume string. The parsing happens in
 * MountCardRankTemplateData.OnRowFinished rather than in Init. That method tracks the highest rank
 * and fills consumeList and sceneBoxOffsetVector3 for each row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class MountCardRankTemplate : ITemplate<int>
{
    public int rank;

    [AssetManager.AssetPathAttr]
    public string avatarPath;

    public string sceneBoxOffset;

    [NonSerialized]
    public Vector3 sceneBoxOffsetVector3;

    public int disMountEffect;

    public int maxHp;
    public int damage;
    public int armor;
    public int crit;
    public int dodge;

    public int maxBlessPoint;
    public int minBlessPoint;

    public string consume;
    [NonSerialized]
    public Dictionary<int, int> consumeList = new Dictionary<int, int>();

    public void Init()
    {
    }

    public int GetKey()
    {
        return rank;
    }
}

public class MountCardRankTemplateData : TemplateDict<int, MountCardRankTemplate>
{
    public static int maxRank = 0;
    protected override void OnRowFinished(MountCardRankTemplate template)
    {
        if (maxRank < template.rank)
        {
            maxRank = template.rank;
        }

        // Uses ';' between pairs and ',' within a pair, the same separators as the other reward
        // strings.
        template.consumeList = TypeParser.ParseDictionary<int, int>(template.consume, ';', ',');

        if (!TypeParser.TryParseVector3(template.sceneBoxOffset, out template.sceneBoxOffsetVector3))
        {
        }
    }
}
