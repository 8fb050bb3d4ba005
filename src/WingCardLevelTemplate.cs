/*
 * Holds one wing card level's stats and upgrade cost. Init does nothing; WingCardLevelTemplateData
 * fills upgradeConsumeList from upgradeConsume.
 */
using System;
using AssetManager;
using GameDataSet;
using System.Collections.Generic;

[Serializable]
[ConfigStructAttr]
public class WingCardLevelTemplate : ITemplate<int>
{
    public int level;
    public int maxHp;
    public int damage;
    public int armor;
    public string upgradeConsume;
    public List<KeyValuePair<int, int>> upgradeConsumeList;

    public void Init()
    {
    }
    public int GetKey()
    {
        return level;
    }
}
