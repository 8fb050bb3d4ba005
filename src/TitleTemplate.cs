/*
 * Holds one title level row with its requirements, stats, reward and description. Init parses
 * reward into rewardMap, splits desc on commas and raises needStar and needQual to at least 1.
 * TitleTemplateData.GetTitle reads needStar - 1 and needQual - 1 as array indexes, and the floor
 * of 1 keeps those indexes from going negative.
 */
using System;
using AssetManager;
using GameDataSet;
using System.Collections.Generic;

[Serializable]
[ConfigStructAttr]
public class TitleTemplate: ITemplate<int>
{
    public int entry;
    public int level;
    public int exp;
    public int needStar;
    public int starCount;
    public int needQual;
    public int qualCount;
    public int mount;
    public int wing;
    public int reduce;
    public string name;
    public string path;
    public float damage;
    public float armor;
    public string desc;
    public string reward;

    [NonSerialized]
    public string[] descList;

    [NonSerialized]
    public Dictionary<int, int> rewardMap;
    public void Init()
    {
        this.rewardMap = TypeParser.ParseDictionary<int, int>(this.reward, ';', ',');

        if (this.needStar <= 0)
        {
            this.needStar = 1;
        }

        if (this.needQual <= 0)
        {
            this.needQual = 1;
        }

        // desc must be non-null here; each comma-separated piece becomes one entry of descList.
        this.descList = this.desc.Split(',');

    }
    public int GetKey()
    {
        return this.entry;
    }

    /// <summary>
    /// An index out of range gives an empty string instead of throwing.
    /// </summary>
    public string GetDescByIndex(int index)
    {
        if (index < 0 || index >= this.descList.Length)
        {
            return string.Empty;
        }

        return this.descList[index];
    }

    /// <summary>
    /// True when any rewardMap key is positive; the values are not checked.
    /// </summary>
    public bool ExistReward()
    {
        foreach(int reward in this.rewardMap.Keys)
        {
            if (reward > 0)
                return true;
        }
        return false;
    }

}
