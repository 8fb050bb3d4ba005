/*
 * PvP2 difficulty row keyed by entry. It holds a combat power cap, spawn strings for players,
 * creatures, the boss and four neutral options, and combat prop ids for base, tower and trap
 * dummy. Init parses nothing, so the spawn strings stay raw text.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class PvP2DifficultyTemplate : ITemplate<int>
{
    public int entry;
    public int combatPowerMax;
    public string playerCreatureSpawn;
    public string CreatureSpawn;
    public string bossSpawn;
    public string neutralSpawnOption0;
    public string neutralSpawnOption1;
    public string neutralSpawnOption2;
    public string neutralSpawnOption3;
    public int baseCombatPropId;
    public int towerCombatPropId;
    public int trapDummyCombatPropId;

    public void Init()
    {
    }

    public int GetKey()
    {
        return entry;
    }
}

public class PvP2DifficultyTemplateData : TemplateDict<int, PvP2DifficultyTemplate>
{
}
