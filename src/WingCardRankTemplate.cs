/*
 * Holds one wing rank row. consumeList starts empty, and since Init does nothing,
 * WingCardRankTemplateData replaces it with the parsed consume string.
 */
using System;
using AssetManager;
using GameDataSet;
using System.Collections.Generic;

[Serializable]
[ConfigStructAttr]
public class WingCardRankTemplate : ITemplate<int>
{
    public int rank;
    [AssetPathAttr]
    public string avatarPath;
    public int needLevel;
    public float dmgPower;
    public float dmgReduction;
    public int minBlessPoint;
    public int maxBlessPoint;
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
