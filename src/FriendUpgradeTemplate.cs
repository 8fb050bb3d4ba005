/*
 * Friend levelling table keyed by level, with an exp value and a reward string that Init parses
 * into rewardMap. As rows load, FriendUpgradeTemplateData records the highest level and appends
 * each exp to expList in load order. When loading ends, maxLevel is incremented once.
 * QueryLevelWithExp turns a total exp into a level by counting the thresholds it reaches.
 */
using System;
using System.Collections.Generic;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class FriendUpgradeTemplate : ITemplate<int>
{
    public int level;
    public int exp;
    public string rewared = string.Empty;

    [NonSerialized]
    public Dictionary<int, int> rewardMap;

    public void Init()
    {
        rewardMap = TypeParser.ParseDictionary<int, int>(rewared, ';', ',');
    }

    public int GetKey()
    {
        return level;
    }
}


public class FriendUpgradeTemplateData : TemplateDict<int, FriendUpgradeTemplate>
{
    private static List<int> expList = new List<int>();

    public static int maxLevel { get; private set; }

    protected override void OnRowFinished(FriendUpgradeTemplate template)
    {
        base.OnRowFinished(template);

        if (template.level >= maxLevel)
        {
            maxLevel = template.level;
        }

        expList.Add(template.exp);
    }

    protected override void OnFinished()
    {
        // After the last row, maxLevel ends one above the highest level in the table.
        ++maxLevel;
    }

    public static int QueryLevelWithExp(int exp)
    {
        if (exp <= 0)
        {
            return 1;
        }

        FriendUpgradeTemplate[] templates = GetAll();
        int lv = 1;
        // Starts at level 1 and adds one for each row, in GetAll order, whose exp the value
        // reaches. E.g. exps 100,300: exp 150 gives 2, and exp 300 gives 3.
        foreach (FriendUpgradeTemplate item in templates)
        {
            if (exp < item.exp)
            {
                break;
            }

            ++lv;
        }

        return lv;
    }

    public static int[] GetUpgradeArray()
    {
        return expList.ToArray();
    }
}
