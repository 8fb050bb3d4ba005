/*
 * Star cost config row keyed by level, holding star, gold, min, max and rate values. Init leaves
 * them as loaded.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class ItemStarCostTemplate : ITemplate<int>
{
    public int level;
    public int star;
    public int gold;
    public int min;
    public int max;
    public int rate;

    public void Init()
    {

    }

    public int GetKey()
    {
        return level;
    }
}

public class ItemStarCostTemplateData : TemplateDict<int, ItemStarCostTemplate>
{
}
