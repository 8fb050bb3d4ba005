/*
 * Holds the star, gold, min, max and rate values for one level, and the level is the key.
 */
using System;
using AssetManager;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class WarriorStarCostTemplate:ITemplate<int>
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
        return this.level;
    }
}
