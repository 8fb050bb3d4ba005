/*
 * Holds one treasure stage row. Init turns sceneEntries and followerCondParams, both
 * ';'-separated, into an int array and an int List. Both NonSerialized collections are null until
 * Init runs.
 */
using System;
using AssetManager;
using GameDataSet;
using System.Collections.Generic;
using System.Linq;

[Serializable]
[ConfigStructAttr]
public class TreasureStageTemplate:ITemplate<int>
{
    public int entry;
    public string title;
    public string description;
    public string sceneEntries;
    public int stageType;
    public int needPLevel;
    public int timeLimit;
    public int rewardGold;
    public int lootEntry;

    [AssetPathAttr]
    public string iconPath;
    public int followerCond;
    public int followerCondEffect;
    public int followerCondFilter;
    public string followerCondParams;
    public string followerCondDesc;

    [NonSerialized]
    public int[] sceneEntryList;
    [NonSerialized]
    public List<int> followerCondTable;

    public void Init()
    {
        this.sceneEntryList = TypeParser.ParseArray<int>(this.sceneEntries, ';');
        // Linq's ToList copies the parsed array into a new List.
        followerCondTable = TypeParser.ParseArray<int>(followerCondParams, ';').ToList();
    }
    

    public int GetKey()
    {
        return this.entry;
    }
}
