/*
 * Holds one stage row, and Init turns its ';'-separated id strings into int arrays. The raw
 * strings sceneEntries, needStageEntries, scoreTimes and creatureEntries are loaded data. The
 * matching NonSerialized arrays are filled only by Init and stay null until it runs.
 */
using System;
using AssetManager;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class StageTemplate:ITemplate<int>
{
    public int entry;
    public string title;
    public string description;
    public int campaignEntry;
    public string sceneEntries;
    public string needStageEntries;
    public int nextStageEntry;
    public int needStamina;
    public int stageType;
    public bool isTrivial;
    public int stageIndex;
	public int challengeCount;
    public int rewardGold;
    public int rewardExp;
    public int rewardPExp;
    public int lootEntry;
    public int extraLootEntry;
    public int extraVipLootEntry;
    public string scoreTimes;

	[NonSerialized]
	public int[] sceneEntryList;
	[NonSerialized]
	public int[] needStageEntryList;

    [NonSerialized]
    public int[] scoreTimeList;

    public string creatureEntries;
    [NonSerialized]
    public int[] creatureList;

    [AssetPathAttr]
    public string iconPath;

    public int bosshpnum;

    /// <summary>
    /// Splits each list string on ';' and parses the parts to ints, building the arrays again on
    /// every call.
    /// </summary>
    public void Init()
    {
        this.sceneEntryList = TypeParser.ParseArray<int>(this.sceneEntries,';');
        this.needStageEntryList = TypeParser.ParseArray<int>(this.needStageEntries, ';');
        this.scoreTimeList = TypeParser.ParseArray<int>(scoreTimes, ';');
        this.creatureList = TypeParser.ParseArray<int>(creatureEntries, ';');
    }

    public int GetKey()
    {
        return this.entry;
    }
}
