/*
 * A config row of a creature's combat stats keyed by entry; Creature.ResetCombatProperties copies
 * every stat field into GameUnitCombatData, using maxHp also as starting hp, when the creature
 * holds or names such a row.
 */
using System;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class CreatureCombatPropTemplate : ITemplate<int>
{
    public int entry;
    public float maxHp;
    public float damage;
    public float armor;
    public float magicdef;
    public float hit;
    public float dodge;
    public float crit;
    public float resist;
    public float critDmgRatio;
    public float StormDefence;
    public float StrategyDefence;
    public float NaturalDefence;
    public float CareerDefDec;

    public void Init()
    {
    }

    public int GetKey()
    {
        return entry;
    }
}


public class CreatureCombatPropTemplateData : TemplateDict<int, CreatureCombatPropTemplate>
{
}
