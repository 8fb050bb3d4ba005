/*
 * Holds one fight data string per entry, empty by default; Init does nothing.
 */
using System;
using UnityEngine;
using AssetManager;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class WarriorCardFightTemplate : ITemplate<int>
{
    public int entry;
    public string fightdata = string.Empty;

    public void Init()
    {
    }
    public int GetKey()
    {
        return entry;
    }
}
